// Stand-in for UnityEngine.Resources: assets handed to Engine.SetAsset, TextAssets from Resources/<name>.json, else placeholders.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<(string, Type), Object> placeholders = new Dictionary<(string, Type), Object>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            return new ResourceRequest { asset = Load<T>(path), doneFrame = Time.frameCount + 1 };
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Frees nothing here; Unity unloads assets that are no longer referenced.
            return new AsyncOperation();
        }

        private static Object Load(string path, Type type)
        {
            if (Engine.assets.TryGetValue(path, out Object registered) && registered != null && type.IsInstanceOfType(registered))
            {
                return registered;
            }
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
                if (File.Exists(file))
                {
                    return new TextAsset(File.ReadAllText(file)) { name = name };
                }
                if (type == typeof(TextAsset))
                {
                    return null;
                }
            }
            // A missing asset gives a placeholder here, cached per path and type; Unity's
            // Resources.Load returns null when nothing is found at the path.
            if (!placeholders.TryGetValue((path, type), out Object placeholder) || placeholder == null)
            {
                if (type == typeof(Object) || type == typeof(GameObject))
                {
                    placeholder = new GameObject(name) { asset = true };
                }
                else if (type == typeof(Texture))
                {
                    placeholder = new Texture2D(1, 1);
                }
                else
                {
                    placeholder = (Object)Activator.CreateInstance(type, true);
                }
                placeholder.name = name;
                placeholders[(path, type)] = placeholder;
            }
            return placeholder;
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }
}
