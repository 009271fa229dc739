using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Game_Logic.GUI.Handlers
{
	/// <summary>
	/// Defines Functionality for Canvas, which are associated with a player, namely 
	/// * playername
	/// * vehicle stati
	/// 
	/// vehicles gets set via list, which are designated by a concrete information placed by PlayerMenu of game menu
	/// </summary>
	public class PlayerStatusPanelHandler : MonoBehaviour
	{
		[SerializeField]
		private Text nameText;

		[SerializeField]
		private Text[] vehicleStatusTexts;

		private Regex vehicleStatusRegex = new Regex(@"\d+(?=%$)");

		public void setName(string name)
		{
			nameText.text = name;
		}

		/// <summary>
		/// After setting a player's name, the given vehicle parameters gets processed
		/// The parameters always consist of tuples, which result in a concrete text within the player's GUI-canvas
		/// </summary>
		/// <param name="index"></param>
		/// <param name="vehicleName"></param>
		/// <param name="percentStillFloating"></param>
		public void setVehicleStatus(int index, string vehicleName, int percentStillFloating)
		{
			if (index < 0 || index >= vehicleStatusTexts.Length)
			{
				throw new ArgumentException("Unable to access text with index " + index);
			}

			Text text = vehicleStatusTexts[index];
			text.text = string.Format("{0} : {1}%", vehicleName, percentStillFloating);
		}

		public void updateVehicleStatus(int index, int percentStillFloating)
		{
			if (index < 0 || index >= vehicleStatusTexts.Length)
			{
				throw new ArgumentException("Unable to access text with index " + index);
			}

			Text text = vehicleStatusTexts[index];
			text.text = vehicleStatusRegex.Replace(text.text, percentStillFloating.ToString());
		}
	}
}
