// Stand-in for the Unity engine (UnityEngine): the operating system's language (names as the game saves them).
namespace UnityEngine
{
    public enum SystemLanguage
    {
        Czech,
        Dutch,
        English,
        French,
        German,
        Italian,
        Polish,
        Portuguese,
        Spanish
    }
}
