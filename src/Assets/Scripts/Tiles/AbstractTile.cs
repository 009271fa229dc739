/*
 * A square of a board. Placing marks it EMPTY, ADJACENT to a vehicle or OCCUPIED by one; the game
 * then marks it EMPTY, OCCUPIED, HIT or MISSED. It links to its neighbours on the four sides, and
 * when a hit part is reported here the vehicle is sunk once all its parts are hit, gets its broken
 * look, and the status panel shows how much of it still floats.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Game_Logic;
using Assets.Scripts.Vehicles;
using UnityEngine;

namespace Assets.Scripts.Tiles
{
    public abstract class AbstractTile : MonoBehaviour
    {
        public AbstractTile neighbour_left;
        public AbstractTile neighbour_right;
        public AbstractTile neighbour_front;
        public AbstractTile neighbour_back;
        public int xCoord;
        public int zCoord;

        public TileStateGame.State gameState = TileStateGame.State.EMPTY;
        public TileStatePlacing.State placingState = TileStatePlacing.State.EMPTY;
        /// <summary>
        /// The vehicle part standing on this tile, if any.
        /// </summary>
        public VehiclePart part;
        public int numberOfVehiclesAdjacentTo;

        public abstract void setPlacingState(TileStatePlacing.State state);

        public abstract void finalizeGameState();

        public abstract void setGameState(TileStateGame.State state);

        /// <summary>
        /// The neighbours on the four sides that exist.
        /// </summary>
        public virtual AbstractTile[] GetNeighbours()
        {
            return new[] { neighbour_left, neighbour_right, neighbour_front, neighbour_back }.Where(tile => tile != null).ToArray();
        }

        /// <summary>
        /// The neighbour in the given direction, where a vehicle part may still go.
        /// </summary>
        /// <exception cref="IncorrectTileException">There is no neighbour that way, or it is not EMPTY.</exception>
        public AbstractTile GetNextInDirection(ObjectDirection.Direction direction)
        {
            AbstractTile next = null;
            switch (direction)
            {
                case ObjectDirection.Direction.LEFT:
                    next = neighbour_left;
                    break;
                case ObjectDirection.Direction.RIGHT:
                    next = neighbour_right;
                    break;
                case ObjectDirection.Direction.FRONT:
                    next = neighbour_front;
                    break;
                case ObjectDirection.Direction.BACK:
                    next = neighbour_back;
                    break;
            }
            if (next == null || !next.placingState.Equals(TileStatePlacing.State.EMPTY))
            {
                throw new IncorrectTileException("No free tile " + direction + " of " + name);
            }
            return next;
        }

        /// <summary>
        /// Reports a hit part: sinks its vehicle once every part is hit, breaks the part's mesh and
        /// updates the share of the vehicle still floating on the status panel.
        /// </summary>
        protected void partDestroyed(VehiclePart part)
        {
            Vehicle vehicle = part.vehicle;
            int partsLeft = vehicle.parts.Count(p => p.lastProperTile.gameState != TileStateGame.State.HIT);
            vehicle.isDestroyed = partsLeft == 0;

            FindObjectOfType<VehicleFuckingFactory>().fuckUp(part);

            List<Vehicle> vehicles = vehicle.grid.vehicles;
            FindObjectOfType<RoundManager>().updateVehicleStatus(vehicle.grid.owner, vehicles.IndexOf(vehicle), 100 * partsLeft / vehicle.parts.Length);
        }
    }
}
