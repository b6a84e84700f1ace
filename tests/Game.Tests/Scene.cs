using System;
using System.IO;
using System.Net;
using Play;
using UnityEngine;
using Xunit;

// Every test starts from an empty engine and its own save folder, as a fresh run of the program would.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public abstract class Scene : IDisposable
    {
        protected Scene()
        {
            var dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("GAME_PERSISTENT_PATH", dir);
            PlayerPrefs.Reload();
            EngineLoop.Reset();
        }

        protected static T Start<T>() where T : Component => (T)Host.Start(typeof(T).FullName);
        protected static T Add<T>(GameObject go) where T : Component => Host.Add<T>(go);
        protected static void Frames(int n) => Host.Frames(n);

        // An HTTP listener on this machine, at the first port from 18370 that is free.
        protected static HttpListener Listen(out int port)
        {
            for (port = 18370; ; port++)
            {
                var listener = new HttpListener();
                listener.Prefixes.Add($"http://127.0.0.1:{port}/");
                try { listener.Start(); return listener; }
                catch (HttpListenerException) when (port < 18430) { }
            }
        }

        public void Dispose() => EngineLoop.Reset();
    }
}
