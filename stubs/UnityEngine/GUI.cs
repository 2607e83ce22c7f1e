// Stand-in for the Unity engine (UnityEngine): immediate-mode GUI; a label is kept as the text last drawn at its place.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        // Text last drawn at each place on the screen (the host reads it; cleared by a new world).
        public static readonly Dictionary<Rect, string> Labels = new Dictionary<Rect, string>();

        static GUI()
        {
            EngineHost.Reset += Labels.Clear;
        }

        public static void Label(Rect position, string text)
        {
            Labels[position] = text;
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            Labels[position] = text;
        }
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight
    }
}
