/*
 * Chooses the next opponent tile to shoot and keeps its own list of tiles still worth shooting.
 * While searching it takes a random tile, or, with a chance set by getCheatingFactor, a part tile
 * of a random unshot vehicle. A hit on a vehicle with more than one part switches to hunting,
 * which shoots around the hits until their count equals the vehicle's part count. The neighbours
 * of each sunk vehicle are struck from the list, so they are never picked. setOpponentGrid must
 * run before pickTile to build that list.
 */
using Assets.Scripts.Grids;
using Assets.Scripts.Vehicles;
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Tiles.Picker
{
    public abstract class AbstractAutomaticTilePicker : AbstractTilePicker
    {

        private Phase gamePhase;
        protected List<AbstractTile> tilesNotShot;
        /// <summary>
        /// Hits on the vehicle being hunted, in shot order; the first entry supplies the vehicle's
        /// part count.
        /// </summary>
        protected List<AbstractTile> partsBeingShotAt = new List<AbstractTile>();
        private System.Random rand=new System.Random();

        public override void setOpponentGrid(AbstractGrid grid)
        {
            base.setOpponentGrid(grid);
            // Runs after the base call because prepareTiles reads the opponentGrid field that the
            // base call sets.
            prepareTiles(opponentGrid);
        }

        public override AbstractTile pickTile()
        {
            switch (gamePhase)
            {
                case Phase.SEARCHING:
                    return searchingStateProcess();
                case Phase.FOUND:
                    return foundStateProcess();
                default:
                    return popRandomTile(tilesNotShot);
            }
        }

        private AbstractTile searchingStateProcess()
        {
            AbstractTile tile;
            //cheating

            if (rand.Next(0, 100) < getCheatingFactor())
            {
                try
                {
                    tile = getRandomVehiclePartTile();
                }
                catch (ArgumentOutOfRangeException)
                {//if the cheating process cant find proper tile (shouldn't happen) choose randomly
                    tile = popRandomTile(tilesNotShot);
                }
            }
            else//regular process
            {
                tile = popRandomTile(tilesNotShot);
            }


            if (tile.gameState == TileStateGame.State.OCCUPIED)
            {
                if (tile.part.vehicle.parts.GetLength(0) != 1)
                {
                    gamePhase = Phase.FOUND;
                    partsBeingShotAt.Add(tile);
                }
                else//destroyed one-tile vehicle
                {
                    // A one-part vehicle is sunk by this single shot, so the picker stays in
                    // searching and only strikes the vehicle's neighbours from the list.
                    List<AbstractTile> destroyedVehicleTiles = new List<AbstractTile>();
                    destroyedVehicleTiles.Add(tile);
                    removeNeighborTilesFromTilesNotShot(destroyedVehicleTiles);
                }
            }
            return tile;
        }

        private AbstractTile foundStateProcess()
        {
            AbstractTile tile = getRandomPossibleVehicleTile();
            // Needed when the candidates came from a filtered copy, because popping from that copy
            // leaves tilesNotShot untouched.
            tilesNotShot.Remove(tile);
            if (tile.gameState == TileStateGame.State.OCCUPIED)
            {
                partsBeingShotAt.Add(tile);

                // The vehicle is sunk when the hits equal its parts, for example a three-part
                // vehicle after the searching hit plus two hunting hits; a missed neighbour keeps
                // the hunt going.
                if (partsBeingShotAt[0].part.vehicle.parts.GetLength(0) == partsBeingShotAt.Count)
                {
                    removeNeighborTilesFromTilesNotShot(partsBeingShotAt);
                    partsBeingShotAt.Clear();
                    gamePhase = Phase.SEARCHING;
                }
            }
            return tile;
        }

        private AbstractTile getRandomVehiclePartTile()
        {
           Vehicle shipToShootAt = opponentGrid.GetRandomUnshotVehicle();
           int randomTileFromVehicleIndex = rand.Next(0, shipToShootAt.parts.GetLength(0));
           // The target is the part's lastProperTile, and it is removed from tilesNotShot so it
           // cannot be picked again.
           AbstractTile returnTile = shipToShootAt.parts[randomTileFromVehicleIndex].lastProperTile;
           tilesNotShot.Remove(returnTile);

            return returnTile;
        }

        private AbstractTile getRandomPossibleVehicleTile()
        {
            return popRandomTile(getPossibleVehicleTiles());
        }

        private List<AbstractTile> getPossibleVehicleTiles()
        {
            List<AbstractTile> possibleTiles = new List<AbstractTile>();
            // With one hit the direction is unknown, so every neighbour is a candidate; with two
            // or more hits only the left and right, or the front and back, neighbours of each hit
            // are candidates.
            if (partsBeingShotAt.Count == 1)
            {
                possibleTiles.AddRange(partsBeingShotAt[0].GetNeighbours());
                return filterTilesOffImpossible(possibleTiles);
            }
            else if (partsBeingShotAt.Count > 1)
            {
                switch (getDirectionOfVehicleShotAt())
                {
                    case Orientation.HORIZONTAL:
                        foreach (var tile in partsBeingShotAt)
                        {
                            possibleTiles.Add(tile.neighbour_left);
                            possibleTiles.Add(tile.neighbour_right);
                        }
                        return filterTilesOffImpossible(possibleTiles);
                    case Orientation.VERTICAL:
                        foreach (var tile in partsBeingShotAt)
                        {
                            possibleTiles.Add(tile.neighbour_front);
                            possibleTiles.Add(tile.neighbour_back);
                        }
                        return filterTilesOffImpossible(possibleTiles);
                }
            }
            // Reached with no hits; the live list is returned, so popping from it removes the tile
            // from tilesNotShot directly.
            return tilesNotShot;
        }

        private Orientation getDirectionOfVehicleShotAt()
        {
            // Equal xCoord in the first two hits means the vehicle runs along the front/back axis,
            // reported as VERTICAL; otherwise it is HORIZONTAL.
            if (partsBeingShotAt[0].xCoord - partsBeingShotAt[1].xCoord == 0)
            {
                return Orientation.VERTICAL;
            }
            else
            {
                return Orientation.HORIZONTAL;
            }
        }

        private List<AbstractTile> filterTilesOffImpossible(List<AbstractTile> tiles)
        {
           List<AbstractTile> filteredTiles = new List<AbstractTile>();
            // Keeps only tiles still in tilesNotShot, which drops earlier shots and the neighbours
            // of sunk vehicles; a tile listed by two hits stays in twice.
            foreach (var tile in tiles)
            {
                if (tilesNotShot.Contains(tile))
                {
                    filteredTiles.Add(tile);
                }
            }
            return filteredTiles;
        }

        private void removeNeighborTilesFromTilesNotShot(List<AbstractTile> tiles)
        {
            foreach (var tile in tiles)
            {
                foreach (var neighbour in tile.GetNeighbours())
                {
                    tilesNotShot.Remove(neighbour);
                }
            }
        }

        private void prepareTiles(AbstractGrid grid)
        {
            // A fresh copy, so removals from tilesNotShot never change the grid's own tile list.
            tilesNotShot = new List<AbstractTile>();
            for (int i = 0; i < grid.tiles.Count; i++)
            {
                tilesNotShot.Add(grid.tiles[i]);
            }
        }

        private AbstractTile popRandomTile(List<AbstractTile> tiles)
        {
           // Next(0, Count) yields an index from 0 to Count - 1, and the tile is removed so it
           // cannot repeat; an empty list makes the indexer throw.
           int randomIndex = rand.Next(0, tiles.Count);
           AbstractTile returnTile = tiles[randomIndex];
            tiles.RemoveAt(randomIndex);
            return returnTile;
        }

        protected abstract int getCheatingFactor();
    }

}
