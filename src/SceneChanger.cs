/*
 * Loads scenes: the one named on the component, the Cave, or the scene a fight was started from.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneChanger : MonoBehaviour
{
    public string sceneName;

    /// <summary>
    /// Set by StartFight, so the fight can send the heroes back where they were.
    /// </summary>
    public static string sceneBeforeFight;

    public void ChangeScene()
    {
        SceneManager.LoadScene(sceneName);
    }

    public static void Cave()
    {
        SceneManager.LoadScene("Cave");
    }

    public static void GetBackFromFight()
    {
        SceneManager.LoadScene(sceneBeforeFight);
    }
}
