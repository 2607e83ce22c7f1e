// Stand-in for the Unity engine (UnityEngine): a UI transform, holding the lower-left offset the scripts set.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 offsetMin;
    }
}
