// Stand-in for the Unity engine (UnityEngine): the system mouse cursor (shown or hidden).
namespace UnityEngine
{
    public static class Cursor
    {
        static Cursor()
        {
            EngineHost.Reset += Clear;
            Clear();
        }

        static void Clear()
        {
            visible = true;
        }

        public static bool visible { get; set; }
    }
}
