/*
 * Buttons for the vehicle placement screen: reset and randomize delegate to the grid, and confirm
 * proceeds only when the grid's placer has no vehicles left unset.
 */
namespace Assets.Scripts.Game_Logic.GUI.Handlers
{
	using System.Linq;

	using Assets.Scripts.Grids;
	using UnityEngine;

	public class VehiclePlacerGUIHandler : AbstractGUIHandler
	{
		public AbstractGrid grid;
        
	    private RoundManager roundManager;

	    public void Awake()
	    {
	        roundManager = FindObjectOfType<RoundManager>();
	    }

		public void resetLayout()
		{
			grid.reset();
		}

		public void randomizeLayout()
		{
			grid.randomize();
		}

		public void confirmLayout()
		{
			var unsetVehicles = grid.placer.unsetVehicles;

			// On success, tile colliders are toggled and the grid is finalized before the round
			// starts; otherwise the remaining vehicle names are logged and nothing changes.
			if (unsetVehicles.Count == 0)
			{
                grid.toggleTileColliders();
				grid.finalize();
				roundManager.startGame();
			}
		    else
		    {
		        print("Place all your vehicles first, please. Remaining: " +
		              string.Join(", ", unsetVehicles.Select(x => x.name).ToArray()));
		    }
		}
	}
}
