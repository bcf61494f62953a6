/*
 * Sits on a foe's object and starts the fight against it, remembering the scene to come back to.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartFight : MonoBehaviour
{
    public void LoadFightScene()
    {
        SceneChanger.sceneBeforeFight = SceneManager.GetActiveScene().name;
        SceneManager.LoadScene("Fight");
    }
}
