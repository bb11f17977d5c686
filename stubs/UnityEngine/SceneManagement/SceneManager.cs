// Stand-in for UnityEngine.SceneManagement: src only imports the namespace; scenes load through Application.LoadLevel.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}
