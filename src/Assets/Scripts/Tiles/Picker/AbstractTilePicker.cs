/*
 * Base for tile pickers: it holds the opponent grid and a random generator seeded from the grid
 * owner's name, and subclasses supply pickTile.
 */
using Assets.Scripts.Grids;
using System;
using UnityEngine;

namespace Assets.Scripts.Tiles.Picker
{
    public abstract class AbstractTilePicker : MonoBehaviour
    {

        protected AbstractGrid opponentGrid;
        protected System.Random seededRandom;

        public virtual void setOpponentGrid(AbstractGrid grid)
        {
            this.opponentGrid = grid;
            seededRandom = new System.Random(opponentGrid.owner.name.GetHashCode());
        }

        public abstract AbstractTile pickTile();
    }
}
