using Assets.Scripts.Tiles;
using Assets.Scripts.Vehicles;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Grids.Placer
{
    /// <summary>
    /// Lets the human place the vehicles of his grid with the mouse: a click on a vehicle picks it up,
    /// the picked vehicle follows the pointer over the tiles of the grid, green where it fits and red
    /// where not, and another click puts it down. AbstractPlacer.Update turns it with R.
    /// </summary>
    public class ManualPlacer : AbstractPlacer
    {
        private const int tileLayerMask = 1 << 9;
        private const int waterLayerMask = 1 << 4;

        private AbstractGrid grid;

        ///<summary>
        ///Starts placing the vehicles of the given grid; a placing started before stops.
        ///</summary>
        public override void placeVehicles(AbstractGrid grid)
        {
            StopAllCoroutines();
            this.grid = grid;
            grid.toggleTileColliders();
            StartCoroutine(placing());
        }

        private IEnumerator placing()
        {
            AbstractTile pointedTile = null;
            while (grid != null)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (selectedVehicle == null)
                {
                    if (Input.GetKeyDown(KeyCode.Mouse0) && Physics.Raycast(ray, out hit, 1000.0f, ~waterLayerMask))
                    {
                        Vehicle vehicle = hit.collider.GetComponent<Vehicle>();
                        if (vehicle != null && vehicle.grid == grid)
                        {
                            SetSelectedVehicle(vehicle);
                            pointedTile = null;
                        }
                    }
                }
                else
                {
                    AbstractTile tile = Physics.Raycast(ray, out hit, 1000.0f, tileLayerMask) ? hit.collider.GetComponent<AbstractTile>() : null;
                    if (tile != null && grid.tiles.Contains(tile) && (tile != pointedTile || Input.GetKeyDown(KeyCode.R)))
                    {
                        pointedTile = tile;
                        bool fits = SetNewTiles(tile);
                        StartCoroutine(move(selectedVehicle, tile.transform.position));
                        StartCoroutine(paint(selectedVehicle, fits ? Color.green : Color.red));
                    }
                    if (Input.GetKeyDown(KeyCode.Mouse0))
                    {
                        // put down where it fits; where it does not, it goes back beside the grid
                        if (selectedVehicle.parts[0].lastProperTile == null)
                        {
                            selectedVehicle.transform.position = selectedVehicle.unsetPosition;
                        }
                        SetSelectedVehicle(null);
                    }
                }
                yield return null;
            }
        }
    }
}
