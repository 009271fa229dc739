/*
 * Moves straight on to the main menu scene as soon as this component starts.
 */
using UnityEngine.SceneManagement;

namespace Assets.Scripts.Game_Logic
{
	using UnityEngine;

    public class GamePreloader : MonoBehaviour
    {
        private string sceneName = "MainMenu";

		private void Start()
		{
			SceneManager.LoadScene(sceneName);
		}
	}
}
