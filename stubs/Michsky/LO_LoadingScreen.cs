// Stand-in for the Michsky Loading Screen Studio loader (LO_LoadingScreen): loads the scene through SceneManager, with no loading screen shown.
using UnityEngine;
using UnityEngine.SceneManagement;

public class LO_LoadingScreen : MonoBehaviour
{
    public static void LoadScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }

    public static void LoadScene(int sceneIndex)
    {
        SceneManager.LoadScene(sceneIndex);
    }
}
