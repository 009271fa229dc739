/*
 * Makes a grid's tiles from a tile prefab when the grid wakes: xTiles by zTiles tiles on each of
 * yTiles floors, spacing apart. Left and right run along x, back and front along z, and for 3D
 * tiles down and up across the floors. Each floor of a Grid3D is a child object holding its tiles.
 */
using Assets.Scripts.Tiles;
using UnityEngine;

namespace Assets.Scripts.Grids.Utils
{
    public class GridGenerator : MonoBehaviour
    {
        public GameObject tilePrefab;
        public int xTiles = 10;
        public int yTiles = 1;
        public int zTiles = 10;
        public float spacing = 2;
        public float floorSpacing = 2.5f;

        private void Awake()
        {
            AbstractGrid grid = GetComponent<AbstractGrid>();
            Grid3D grid3D = grid as Grid3D;
            AbstractTile[,,] tiles = new AbstractTile[xTiles, yTiles, zTiles];
            if (grid3D != null)
            {
                grid3D.floors = new GameObject[yTiles];
            }

            for (int y = 0; y < yTiles; y++)
            {
                Transform parent = transform;
                if (grid3D != null)
                {
                    grid3D.floors[y] = new GameObject("Floor " + y);
                    grid3D.floors[y].transform.SetParent(transform, false);
                    grid3D.floors[y].transform.localPosition = Vector3.up * (y * floorSpacing);
                    parent = grid3D.floors[y].transform;
                }
                for (int z = 0; z < zTiles; z++)
                {
                    for (int x = 0; x < xTiles; x++)
                    {
                        AbstractTile tile = Instantiate(tilePrefab).GetComponent<AbstractTile>();
                        tile.gameObject.name = "Tile " + x + "," + y + "," + z;
                        tile.transform.SetParent(parent, false);
                        tile.transform.localPosition = new Vector3(x * spacing, 0, z * spacing);
                        tile.xCoord = x;
                        tile.zCoord = z;
                        tiles[x, y, z] = tile;
                        grid.tiles.Add(tile);
                    }
                }
            }

            for (int y = 0; y < yTiles; y++)
            {
                for (int z = 0; z < zTiles; z++)
                {
                    for (int x = 0; x < xTiles; x++)
                    {
                        AbstractTile tile = tiles[x, y, z];
                        tile.neighbour_left = x > 0 ? tiles[x - 1, y, z] : null;
                        tile.neighbour_right = x < xTiles - 1 ? tiles[x + 1, y, z] : null;
                        tile.neighbour_back = z > 0 ? tiles[x, y, z - 1] : null;
                        tile.neighbour_front = z < zTiles - 1 ? tiles[x, y, z + 1] : null;
                        AbstractTile3D tile3D = tile as AbstractTile3D;
                        if (tile3D != null)
                        {
                            tile3D.yCoord = y;
                            tile3D.neighbour_down = y > 0 ? tiles[x, y - 1, z] : null;
                            tile3D.neighbour_up = y < yTiles - 1 ? tiles[x, y + 1, z] : null;
                        }
                    }
                }
            }
        }
    }
}
