// Stand-in for UnityEngine.Material: holds its shader, texture and named properties; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private Dictionary<string, object> properties = new Dictionary<string, object>();

        internal Material()
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            properties = new Dictionary<string, object>(source.properties);
        }

        public Shader shader { get; set; }

        public Texture mainTexture
        {
            get { return Get<Texture>("_MainTex"); }
            set { properties["_MainTex"] = value; }
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Vector2 mainTextureScale
        {
            get { return properties.ContainsKey("_MainTex_ST") ? Get<Vector2>("_MainTex_ST") : Vector2.one; }
            set { properties["_MainTex_ST"] = value; }
        }

        /// <summary>
        /// Offset is kept apart from scale under its own key; Unity keeps both in the one
        /// _MainTex_ST vector, scale in xy and offset in zw.
        /// </summary>
        public Vector2 mainTextureOffset
        {
            get { return Get<Vector2>("_MainTex_Offset"); }
            set { properties["_MainTex_Offset"] = value; }
        }

        public void SetFloat(string name, float value)
        {
            properties[name] = value;
        }

        public void SetColor(string name, Color value)
        {
            properties[name] = value;
        }

        public Color GetColor(string name)
        {
            return properties.ContainsKey(name) ? Get<Color>(name) : Color.white;
        }

        private T Get<T>(string name)
        {
            return properties.TryGetValue(name, out object value) && value is T t ? t : default(T);
        }

        internal override Object CloneAsset()
        {
            return new Material(this) { name = name + "(Clone)" };
        }
    }
}
