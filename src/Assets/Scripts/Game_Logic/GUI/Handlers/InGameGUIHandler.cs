using System;

namespace Assets.Scripts.Game_Logic.GUI.Handlers
{
    using UnityEngine;
    using UnityEngine.UI;

	/// <summary>
	/// AbstractGUIHandler contains specific functionality for in-game usage of the Game-GUI.
	/// TurnAnnouncer displays the current player.
	/// PlayerXHandler only called with two concrete, specifically assigned Canvas objects to r/w ship-layout, accrued damage, and
	/// 
	/// Instance gets accessed by Drag&Drop from Editor into the Object [TARGET]
	/// </summary>
	public class InGameGUIHandler : AbstractGUIHandler
	{
		[SerializeField]
		private Text turnAnnouncer;

		[SerializeField]
		private PlayerStatusPanelHandler player1Handler;

		[SerializeField]
		private PlayerStatusPanelHandler player2Handler;

		/// <summary>
		/// current player shall permanently be displayed in a given textarea embedded in the fitting canvas
		/// </summary>
		/// <param name="name"></param>
		/// <param name="overrideDefault"></param>
		public void setCurrentPlayer(string name, bool overrideDefault = false)
		{
			turnAnnouncer.text = string.Format("Play, {0}!", name);

			if (overrideDefault)
			{
				turnAnnouncer.text = name;
			}
		}

        public void setName(int playerNumber, string name)
        {
        	PlayerStatusPanelHandler handler = verifyArgumentsAndPickHandler(playerNumber);
			handler.setName(name);
        }

		/// <summary>
		/// insert text within a specific playerX handling instance
		/// </summary>
		/// <param name="playerNumber"></param>
		/// <param name="index"></param>
		/// <param name="vehicleName"></param>
		/// <param name="percentStillFloating"></param>
		public void setVehicleStatus(int playerNumber, int index, string vehicleName, int percentStillFloating)
		{
			PlayerStatusPanelHandler handler = verifyArgumentsAndPickHandler(playerNumber);
			handler.setVehicleStatus(index, vehicleName, percentStillFloating);
		}

		public void updateVehicleStatus(int playerNumber, int index, int percentStillFloating)
		{
			PlayerStatusPanelHandler handler = verifyArgumentsAndPickHandler(playerNumber);
			handler.updateVehicleStatus(index, percentStillFloating);
		}

		private PlayerStatusPanelHandler verifyArgumentsAndPickHandler(int playerNumber)
		{
			if (playerNumber < 1 || playerNumber > 2)
			{
				throw new ArgumentException("Unable to access player " + playerNumber);
			}

			return playerNumber == 1 ? player1Handler : player2Handler;
		}
	}
}
