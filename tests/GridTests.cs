/*
 * Checks grid generation, vehicle placement and random tile picking directly on grid prefabs,
 * without typing commands into the start program. Each test makes a fresh grid with the grid
 * helper and finds tiles by (x, z) with the tile helper, so expectations read as board
 * coordinates. The placing test drives an AutomaticPlacer by hand: it seeds the placer's
 * unsetVehicles from the grid's fleet and then reads the placing states left on the tiles. The
 * picker test gives the grid an owner before handing it to the picker.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Game_Logic.Utils;
using Assets.Scripts.Grids;
using Assets.Scripts.Grids.Placer;
using Assets.Scripts.Tiles;
using Assets.Scripts.Tiles.Picker;
using Assets.Scripts.Vehicles;
using Play;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class GridTests : Session
    {
        /// <summary>
        /// Instantiates a new copy of the prefab for the given grid type on each call and returns
        /// its AbstractGrid component.
        /// </summary>
        private static AbstractGrid grid(GridType.Type type)
        {
            return Object.Instantiate(Scenes.gridPrefab(type)).GetComponent<AbstractGrid>();
        }

        private static AbstractTile tile(AbstractGrid grid, int x, int z)
        {
            // Single throws unless exactly one tile matches. On a 3D grid the yCoord > 0 filter
            // narrows each column to its bottom tile, and on a flat grid the tiles are not
            // AbstractTile3D, so the filter lets them all through.
            return grid.tiles.Single(t => t.xCoord == x && t.zCoord == z && !(t is AbstractTile3D && ((AbstractTile3D) t).yCoord > 0));
        }

        [Fact]
        public void generatorLinksTheTilesOfAFlatGrid()
        {
            AbstractGrid flat = grid(GridType.Type._2D_WATER);

            Assert.Equal(100, flat.tiles.Count);
            // 100 tiles with 100 distinct (x, z) pairs means a 10 by 10 board with no duplicated
            // coordinate.
            Assert.Equal(100, flat.tiles.Select(t => (t.xCoord, t.zCoord)).Distinct().Count());
            AbstractTile middle = tile(flat, 4, 6);
            // Left and right step along x, front and back along z: from (4, 6), left is (3, 6) and
            // front is (4, 7).
            Assert.Same(tile(flat, 3, 6), middle.neighbour_left);
            Assert.Same(tile(flat, 5, 6), middle.neighbour_right);
            Assert.Same(tile(flat, 4, 7), middle.neighbour_front);
            Assert.Same(tile(flat, 4, 5), middle.neighbour_back);
            // A corner has only two neighbours, so GetNeighbours leaves out missing sides instead
            // of returning nulls for them.
            Assert.Equal(2, tile(flat, 0, 0).GetNeighbours().Length);
            Assert.Null(tile(flat, 9, 9).neighbour_right);
        }

        [Fact]
        public void generatorStacksTheFloorsOfA3DGrid()
        {
            Grid3D solid = (Grid3D) grid(GridType.Type._3D_UNDERWATER);

            // 400 tiles over 4 floors gives 100 per floor, the same 10 by 10 layout as a flat
            // board.
            Assert.Equal(400, solid.tiles.Count);
            Assert.Equal(4, solid.floors.Length);
            // A tile on floor 1 has a floor both below and above it.
            AbstractTile3D corner = (AbstractTile3D) solid.tiles.Single(t => t.xCoord == 0 && t.zCoord == 0 && ((AbstractTile3D) t).yCoord == 1);
            Assert.Same(solid.floors[1].transform, corner.transform.parent);
            Assert.Equal(0, ((AbstractTile3D) corner.neighbour_down).yCoord);
            Assert.Equal(2, ((AbstractTile3D) corner.neighbour_up).yCoord);
            // The two horizontal neighbours of a corner plus the tiles up and down give 4.
            Assert.Equal(4, corner.GetNeighbours().Length);
            Assert.True(solid.floors[1].transform.position.y > solid.floors[0].transform.position.y);
        }

        [Fact]
        public void placerPlacesAFittingVehicleAndRefusesOneBesideItOrOverTheEdge()
        {
            AbstractGrid flat = grid(GridType.Type._2D_LAND);
            AbstractPlacer placer = new GameObject("placer").AddComponent<AutomaticPlacer>();
            placer.unsetVehicles = new HashSet<Vehicle>(flat.vehicles);
            // Vehicles are told apart by part count: 4 for the carrier, 3 for the cruiser.
            Vehicle carrier = flat.vehicles.First(v => v.parts.Length == 4);
            Vehicle cruiser = flat.vehicles.First(v => v.parts.Length == 3);

            // From (2, 3) the carrier covers x 2 to 5 on row 3.
            Assert.True(placer.SetNewTiles(tile(flat, 2, 3), carrier));
            Assert.All(Enumerable.Range(2, 4), x => Assert.Equal(TileStatePlacing.State.OCCUPIED, tile(flat, x, 3).placingState));
            // Tiles bordering a placed vehicle turn ADJACENT: (6, 3) past its end and (3, 4)
            // beside it.
            Assert.Equal(TileStatePlacing.State.ADJACENT, tile(flat, 6, 3).placingState);
            Assert.Equal(TileStatePlacing.State.ADJACENT, tile(flat, 3, 4).placingState);
            Assert.DoesNotContain(carrier, placer.unsetVehicles);

            // Row 4 borders the carrier, so it is refused. From x 8, three parts along x would
            // need x 10, past the last column.
            Assert.False(placer.SetNewTiles(tile(flat, 2, 4), cruiser));
            Assert.False(placer.SetNewTiles(tile(flat, 8, 7), cruiser));
            Assert.Contains(cruiser, placer.unsetVehicles);

            // A null tile takes the carrier off again. Every tile, including the ADJACENT ones,
            // returns to EMPTY, and the carrier goes back to unsetVehicles.
            placer.SetNewTiles(null, carrier);
            Assert.All(flat.tiles, t => Assert.Equal(TileStatePlacing.State.EMPTY, t.placingState));
            Assert.Contains(carrier, placer.unsetVehicles);
        }

        [Fact]
        public void randomPickerNeverAimsAtAVehicle()
        {
            // unplaced vehicles: the cheating path would take a part's missing tile and fail
            AbstractGrid flat = grid(GridType.Type._2D_WATER);
            flat.owner = player(2);
            RandomTilePicker picker = new GameObject("picker").AddComponent<RandomTilePicker>();
            // The picker is random, so the check is repeated. After each setOpponentGrid, 100
            // picks must hit all 100 tiles with no repeat.
            for (int round = 0; round < 10; round++)
            {
                picker.setOpponentGrid(flat);
                List<AbstractTile> picked = Enumerable.Range(0, 100).Select(i => picker.pickTile()).ToList();
                Assert.Equal(100, picked.Distinct().Count());
            }
        }
    }
}
