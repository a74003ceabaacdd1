// Stand-in for Unity 4's UnityEngine: GUI (immediate-mode calls recorded in Engine.ScreenList) and ScaleMode.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ScaleMode
    {
        StretchToFill = 0,
        ScaleAndCrop = 1,
        ScaleToFit = 2
    }

    public static class GUI
    {
        public static Color color { get; set; } = Color.white;
        public static int depth { get; set; }

        // The host's click (GUI coordinates) for this frame's OnGUI; the first control that holds it takes it.
        static bool clickPending;
        static float clickX, clickY;

        public static void Label(Rect position, string text)
        {
            Record("Label", position, text);
        }

        /// <summary>
        /// The style is ignored in this stub, unlike Unity, which lays out and draws the label with
        /// it.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style)
        {
            Record("Label", position, text);
        }

        public static bool Button(Rect position, string text)
        {
            Record("Button", position, text);
            return TakeClick(position);
        }

        public static int Toolbar(Rect position, int selected, string[] texts)
        {
            return Grid("Toolbar", position, selected, texts, texts.Length);
        }

        public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount)
        {
            return Grid("SelectionGrid", position, selected, texts, xCount);
        }

        public static void DrawTexture(Rect position, Texture image)
        {
            DrawTexture(position, image, ScaleMode.StretchToFill, true);
        }

        /// <summary>
        /// scaleMode and alphaBlend are ignored in this stub, which records only the texture's
        /// name, while Unity fits and blends the drawn image by them.
        /// </summary>
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend)
        {
            Record("DrawTexture", position, NameOf(image));
        }

        public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords)
        {
            DrawTextureWithTexCoords(position, image, texCoords, true);
        }

        public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords, bool alphaBlend)
        {
            Record("DrawTextureWithTexCoords", position, NameOf(image)).texCoords = texCoords;
        }

        // Cells left to right, in rows of xCount; returns the clicked cell, else the one selected.
        static int Grid(string kind, Rect position, int selected, string[] texts, int xCount)
        {
            int rows = (texts.Length + xCount - 1) / xCount;
            float cellWidth = position.width / xCount;
            float cellHeight = position.height / rows;
            List<GuiRecord> cells = new List<GuiRecord>();
            int result = selected;
            for (int i = 0; i < texts.Length; i++)
            {
                Rect cell = new Rect(position.x + (i % xCount) * cellWidth, position.y + (i / xCount) * cellHeight,
                    cellWidth, cellHeight);
                cells.Add(Record(kind, cell, texts[i]));
                if (TakeClick(cell))
                    result = i;
            }
            for (int i = 0; i < cells.Count; i++)
                cells[i].selected = i == result;
            return result;
        }

        static GuiRecord Record(string kind, Rect rect, string text)
        {
            GuiRecord record = new GuiRecord { kind = kind, rect = rect, text = text, color = color, depth = depth };
            Engine.ScreenList.Add(record);
            return record;
        }

        static string NameOf(Texture image)
        {
            return image != null ? image.name : null;
        }

        static bool TakeClick(Rect r)
        {
            if (!clickPending || !r.Contains(new Vector2(clickX, clickY)))
                return false;
            clickPending = false;
            return true;
        }

        internal static void SetClick(float x, float y)
        {
            clickPending = true;
            clickX = x;
            clickY = y;
        }

        internal static void EndFrame()
        {
            clickPending = false;
        }

        // Before the frame's OnGUI calls.
        internal static void BeginFrame()
        {
            Engine.ScreenList.Clear();
            BeginScript();
        }

        // Before each script's OnGUI.
        internal static void BeginScript()
        {
            color = Color.white;
            depth = 0;
        }
    }
}
