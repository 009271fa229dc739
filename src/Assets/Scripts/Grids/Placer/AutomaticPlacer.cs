using Assets.Scripts.Tiles;
using Assets.Scripts.Vehicles;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Grids.Placer
{
    public class AutomaticPlacer : AbstractPlacer
    {
        /// <summary>
        /// Places given vehicles on given grid.
        /// </summary>
        /// <param name="grid">Grid given vehicles to place on.</param>
        /// <param name="vehicles">Vehicles to place.</param>
        public void placeVehicles(AbstractGrid grid, HashSet<Vehicle> vehicles)
        {
            unsetVehicles = vehicles;
            HashSet<Vehicle> iteratedVehicles = new HashSet<Vehicle>(unsetVehicles);
            foreach (Vehicle vehicle in iteratedVehicles)
            {
                while (!SetNewTiles(grid.getRandomTile(TileStatePlacing.State.EMPTY), vehicle))
                {
                    vehicle.Rotate();
                }
                vehicle.gameObject.transform.position = vehicle.parts[0].lastProperTile.transform.position;

                vehicle.paintInstantly(Color.green);
            }
        }

        ///<summary>
        ///Places all unset vehicles on provided grid.
        ///</summary>
        public override void placeVehicles(AbstractGrid grid)
        {
            placeVehicles(grid, new HashSet<Vehicle>(grid.vehicles));
        }
    }
}
