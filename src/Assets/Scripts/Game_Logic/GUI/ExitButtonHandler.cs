/*
 * Quits the application when the assigned button is clicked, first stopping any coroutines running
 * on this behaviour.
 */
namespace Assets.Scripts.Game_Logic.GUI
{
	using UnityEngine;
	using UnityEngine.UI;

	public class ExitButtonHandler : MonoBehaviour
	{
		[SerializeField] private Button target;

		private void Start()
		{
			target.onClick.AddListener(() => buttonClicked(target));
		}

		private void Destroy()
		{
			target.onClick.RemoveAllListeners();
		}

		public void buttonClicked(Button button)
		{
			StopAllCoroutines();
            print("Shutting down, bye :(");
            // In the Unity editor this call has no effect.
            Application.Quit();
		}
	}
}
