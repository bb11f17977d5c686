// Stand-in for UnityEngine.MonoBehaviour: life-cycle state, coroutines and Invoke.
using System;
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool started;
        [NonSerialized] private bool onEnableCalled;

        internal void Activate()
        {
            if (!awoken)
            {
                awoken = true;
                Messages.Call(this, "Awake");
            }
            if (enabled && !onEnableCalled && isActiveAndEnabled)
            {
                onEnableCalled = true;
                Messages.Call(this, "OnEnable");
            }
        }

        internal void Deactivate()
        {
            if (onEnableCalled)
            {
                onEnableCalled = false;
                Messages.Call(this, "OnDisable");
            }
            StopAllCoroutines();
        }

        internal override void EnabledChanged()
        {
            if (!awoken || destroyed || !gameObject.activeInHierarchy)
            {
                return;
            }
            if (enabled && !onEnableCalled)
            {
                onEnableCalled = true;
                Messages.Call(this, "OnEnable");
            }
            else if (!enabled && onEnableCalled)
            {
                onEnableCalled = false;
                Messages.Call(this, "OnDisable");
            }
        }

        internal void Destroyed()
        {
            if (destroyed)
            {
                return;
            }
            if (onEnableCalled)
            {
                onEnableCalled = false;
                Messages.Call(this, "OnDisable");
            }
            if (awoken)
            {
                Messages.Call(this, "OnDestroy");
            }
            StopAllCoroutines();
            CancelInvoke();
            Engine.behaviours.Remove(this);
        }

        internal override void DestroyNow()
        {
            Destroyed();
            base.DestroyNow();
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Coroutine.Start(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            IEnumerator routine = Messages.Invoke(this, Messages.Find(GetType(), methodName, value != null ? 1 : 0), value) as IEnumerator;
            if (routine == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return Coroutine.Start(this, routine, methodName);
        }

        public void StopCoroutine(Coroutine routine)
        {
            Coroutine.Stop(this, c => c == routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Coroutine.Stop(this, c => c.routine == routine);
        }

        public void StopCoroutine(string methodName)
        {
            Coroutine.Stop(this, c => c.methodName == methodName);
        }

        public void StopAllCoroutines()
        {
            Coroutine.Stop(this, c => true);
        }

        /// <summary>
        /// A name with no matching method is queued and later does nothing; Unity logs an error
        /// that the method couldn't be called.
        /// </summary>
        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.Invocation { owner = this, methodName = methodName, time = Time.timeD + time });
        }

        public void CancelInvoke()
        {
            Engine.invokes.RemoveAll(i => i.owner == (object)this);
        }

        public void CancelInvoke(string methodName)
        {
            Engine.invokes.RemoveAll(i => i.owner == (object)this && i.methodName == methodName);
        }

        public bool IsInvoking(string methodName)
        {
            return Engine.invokes.Exists(i => i.owner == (object)this && i.methodName == methodName);
        }
    }
}
