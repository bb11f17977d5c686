// Stand-in only (no Unity counterpart): the frame loop, the scene's object lists and the asset database's part.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        internal sealed class Invocation
        {
            internal MonoBehaviour owner;
            internal string methodName;
            internal double time;
        }

        public static float frameTime = 1f / 60f;
        public static bool quit;
        public static Action<float, float> onTweens;
        public static Action onReset;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Object> pendingDestroys = new List<Object>();
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        internal static bool pastEndOfFrame;

        public static void Step()
        {
            Time.Advance(frameTime);
            pastEndOfFrame = false;
            // Like Unity, behaviours created by another's Start also start before this frame's Updates.
            for (bool starting = true; starting; )
            {
                starting = false;
                foreach (MonoBehaviour b in Running())
                {
                    if (!b.started && b.isActiveAndEnabled)
                    {
                        b.started = starting = true;
                        Messages.Call(b, "Start");
                    }
                }
            }
            // No FixedUpdate or physics step runs in this loop, whereas Unity's player loop calls
            // FixedUpdate, zero or more times, before Update each frame.
            Broadcast("Update");
            foreach (Invocation i in invokes.OrderBy(i => i.time).ToArray())
            {
                if (Time.timeD >= i.time - 1e-6 && invokes.Remove(i))
                {
                    Messages.Call(i.owner, i.methodName);
                }
            }
            ResumeCoroutines(false);
            try
            {
                onTweens?.Invoke(Time.deltaTime, Time.unscaledDeltaTime);
            }
            catch (Exception e)
            {
                Report(e);
            }
            Broadcast("LateUpdate");
            pastEndOfFrame = true;
            ResumeCoroutines(true);
            // Objects queued in pendingDestroys go only after the end-of-frame coroutines have
            // resumed; Unity destroys them after the Update loop and before rendering, so ahead of
            // WaitForEndOfFrame.
            while (pendingDestroys.Count > 0)
            {
                Object[] list = pendingDestroys.ToArray();
                pendingDestroys.Clear();
                foreach (Object o in list)
                {
                    Object.DestroyImmediate(o);
                }
            }
        }

        public static void Run(float seconds)
        {
            double end = Time.unscaledTimeD + seconds;
            while (!quit && Time.unscaledTimeD + frameTime / 2 < end)
            {
                Step();
            }
        }

        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null)
                {
                    go.DestroyNow();
                }
            }
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
            }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingDestroys.Clear();
            assets.Clear();
            Resources.placeholders.Clear();
            Time.Reset();
            quit = false;
            pastEndOfFrame = false;
            onReset?.Invoke();
        }

        public static void SetAsset(string path, Object asset)
        {
            assets[path] = asset;
            if (asset is GameObject go)
            {
                go.asset = true;
            }
        }

        internal static void Report(Exception e)
        {
            Console.WriteLine(e);
        }

        private static IEnumerable<MonoBehaviour> Running()
        {
            return behaviours.ToArray().Where(b => !b.destroyed && b.gameObject.inScene);
        }

        private static void Broadcast(string message)
        {
            foreach (MonoBehaviour b in Running())
            {
                if (b.started && b.isActiveAndEnabled)
                {
                    Messages.Call(b, message);
                }
            }
        }

        private static void ResumeCoroutines(bool atEndOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && c.owner.gameObject.inScene && c.Ready(atEndOfFrame))
                {
                    c.Advance();
                }
            }
        }
    }
}
