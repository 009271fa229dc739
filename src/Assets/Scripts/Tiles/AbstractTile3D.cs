/*
 * Shows a board tile's state on the six sprite faces of a 3D tile, and links it to neighbours
 * above and below as well as to the four inherited sides. During placing, setPlacingState paints
 * every face with the sprite for empty, adjacent or occupied. finalizeGameState then turns the
 * placing state into a game state and repaints all faces as empty. After that, setGameState paints
 * the faces or, on a hit or miss, clears them and hides the tile. GetNeighbours supplies the
 * candidate tiles the automatic picker hunts through.
 */
using Assets.Scripts.Tiles;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Tiles
{
    public abstract class AbstractTile3D : AbstractTile
    {

        /// <summary>
        /// Neighbours along the third axis, beyond the four inherited sides; GetNeighbours leaves
        /// out whichever of them is null.
        /// </summary>
        public AbstractTile neighbour_up;
        public AbstractTile neighbour_down;
        public int yCoord;

        /// <summary>
        /// All six faces always receive the same sprite, and none of them may be null or painting
        /// throws.
        /// </summary>
        public SpriteRenderer spriteObjectBottom;
        public SpriteRenderer spriteObjectTop;
        public SpriteRenderer spriteObjectBack;
        public SpriteRenderer spriteObjectFront;
        public SpriteRenderer spriteObjectLeft;
        public SpriteRenderer spriteObjectRight;

        public Sprite sprite_adjacent;
        public Sprite sprite_occupied;
        public Sprite sprite_empty;

        public override void setPlacingState(TileStatePlacing.State state)
        {
            placingState = state;
            // A state not listed here still gets stored in placingState but leaves the faces
            // unchanged.
            switch (state)
            {
                case TileStatePlacing.State.ADJACENT:
                    spriteObjectBottom.sprite = sprite_adjacent;
                    spriteObjectTop.sprite = sprite_adjacent;
                    spriteObjectBack.sprite = sprite_adjacent;
                    spriteObjectFront.sprite = sprite_adjacent;
                    spriteObjectLeft.sprite = sprite_adjacent;
                    spriteObjectRight.sprite = sprite_adjacent;
                    break;
                case TileStatePlacing.State.EMPTY:
                    spriteObjectBottom.sprite = sprite_empty;
                    spriteObjectTop.sprite = sprite_empty;
                    spriteObjectBack.sprite = sprite_empty;
                    spriteObjectFront.sprite = sprite_empty;
                    spriteObjectLeft.sprite = sprite_empty;
                    spriteObjectRight.sprite = sprite_empty;
                    break;
                case TileStatePlacing.State.OCCUPIED:
                    spriteObjectBottom.sprite = sprite_occupied;
                    spriteObjectTop.sprite = sprite_occupied;
                    spriteObjectBack.sprite = sprite_occupied;
                    spriteObjectFront.sprite = sprite_occupied;
                    spriteObjectLeft.sprite = sprite_occupied;
                    spriteObjectRight.sprite = sprite_occupied;
                    break;
            }
        }

        public override void finalizeGameState()
        {
            // Only OCCUPIED carries over; every other placing state, such as ADJACENT, becomes
            // EMPTY in the game state.
            if (placingState == TileStatePlacing.State.OCCUPIED)
            {
                gameState = TileStateGame.State.OCCUPIED;
            }
            else
            {
                gameState = TileStateGame.State.EMPTY;
            }
            // Painted empty whatever the result, so an occupied tile shows the same faces as an
            // empty one.
            paintSprites(sprite_empty);
        }

        public override void setGameState(TileStateGame.State state)
        {
            gameState = state;

            switch (state)
            {
                // A hit hides the tile object, turns on the MeshRenderer of the part it holds and
                // passes that part to partDestroyed, so part must not be null here.
                case TileStateGame.State.HIT:
                    paintSprites(null);
                    gameObject.SetActive(false);
                    part.GetComponent<MeshRenderer>().enabled = true;
                    partDestroyed(part);
                    break;
                // A miss clears and hides the tile without touching any part.
                case TileStateGame.State.MISSED:
                    paintSprites(null);
                    gameObject.SetActive(false);
                    break;
                case TileStateGame.State.EMPTY:
                    paintSprites(sprite_empty);
                    break;
                case TileStateGame.State.OCCUPIED:
                    paintSprites(sprite_occupied);
                    break;
            }
        }

        /// <summary>
        /// Collects up to six existing neighbours in the order back, front, left, right, up, down;
        /// a tile missing some of them simply returns fewer.
        /// </summary>
        public override AbstractTile[] GetNeighbours()
        {
            List<AbstractTile> neighbours = new List<AbstractTile>();
            if (this.neighbour_back != null)
            {
                neighbours.Add(this.neighbour_back);
            }
            if (this.neighbour_front != null)
            {
                neighbours.Add(this.neighbour_front);
            }
            if (this.neighbour_left != null)
            {
                neighbours.Add(this.neighbour_left);
            }
            if (this.neighbour_right != null)
            {
                neighbours.Add(this.neighbour_right);
            }
            if (this.neighbour_up != null)
            {
                neighbours.Add(this.neighbour_up);
            }
            if (this.neighbour_down != null)
            {
                neighbours.Add(this.neighbour_down);
            }
            return neighbours.ToArray();
        }

        /// <summary>
        /// Sets one sprite on all six faces; passing null blanks them.
        /// </summary>
        private void paintSprites(Sprite sprite)
        {
            spriteObjectBottom.sprite = sprite;
            spriteObjectTop.sprite = sprite;
            spriteObjectBack.sprite = sprite;
            spriteObjectFront.sprite = sprite;
            spriteObjectLeft.sprite = sprite;
            spriteObjectRight.sprite = sprite;
        }
    }
}
