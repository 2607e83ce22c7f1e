// Stand-in for the Unity engine (UnityEngine): Camera (the main camera, screen to world: one pixel is one world unit around the screen's centre).
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // The enabled camera tagged "MainCamera" on an active object.
        public static Camera main
        {
            get
            {
                foreach (GameObject go in EngineHost.Roots)
                    foreach (Camera c in go.GetComponentsInChildren<Camera>())
                        if (c.enabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        // z is the distance in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            return new Vector3(p.x + position.x - Screen.width / 2f, p.y + position.y - Screen.height / 2f, p.z + position.z);
        }
    }
}
