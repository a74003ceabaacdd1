// Stand-in for Unity 4's UnityEngine: the host driver's input and GUI half (Engine) and GuiRecord; not Unity API.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine
{
    // One thing OnGUI drew: kind ("Label", "Button", "Toolbar", "SelectionGrid", "DrawTexture",
    // "DrawTextureWithTexCoords"), rect in GUI coordinates, text (or the texture's name), GUI.color and GUI.depth.
    public class GuiRecord
    {
        public string kind;
        public Rect rect;
        public string text;
        public Color color;
        public int depth;
        public bool selected;       // Toolbar / SelectionGrid: the cell selected after this frame's OnGUI
        public Rect texCoords;      // DrawTextureWithTexCoords: the part of the texture drawn

        // e.g. Label (640,360,300,300) "载入中…"
        public override string ToString()
        {
            StringBuilder line = new StringBuilder();
            line.Append(kind).Append(' ').Append(Format(rect)).Append(' ');
            line.Append(text == null ? "null" : "\"" + text + "\"");
            if (kind == "DrawTextureWithTexCoords")
                line.Append(" uv ").Append(Format(texCoords));
            if (selected)
                line.Append(" selected");
            if (color.r != 1f || color.g != 1f || color.b != 1f || color.a != 1f)
                line.Append(" color (").Append(Format(color.r)).Append(',').Append(Format(color.g)).Append(',')
                    .Append(Format(color.b)).Append(',').Append(Format(color.a)).Append(')');
            if (depth != 0)
                line.Append(" depth ").Append(depth);
            return line.ToString();
        }

        static string Format(Rect r)
        {
            return "(" + Format(r.x) + "," + Format(r.y) + "," + Format(r.width) + "," + Format(r.height) + ")";
        }

        static string Format(float f)
        {
            return f.ToString("0.##", CultureInfo.InvariantCulture);
        }
    }

    public static partial class Engine
    {
        // What OnGUI drew in the last frame, in call order.
        public static readonly List<GuiRecord> ScreenList = new List<GuiRecord>();

        static bool clickPressedMouse;  // Click pressed mouse button 0: release it after the frame

        public static void SetKey(KeyCode key, bool down) { Input.SetKey(key, down); }
        public static void SetButton(string name, bool down) { Input.SetButton(name, down); }
        public static void SetAxis(string name, float value) { Input.SetAxis(name, value); }

        // GUI coordinates: y down from the top (Input.mousePosition turns it to y up).
        public static void SetMousePosition(Vector2 screenPos) { Input.SetMousePosition(screenPos); }
        public static void SetMouseButton(int button, bool down) { Input.SetKey(KeyCode.Mouse0 + button, down); }

        // A click at a GUI point for the next frame: the GUI.Button/Toolbar/SelectionGrid cell holding it
        // returns the hit in that frame's OnGUI; mouse button 0 is down in that frame and up in the next.
        public static void Click(float x, float y)
        {
            GUI.SetClick(x, y);
            Input.SetMousePosition(new Vector2(x, y));
            if (!Input.GetMouseButton(0))
            {
                Input.SetKey(KeyCode.Mouse0, true);
                clickPressedMouse = true;
            }
        }

        public static void SetScreenSize(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
        }

        public static string DescribeScreen()
        {
            StringBuilder text = new StringBuilder();
            foreach (GuiRecord record in ScreenList)
                text.Append(record).Append('\n');
            return text.ToString();
        }

        static void EndIOFrame()
        {
            Input.EndFrame();
            GUI.EndFrame();
            if (clickPressedMouse)
            {
                Input.SetKey(KeyCode.Mouse0, false);
                clickPressedMouse = false;
            }
        }

        static void ResetIO()
        {
            Input.Clear();
            GUI.EndFrame();
            GUI.BeginFrame();
            clickPressedMouse = false;
            SetScreenSize(Screen.DefaultWidth, Screen.DefaultHeight);
            Screen.showCursor = true;
            PlayerPrefs.Load();
        }
    }
}
