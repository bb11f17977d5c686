// Stand-in for UnityEngine.GameObject: name, tag, layer, active state, components and life-cycle calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool asset;
        internal bool keptOnLoad;
        internal bool active = true;
        private Transform mTransform;

        /// <summary>
        /// Any string and any int are kept as they are; Unity throws for a tag not defined in the
        /// Tag Manager, rejects a layer outside 0 to 31 and reports an error when CompareTag is
        /// given an undefined tag.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Engine.objects.Add(this);
            bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            mTransform = rect ? new RectTransform() : new Transform();
            mTransform.gameObject = this;
            this.components.Add(mTransform);
            foreach (Type type in components)
            {
                if (type != typeof(RectTransform) && type != typeof(Transform))
                {
                    AddComponent(type);
                }
            }
        }

        internal GameObject(string name, Transform transform)
        {
            this.name = name;
            Engine.objects.Add(this);
            mTransform = transform;
            mTransform.gameObject = this;
            components.Add(mTransform);
        }

        public Transform transform
        {
            get { return mTransform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = mTransform; t != null; t = t.parent)
                {
                    if (!t.gameObject.active)
                    {
                        return false;
                    }
                }
                return inScene;
            }
        }

        internal bool inScene
        {
            get { return !mTransform.root.gameObject.asset; }
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public void SetActive(bool value)
        {
            if (active != value)
            {
                ChangeActivation(mTransform, () => active = value);
            }
        }

        internal static void ChangeActivation(Transform top, Action change)
        {
            List<GameObject> subtree = new List<GameObject>();
            top.CollectSubtree(subtree);
            bool[] before = subtree.ConvertAll(g => g.activeInHierarchy).ToArray();
            change();
            for (int i = 0; i < subtree.Count; i++)
            {
                GameObject go = subtree[i];
                bool now = go.activeInHierarchy;
                if (now && !before[i])
                {
                    go.Activated();
                }
                else if (!now && before[i])
                {
                    go.Deactivated();
                }
            }
        }

        internal void Activated()
        {
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed && activeInHierarchy)
                {
                    mb.Activate();
                }
            }
        }

        private void Deactivated()
        {
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed)
                {
                    mb.Deactivate();
                }
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform))
            {
                if (!(mTransform is RectTransform))
                {
                    RectTransform rt = new RectTransform();
                    rt.gameObject = this;
                    rt.TakeOver(mTransform);
                    components[0] = rt;
                    mTransform.destroyed = true;
                    mTransform = rt;
                }
                return mTransform;
            }
            // Only the first type of each RequireComponent is added; Unity's attribute can name up
            // to three types and adds each one that is missing.
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(required.m_Type0) == null)
                {
                    AddComponent(required.m_Type0);
                }
            }
            // Nothing here stops a second Transform or a second DisallowMultipleComponent type
            // being added; Unity refuses both and returns null.
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb)
            {
                Engine.behaviours.Add(mb);
                if (activeInHierarchy)
                {
                    mb.Activate();
                }
            }
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            Collect(list, false, false);
            return list.ToArray();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            Collect(list, true, includeInactive);
            return list.ToArray();
        }

        private void Collect<T>(List<T> list, bool children, bool includeInactive)
        {
            if (children && !includeInactive && !activeInHierarchy)
            {
                return;
            }
            foreach (Component c in components)
            {
                if (!c.destroyed && c is T t)
                {
                    list.Add(t);
                }
            }
            if (children)
            {
                foreach (Transform child in mTransform.children)
                {
                    child.gameObject.Collect(list, true, includeInactive);
                }
            }
        }

        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject go in Engine.objects)
            {
                if (!go.destroyed && go.inScene && go.activeInHierarchy && go.Matches(parts, parts.Length - 1, name.StartsWith("/")))
                {
                    return go;
                }
            }
            return null;
        }

        private bool Matches(string[] parts, int index, bool fromRoot)
        {
            if (name != parts[index])
            {
                return false;
            }
            Transform parent = mTransform.parent;
            if (index == 0)
            {
                return !fromRoot || parent == null;
            }
            return parent != null && parent.gameObject.Matches(parts, index - 1, fromRoot);
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour && !c.destroyed)
                {
                    received |= Messages.Send(c, methodName, value);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        internal void DestroyNow()
        {
            if (destroyed)
            {
                return;
            }
            List<GameObject> subtree = new List<GameObject>();
            mTransform.CollectSubtree(subtree);
            foreach (GameObject go in subtree)
            {
                if (go.activeInHierarchy)
                {
                    go.Deactivated();
                }
            }
            foreach (GameObject go in subtree)
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour mb)
                    {
                        mb.Destroyed();
                    }
                    c.destroyed = true;
                }
                go.destroyed = true;
                Engine.objects.Remove(go);
            }
            mTransform.Detach();
        }
    }
}
