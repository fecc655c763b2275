// Part of the engine stand-in (a plain stand-in for Unity 4's engine, which is not rebuilt): UnityEngine.Material and Shader.
// Plain data: a table of named properties (colours, textures, texture offsets and scales); nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object { }

    public class Material : Object
    {
        Dictionary<string, object> m_Props = new Dictionary<string, object>();
        internal Object m_Owner;   // the renderer that made this instance (Renderer.material)

        public Shader shader { get; set; }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; name = source.name; m_Props = new Dictionary<string, object>(source.m_Props); }

        T Get<T>(string key, T def) { object o; return m_Props.TryGetValue(key, out o) ? (T)o : def; }

        public Color GetColor(string name) { return Get(name, Color.white); }
        public void SetColor(string name, Color c) { m_Props[name] = c; }
        public Texture GetTexture(string name) { return Get<Texture>(name, null); }
        public void SetTexture(string name, Texture t) { m_Props[name] = t; }
        public void SetTextureOffset(string name, Vector2 v) { m_Props[name + "#offset"] = v; }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return Get("_MainTex#offset", Vector2.zero); } set { SetTextureOffset("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return Get("_MainTex#scale", Vector2.one); } set { m_Props["_MainTex#scale"] = value; } }
    }
}
