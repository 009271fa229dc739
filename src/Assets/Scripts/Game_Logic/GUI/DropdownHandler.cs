/*
 * Turns a dropdown's selected label into an enum-style name and passes it to the
 * GameInitGUIHandler above it in the hierarchy, along with a configured variable kind and player
 * number.
 */
namespace Assets.Scripts.Game_Logic.GUI
{
	using Assets.Scripts.Game_Logic.GUI.Handlers;
	using Assets.Scripts.Game_Logic.Utils;

	using UnityEngine;
	using UnityEngine.UI;

	public class DropdownHandler : MonoBehaviour
	{
		[SerializeField] private int playerIdentifier;
		[SerializeField] private GameVariable.Variable variableType;
		[SerializeField] private Dropdown target;

		private void Start()
		{
            target.onValueChanged.AddListener(a => valueChanged(target));
			// Pushes the initial selection once, so the player gets a value even if the user never
			// changes it.
			valueChanged(target);
		}

		private void Destroy()
		{
			target.onValueChanged.RemoveAllListeners();
		}

		public void valueChanged(Dropdown dropdown)
		{
			string rawDropdownOption = dropdown.options[dropdown.value].text;
			if (char.IsDigit(rawDropdownOption[0]))
			{
				rawDropdownOption = '_' + rawDropdownOption;
			}

			// Example: "3D Underwater" gets a leading underscore and then becomes
			// "_3D_UNDERWATER". The label must be non-empty, since its first character is read.
			var interpretableInput = rawDropdownOption.Replace(' ', '_').ToUpper();
			
			target.GetComponentInParent<GameInitGUIHandler>().set(variableType, playerIdentifier, interpretableInput);
		}
	}
}
