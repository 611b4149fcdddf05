// Stand-in for the Unity engine (not the engine itself): immediate-mode GUI. Nothing is rendered;
// each call is recorded in the frame's draw list, which is what the screen shows. A press goes to
// the first button or text field whose rect (after the window offset) holds it, among the controls
// of the topmost window that holds the press (windows lie above plain controls and above the
// windows drawn before them), or among the controls outside windows when no window holds it.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextAnchor { MiddleCenter }

    public class GUIStyleState
    {
        public Texture2D background;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public TextAnchor alignment;
    }

    public class GUISkin : Object
    {
        public GUIStyle textArea = new GUIStyle();
        public GUISkin(string name) { this.name = name; }
    }

    public class GUIContent
    {
        public string text = "";
        public Texture image;
        public GUIContent(string text) { this.text = text; }
        public GUIContent(Texture image) { this.image = image; }
    }

    public static class GUI
    {
        public delegate void WindowFunction(int id);
        public static bool changed;
        public static Color color = Color.white;
        public static Color backgroundColor = Color.white;
        public static int depth;
        public static GUISkin skin;

        static readonly List<(string kind, Rect rect, string what)> drawn = new List<(string, Rect, string)>();
        /// <summary>The last frame's draws, in order: the screen.</summary>
        public static IReadOnlyList<(string kind, Rect rect, string what)> Drawn => drawn;
        static Vector2 offset;
        static bool pressFree;
        static int fieldIndex, focusedField = -1;
        // The windows of the last frame, in draw order; the one the press falls in (null: none); the one being drawn.
        static readonly List<(WindowFunction func, Rect rect)> windows = new List<(WindowFunction, Rect)>();
        static WindowFunction pressedWindow, currentWindow;

        internal static void BeginFrame()
        {
            drawn.Clear();
            fieldIndex = 0;
            pressFree = Input.GetMouseButtonDown(0);
            pressedWindow = windows.FindLast(w => w.rect.Contains(Point())).func;
            windows.Clear();
        }

        /// <summary>A level load: no field keeps the focus and no window of the old scene takes a press.</summary>
        internal static void LevelLoaded() { focusedField = -1; windows.Clear(); }

        static Vector2 Point() => new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);

        static Rect Place(Rect r) => new Rect(r.x + offset.x, r.y + offset.y, r.width, r.height);
        static string Quote(string s) => "\"" + s.Replace("\n", "\\n") + "\"";
        static string Name(Texture t) => t is null ? "none" : t.name;
        static Rect Draw(string kind, Rect r, string what) { r = Place(r); drawn.Add((kind, r, what)); return r; }

        static bool Press(Rect r)
        {
            if (!pressFree || currentWindow != pressedWindow || !r.Contains(Point())) return false;
            pressFree = false;
            return true;
        }

        public static Rect Window(int id, Rect rect, WindowFunction func, string text)
        {
            var (saved, savedWindow) = (offset, currentWindow);
            offset = new Vector2(rect.x, rect.y);
            currentWindow = func;
            windows.Add((func, rect));
            func(id);
            (offset, currentWindow) = (saved, savedWindow);
            return rect;
        }

        public static void DrawTexture(Rect rect, Texture image) => Draw("DrawTexture", rect, Name(image));
        public static bool Button(Rect rect, string text) => Press(Draw("Button", rect, Quote(text)));
        public static bool Button(Rect rect, Texture image) => Press(Draw("Button", rect, Name(image)));
        public static bool Button(Rect rect, GUIContent content) =>
            Press(Draw("Button", rect, content.image is null ? Quote(content.text) : Name(content.image)));
        public static void Label(Rect rect, string text) => Draw("Label", rect, Quote(text));
        public static void Box(Rect rect, string text) => Draw("Box", rect, Quote(text));
        public static void Box(Rect rect, string text, GUIStyle style) => Box(rect, text);
        public static void Box(Rect rect, Texture image) => Draw("Box", rect, Name(image));
        public static void Box(Rect rect, Texture image, GUIStyle style) => Box(rect, image);

        public static string TextField(Rect rect, string text, int maxLength)
        {
            int id = fieldIndex++;
            if (Press(Place(rect))) focusedField = id;
            if (focusedField == id)
            {
                string before = text;
                if (Input.GetKeyDown(KeyCode.Backspace) && text.Length > 0) text = text.Substring(0, text.Length - 1);
                foreach (char c in Input.typed)
                    if (text.Length < maxLength) text += c;
                if (text != before) changed = true;
            }
            Draw("TextField", rect, Quote(text));
            return text;
        }
    }
}
