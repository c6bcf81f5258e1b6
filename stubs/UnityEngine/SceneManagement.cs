// A stand-in for the Unity engine's scene management: the game's scripts name the namespace and
// call nothing in it.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}
