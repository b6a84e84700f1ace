/*
 * Describes an analytics event: its name, its parameter count, names and types, and the index of
 * its main parameter.
 */
using System;

namespace HyperCasual.Analytics
{
    public interface IEventKey
    {
        string EventName { get; }

        int ParameterCount { get;  }

        string[] ParameterNames { get; }

        Type[] ParameterTypes { get; }

        int MainParamIndex { get; }
    }
}
