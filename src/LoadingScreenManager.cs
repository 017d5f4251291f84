/*
 * Loads the scene with the given build index through SceneManager.
 */
using UnityEngine.SceneManagement;

public static class LoadingScreenManager
{
    public static void LoadScene(int sceneIndex)
    {
        SceneManager.LoadScene(sceneIndex);
    }
}
