// Stand-in for the Unity engine (UnityEngine): the platforms the scripts test for.
namespace UnityEngine
{
    public enum RuntimePlatform
    {
        WindowsEditor,
        WindowsPlayer,
        OSXPlayer,
        LinuxPlayer,
        IPhonePlayer,
        Android,
        WP8Player
    }
}
