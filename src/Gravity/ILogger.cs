/*
 * Logger of the Gravity framework: each line is prefixed with the owning type's name and goes to
 * the Unity console.
 */
using System;

namespace Gravity
{
    /// <summary>
    /// Takes composite format strings whose args are filled in with string.Format.
    /// </summary>
    public interface ILogger
    {
        void Debug(string format, params object[] args);
        void Info(string format, params object[] args);
        void Warn(string format, params object[] args);
        void Error(string format, params object[] args);
    }

    public class UnityLogger : ILogger
    {
        private readonly string prefix;

        public UnityLogger(Type type)
        {
            // Uses the short type name, so a logger for UnityLogger prefixes "[UnityLogger] ". A
            // generic type shows its arity, as in "List`1".
            prefix = "[" + type.Name + "] ";
        }

        private string Format(string format, object[] args)
        {
            // With no args the format string is used verbatim, so braces in a plain message don't
            // throw FormatException. Format("{0} of {1}", 3, 5) gives "[T] 3 of 5".
            return prefix + (args == null || args.Length == 0 ? format : string.Format(format, args));
        }

        public void Debug(string format, params object[] args)
        {
            UnityEngine.Debug.Log(Format(format, args));
        }

        public void Info(string format, params object[] args)
        {
            // Info goes to Debug.Log just as Debug does, so the console doesn't tell the two
            // levels apart.
            UnityEngine.Debug.Log(Format(format, args));
        }

        public void Warn(string format, params object[] args)
        {
            UnityEngine.Debug.LogWarning(Format(format, args));
        }

        public void Error(string format, params object[] args)
        {
            UnityEngine.Debug.LogError(Format(format, args));
        }
    }
}
