using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

namespace RalmeNex.Utils
{
    /// <summary>
    /// Work off and back onto the main thread, and coroutines for code that is no MonoBehaviour,
    /// both served by one hidden object kept across scene loads.
    /// </summary>
    public static class Network
    {
        private static NetworkHost host;

        /// <summary>
        /// Made on first use, which is on the main thread: Dispatch.Async makes it before any
        /// worker starts.
        /// </summary>
        private static NetworkHost GetHost()
        {
            if (host == null)
            {
                GameObject hostObject = new GameObject("NetworkHost");
                UnityEngine.Object.DontDestroyOnLoad(hostObject);
                host = hostObject.AddComponent<NetworkHost>();
            }
            return host;
        }

        public static class AsyncExec
        {
            /// <summary>
            /// Runs routine(arg, callback) as a coroutine; the routine calls back with its result.
            /// </summary>
            public static void RunWithCallback<TArg, TRes>(Func<TArg, Action<TRes>, IEnumerator> routine, TArg arg, Action<TRes> callback)
            {
                GetHost().StartCoroutine(routine(arg, callback));
            }
        }

        public static class Dispatch
        {
            private static readonly Queue<Action> mainQueue = new Queue<Action>();

            /// <summary>
            /// Runs the action on a background thread.
            /// </summary>
            public static void Async(Action action)
            {
                GetHost();
                ThreadPool.QueueUserWorkItem(state => action());
            }

            /// <summary>
            /// Queues the action for the main thread; queued actions run in order at the next frame.
            /// </summary>
            public static void OnMain(Action action)
            {
                if (ReferenceEquals(host, null))
                {
                    GetHost();
                }
                lock (mainQueue)
                {
                    mainQueue.Enqueue(action);
                }
            }

            internal static void RunQueued()
            {
                while (true)
                {
                    Action action;
                    lock (mainQueue)
                    {
                        if (mainQueue.Count == 0)
                        {
                            return;
                        }
                        action = mainQueue.Dequeue();
                    }
                    action();
                }
            }
        }

        private class NetworkHost : MonoBehaviour
        {
            void Update()
            {
                Dispatch.RunQueued();
            }
        }
    }
}
