// Stand-in for the Unity engine (UnityEngine): colliders (boxes give trigger events, see EngineHost) and Rigidbody.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;
    }

    public class Rigidbody : Component
    {
    }
}
