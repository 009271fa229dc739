/*
 * Loads the _Preload scene instead when no active object named _Application exists in the loaded
 * scenes.
 */
using UnityEngine.SceneManagement;

using UnityEngine;

public class PlayButtonHandler : MonoBehaviour
{
    void Awake()
    {
        GameObject application = GameObject.Find("_Application");
        if (application == null)
        {
            SceneManager.LoadScene("_Preload");
        }
    }
}
