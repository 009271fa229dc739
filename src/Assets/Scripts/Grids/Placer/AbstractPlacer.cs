using Assets.Scripts.Tiles;
using Assets.Scripts.Vehicles;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Grids.Placer
{
    /// <summary>
    /// Abstract class for placing vehicles on grid.
    /// </summary>
    public abstract class AbstractPlacer : MonoBehaviour
    {
        /// <summary>
        /// Set of vehicles that are not placed on the grid.
        /// </summary>
        public HashSet<Vehicle> unsetVehicles;
        /// <summary>
        /// Set of vehicles that are placed on the grid.
        /// </summary>
        public HashSet<Vehicle> placedVehicles = new HashSet<Vehicle>();
        /// <summary>
        /// Currently selected vehicle.
        /// </summary>
        public Vehicle selectedVehicle;

        ///<summary>
        ///Places all unset vehicles on provided grid.
        ///</summary>
        public abstract void placeVehicles(AbstractGrid grid);

        // Update is called once per frame
        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.R) && selectedVehicle != null)
            {
                selectedVehicle.Rotate();
                SetNewTiles(selectedVehicle.parts[0].lastProperTile);
            }
        }

        /// <summary>
        /// Sets selected vehicle.
        /// </summary>
        /// <param name="vehicle">Vehicle to select.</param>
        public void SetSelectedVehicle(Vehicle vehicle)
        {
            selectedVehicle = vehicle;
        }

        /// <summary>
        /// Tries to place selected vehicle on this tile, turning previous tiles back to normal state if den't succeed.
        /// </summary>
        /// <param name="tile">Tile where vehicle should be placed.</param>
        /// <returns>True if vehicle was placed.</returns>
        public bool SetNewTiles(AbstractTile tile)
        {
            return SetNewTiles(tile, selectedVehicle);
        }

        /// <summary>
        /// Tries to place given vehicle on this tile, turning previous tiles back to normal state if den't succeed.
        /// </summary>
        /// <param name="tile">Tile where vehicle can be placed.</param>
        /// <param name="vehicle">Vehicle to place.</param>
        /// <returns>True if given vehicle was placed.</returns>
        public bool SetNewTiles(AbstractTile tile, Vehicle vehicle)
        {
            PickUpVehicle(vehicle);
            bool result;
            try
            {
                if (tile != null && tile.placingState.Equals(TileStatePlacing.State.EMPTY))
                {
                    vehicle.parts[0].currentTile = tile;
                }
                else
                {
                    throw new IncorrectTileException();
                }
                for (int i = 1; i < vehicle.parts.Length; i++)
                {
                    vehicle.parts[i].currentTile = vehicle.parts[i - 1].currentTile.GetNextInDirection(vehicle.direction);
                }
                foreach (VehiclePart part in vehicle.parts)
                {
                    part.lastProperTile = part.currentTile;
                }
                result = true;
            }
            catch (IncorrectTileException)
            {
                foreach (VehiclePart part in vehicle.parts)
                {
                    part.lastProperTile = null;
                }
                vehicle.transform.parent = vehicle.defaultParent;
                result = false;
            }
            PlaceDownVehicle(vehicle);
            if (vehicle.grid is Grid3D && tile != null && result)
            {
                vehicle.transform.parent = tile.transform.parent;
            }
            return result;
        }

        private void PlaceDownVehicle(Vehicle vehicle)
        {
            foreach (VehiclePart part in vehicle.parts)
            {
                if (part.lastProperTile == null) return;
            }
            placedVehicles.Add(vehicle);
            unsetVehicles.Remove(vehicle);
            HashSet<AbstractTile> adjacentTiles = GetAdjacentTiles(vehicle);
            foreach (AbstractTile tile in adjacentTiles)
            {
                tile.numberOfVehiclesAdjacentTo++;
                if (tile.numberOfVehiclesAdjacentTo > 0)
                {
                    tile.setPlacingState(TileStatePlacing.State.ADJACENT);
                }
            }
            foreach (VehiclePart part in vehicle.parts)
            {
                if (part.lastProperTile != null)
                {
                    part.lastProperTile.numberOfVehiclesAdjacentTo = int.MaxValue;
                    part.lastProperTile.setPlacingState(TileStatePlacing.State.OCCUPIED);
                    part.lastProperTile.part = part;
                }
            }
        }

        /// <summary>
        /// Picks up vehicle, if it was already placed on grid, and puts it to set of non placed vehicles.
        /// </summary>
        /// <param name="vehicle">Vehicle to pick up.</param>
        public void PickUpVehicle(Vehicle vehicle)
        {
            if (placedVehicles.Contains(vehicle))
            {
                placedVehicles.Remove(vehicle);
            }
            unsetVehicles.Add(vehicle);
            HashSet<AbstractTile> adjacentTiles = GetAdjacentTiles(vehicle);
            foreach (AbstractTile tile in adjacentTiles)
            {
                if (tile.numberOfVehiclesAdjacentTo < 0) throw new InvalidOperationException();
                tile.numberOfVehiclesAdjacentTo--;
                if (tile.numberOfVehiclesAdjacentTo == 0)
                {
                    tile.setPlacingState(TileStatePlacing.State.EMPTY);
                }
            }
            foreach (VehiclePart part in vehicle.parts)
            {
                if (part.lastProperTile != null)
                {
                    part.lastProperTile.numberOfVehiclesAdjacentTo = 0;
                    part.lastProperTile.setPlacingState(TileStatePlacing.State.EMPTY);
                    part.lastProperTile.part = null;
                }
            }
        }

        /// <summary>
        /// Gets set of tiles adjacent to this vehicle, excluding the tiles the vehicle itself occupies.
        /// </summary>
        /// <param name="vehicle">Vehicle.</param>
        /// <returns>All tiles adjacent to given vehicles.</returns>
        public HashSet<AbstractTile> GetAdjacentTiles(Vehicle vehicle)
        {
            HashSet<AbstractTile> adjacentTiles = new HashSet<AbstractTile>();
            foreach (VehiclePart part in vehicle.parts)
            {
                if (part.lastProperTile != null)
                {
                    foreach (AbstractTile neighbour in part.lastProperTile.GetNeighbours())
                    {
                        adjacentTiles.Add(neighbour);
                    }
                }
            }
            foreach (VehiclePart part in vehicle.parts)
            {
                adjacentTiles.Remove(part.lastProperTile);
            }
            return adjacentTiles;
        }

        /// <summary>
        /// Animates painting of the vehicle into given color.
        /// </summary>
        /// <param name="vehicle">Vehicle to paint.</param>
        /// <param name="color">Color to paint vehicle into.</param>
        public IEnumerator paint(Vehicle vehicle, Color color)
        {
            List<MeshRenderer> parts = new List<MeshRenderer>();
            foreach (VehiclePart part in vehicle.parts)
            {
                parts.Add(part.gameObject.GetComponent<MeshRenderer>());
            }
            float ElapsedTime = 0.0f;
            float TotalTime = 0.1f;
            while (ElapsedTime < TotalTime)
            {
                ElapsedTime += Time.deltaTime;
                foreach (MeshRenderer meshRenderer in parts)
                {
                    foreach (Material mat in meshRenderer.materials)
                    {
                        mat.color = Color.Lerp(meshRenderer.material.color, color, (ElapsedTime / TotalTime));
                    }
                }
                yield return null;
            }
        }

        /// <summary>
        /// Animates moving vehicle to given position
        /// </summary>
        /// <param name="vehicle">Vehicle to move.</param>
        /// <param name="position">Position at which vehicle should be placed.</param>
        protected IEnumerator move(Vehicle vehicle, Vector3 position)
        {
            float ElapsedTime = 0.0f;
            float TotalTime = 0.025f;
            while (ElapsedTime < TotalTime)
            {
                ElapsedTime += Time.deltaTime;
                vehicle.transform.position = Vector3.Lerp(vehicle.transform.position, position, (ElapsedTime / TotalTime));
                yield return null;
            }
        }
    }
}
