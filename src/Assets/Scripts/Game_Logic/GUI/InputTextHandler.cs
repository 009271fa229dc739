/*
 * Reports a text field's content to the GameInitGUIHandler above it as a setting for a configured
 * player and variable kind, once on start and again on every edit.
 */
using Assets.Scripts.Game_Logic.GUI.Handlers;

using UnityEngine;

namespace Assets.Scripts.Game_Logic.GUI
{
	using Assets.Scripts.Game_Logic.Utils;

	using UnityEngine.UI;
	public class InputTextHandler : MonoBehaviour
	{
		[SerializeField] private int playerIdentifier;
		[SerializeField] private GameVariable.Variable variableType;
		[SerializeField] private InputField target;

		private void Start()
		{
            target.onValueChanged.AddListener(a => textChanged(target));
			textChanged(target);
		}

		private void Destroy()
		{
			target.onValueChanged.RemoveAllListeners();
		}

		public void textChanged(InputField inputField)
		{
			string interpretableInput = inputField.text;
            // An empty field falls back to the placeholder's text, so an untouched name field
            // still yields its placeholder as the player's name.
            if (string.IsNullOrEmpty(interpretableInput))
			{
				interpretableInput = inputField.placeholder.GetComponent<Text>().text;
			}

			target.GetComponentInParent<GameInitGUIHandler>().set(variableType, playerIdentifier, interpretableInput);
		}	
	}
}
