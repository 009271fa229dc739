using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Game_Logic;
using Assets.Scripts.Grids.Placer;
using Assets.Scripts.Tiles;
using Assets.Scripts.Vehicles;
using UnityEngine;

namespace Assets.Scripts.Grids
{
    public abstract class AbstractGrid : MonoBehaviour
    {
        private int numberOfOccupiedTiles = 20;

        private RoundManager roundManager;
        private System.Random random;

        public Player owner;
        protected bool isFinalized;

        public List<Vehicle> vehicles;
        public List<AbstractTile> tiles;

        public AbstractPlacer placer;

        public void Awake()
        {
            this.random = new System.Random(GetInstanceID());
            foreach (Vehicle v in vehicles)
            {
                v.paintInstantly(Color.red);
            }
        }

        public AbstractTile getRandomTile()
        {
            return getRandomTile(null);
        }

        public AbstractTile getRandomTile(TileStatePlacing.State? state)
        {
            if (this.random == null)
            {
                this.random = new System.Random(GetInstanceID());
            }
            if (state == null)
            {
                var randomIndex = random.Next(0, tiles.Count);
                return tiles[randomIndex];
            }
            var newList = tiles.FindAll(abstractTile => abstractTile.placingState.Equals(state));
            return newList[random.Next(0, newList.Count)];
        }

        public void finalize()
        {
            if (this.isFinalized)
                return; // already finalized

            foreach (var tile in tiles)
            {
                tile.finalizeGameState();
                tile.gameObject.name = this.gameObject.name + " - " + tile.gameObject.name;

                // when in 3D-mode, disable the colliders so you can not manually place a tile or anything
                // other than intended
                if (this is Grid3D)
                {
                    tile.GetComponent<Collider>().enabled = false;
                }
            }

            // we need to do the same for the vehicles; when a player decides to shoot
            // a vehicle, the collider gets... well.. hit... which is truthfull, but unwanted
            foreach (Vehicle vehicle in vehicles)
            {
                vehicle.GetComponent<Collider>().enabled = false;

                vehicle.paintInstantly(Color.white);
            }

            this.isFinalized = true;
        }

        public List<AbstractTile> verifyCorrectNumberOfTilesIsOccupied()
        {
            int predictionOfOccupiedTiles = 0;
            var occupiedTiles = new List<AbstractTile>();
            foreach (var tile in this.tiles)
            {
                if (tile.gameState.Equals(TileStateGame.State.OCCUPIED) && tile.placingState.Equals(TileStatePlacing.State.OCCUPIED))
                {
                    predictionOfOccupiedTiles++;
                    occupiedTiles.Add(tile);
                }
            }
            return occupiedTiles;
        }

        public void verifyVehiclesAndTilesAreTiedCorrectly(List<Vehicle> vehicles, List<AbstractTile> occupiedTiles)
        {
            foreach (Vehicle vehicle in vehicles)
            {
                foreach (VehiclePart part in vehicle.parts)
                {
                    VehiclePart vPart = part; // to use it in closure
                    var tile = occupiedTiles.Find(x => x.part.Equals(vPart));
                }
            }
        }

        public List<AbstractTile> getUnshotTiles()
        {
            var unshotTiles = new List<AbstractTile>();
            foreach (var tile in tiles)
            {
                if (tile.gameState.Equals(TileStateGame.State.EMPTY) || tile.gameState.Equals(TileStateGame.State.OCCUPIED))
                {
                    unshotTiles.Add(tile);
                }
            }
            return unshotTiles;
        }

        public bool hasUnshotTilesLeft()
        {
            return getUnshotTiles().Count > 0;
        }

        public bool hasVehiclesLeft()
        {
            bool vehiclesLeft = false;

            foreach (Vehicle vehicle in this.vehicles)
            {
                if (!vehicle.isDestroyed)
                {
                    vehiclesLeft = true;
                    break;
                }
            }

            return vehiclesLeft;
        }

        /// <summary>
        /// Will reset all tiles and ships on the <code>grid</code>.
        /// After resetting, the grid should be ready for ship placement
        /// </summary>
        public void reset()
        {
            foreach (AbstractTile tile in tiles)
            {
                tile.gameObject.SetActive(true);
            }

            foreach (Vehicle vehicle in vehicles)
            {
                placer.SetNewTiles(null, vehicle);
                vehicle.transform.position = vehicle.unsetPosition;
                //restore the rotation to the right direction while updating align
                while (!vehicle.direction.Equals(ObjectDirection.Direction.RIGHT))
                {
                    vehicle.Rotate();
                }
                //reset the vehicle color
                if (placer is ManualPlacer)
                {
                    vehicle.paintInstantly(Color.red);
                }
            }
        }

        // this method uses reset and calls the automatic placer to place the vehicles again at different spots
        // or to place all vehicles again
        public void randomize()
        {
            if (placer.unsetVehicles.Count == 0)//this means that all the ships were set so now we can 're-place' them
                this.reset();
            //else, this means we need to only place the remainder of the ships and keep the rest as is (so do nothing here)

            var ap = new GameObject().AddComponent<AutomaticPlacer>();
            ap.placeVehicles(this, placer.unsetVehicles);
            Destroy(ap.gameObject);
        }

        public void toggleTileColliders()
        {
            foreach (var tile in this.tiles)
            {
                var thisCollider = tile.gameObject.GetComponent<Collider>();
                thisCollider.enabled = !thisCollider.enabled;
            }
        }

        public Vehicle GetRandomUnshotVehicle()
        {
            var unshotVehicles = vehicles.FindAll(x => !x.isDestroyed);
            return unshotVehicles[random.Next(0, unshotVehicles.Count)];
        }
    }
}
