// Stand-in for the Unity engine (UnityEngine.SceneManagement): the game only imports the namespace; scenes load through Application.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}
