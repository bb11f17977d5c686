// Stand-in for UnityEngine.Coroutine: a running coroutine, stepped by the frame loop through nested enumerators.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private object waitingFor;
        private int yieldFrame;
        private int endOfFrame;
        private double until;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            c.stack.Push(routine);
            Engine.coroutines.Add(c);
            c.Advance();
            return c;
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in Engine.coroutines.ToArray())
            {
                if (c.owner == (object)owner && match(c))
                {
                    c.Finish();
                }
            }
        }

        private void Finish()
        {
            done = true;
            Engine.coroutines.Remove(this);
            foreach (Coroutine c in Engine.coroutines.ToArray())
            {
                if (c.waitingFor == this && !c.done)
                {
                    c.Advance();
                }
            }
        }

        internal void Advance()
        {
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Engine.Report(e);
                    Finish();
                    return;
                }
                if (done)
                {
                    return;
                }
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0)
                    {
                        Finish();
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested && !(current is CustomYieldInstruction))
                {
                    stack.Push(nested);
                    continue;
                }
                waitingFor = current;
                yieldFrame = Time.frameCount;
                endOfFrame = Engine.pastEndOfFrame ? Time.frameCount + 1 : Time.frameCount;
                if (current is WaitForSeconds wait)
                {
                    until = Time.timeD + wait.seconds;
                }
                return;
            }
        }

        internal bool Ready(bool atEndOfFrame)
        {
            if (waitingFor is WaitForEndOfFrame)
            {
                return atEndOfFrame && Time.frameCount >= endOfFrame;
            }
            if (atEndOfFrame || Time.frameCount <= yieldFrame)
            {
                return false;
            }
            switch (waitingFor)
            {
                case WaitForSeconds _:
                    return Time.timeD >= until - 1e-6;
                case CustomYieldInstruction custom:
                    return !custom.keepWaiting;
                case AsyncOperation operation:
                    return operation.isDone;
                case Coroutine inner:
                    return inner.done;
                default:
                    return true;
            }
        }
    }
}
