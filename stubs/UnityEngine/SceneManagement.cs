// Stands in for Unity's engine (no Unity here): scene loading, done by the host's scene builder.
namespace UnityEngine.SceneManagement;

public static class SceneManager
{
    // The host's: builds the scene of that name.
    public static System.Action<string> sceneBuilder;
    internal static string pending;

    // At the end of the step, the scene is destroyed and the named one built.
    public static void LoadScene(string sceneName) => pending = sceneName;
}
