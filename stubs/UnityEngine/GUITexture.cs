// Part of the engine stand-in (a plain stand-in for Unity 4's engine, which is not rebuilt): UnityEngine.GUIElement and GUITexture.
// Plain data: texture, tint (Unity's default half grey) and pixel inset are kept; nothing is drawn.
namespace UnityEngine
{
    public class GUIElement : Behaviour { }

    public class GUITexture : GUIElement
    {
        public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Texture texture { get; set; }
        public Rect pixelInset { get; set; }
    }
}
