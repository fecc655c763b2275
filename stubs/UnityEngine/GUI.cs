// Part of the engine stand-in (a plain stand-in for Unity 4's engine, which is not rebuilt): UnityEngine.GUI, GUILayout,
// GUILayoutOption, GUIContent and GUISkin (immediate-mode GUI). Nothing is drawn or laid out: labels are dropped, a window
// calls its function once, and a Button/Toggle answers a press only when the host names its label in GUI.pressedButton.
namespace UnityEngine
{
    public class GUISkin : Object { }

    public class GUIContent
    {
        public string text, tooltip;
        public GUIContent() { }
        public GUIContent(string text) { this.text = text; }
        public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
    }

    public sealed class GUILayoutOption { internal GUILayoutOption() { } }

    public static class GUI
    {
        public delegate void WindowFunction(int id);

        public static GUISkin skin { get; set; }
        public static Color color { get; set; } = Color.white;

        // Host side: the label of the Button/Toggle pressed; the first one so labelled answers it once, then it is cleared.
        public static string pressedButton;

        internal static bool Pressed(string text)
        {
            if (text == null || text != pressedButton) return false;
            pressedButton = null;
            return true;
        }

        public static void Label(Rect position, string text) { }
        public static bool Button(Rect position, string text) { return Pressed(text); }
        public static void DragWindow(Rect position) { }
    }

    public static class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options) { }
        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Pressed(text); }
        public static bool Button(GUIContent content, params GUILayoutOption[] options) { return GUI.Pressed(content.text); }
        public static bool Toggle(bool value, GUIContent content, params GUILayoutOption[] options) { return GUI.Pressed(content.text) ? !value : value; }
        public static string TextArea(string text, params GUILayoutOption[] options) { return text; }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void FlexibleSpace() { }
        public static void Space(float pixels) { }
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options) { func(id); return screenRect; }
    }
}
