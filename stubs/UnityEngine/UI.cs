// Stand-in for the Unity engine (UnityEngine.UI): Splash.cs names this namespace but uses none of its types; this one type makes the namespace exist.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
    }
}
