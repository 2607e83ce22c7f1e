// Stand-in for the Unity engine (UnityEngine): a display mode.
namespace UnityEngine
{
    public struct Resolution
    {
        public int width;
        public int height;

        public Resolution(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }
}
