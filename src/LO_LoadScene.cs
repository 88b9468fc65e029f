/*
 * Forwards scene changes, by name or by build index, unchanged to LO_LoadingScreen.LoadScene.
 */
using UnityEngine;

public class LO_LoadScene : MonoBehaviour
{
    public void ChangeToScene(string sceneName)
    {

        LO_LoadingScreen.LoadScene(sceneName);

    }
    public void ChangeToScene(int buildIndex)
    {

        LO_LoadingScreen.LoadScene(buildIndex);

    }


}
