/*
 * Shows a board tile's state on the one sprite of a flat tile, as AbstractTile3D does on its six
 * faces: the placing states each have their sprite, finalizeGameState paints every tile as empty,
 * and a hit or miss clears and hides the tile; a hit also shows the part that stood on it.
 */
using UnityEngine;

namespace Assets.Scripts.Tiles
{
    public abstract class AbstractTile2D : AbstractTile
    {
        public SpriteRenderer spriteObject;

        public Sprite sprite_adjacent;
        public Sprite sprite_occupied;
        public Sprite sprite_empty;

        public override void setPlacingState(TileStatePlacing.State state)
        {
            placingState = state;
            switch (state)
            {
                case TileStatePlacing.State.ADJACENT:
                    spriteObject.sprite = sprite_adjacent;
                    break;
                case TileStatePlacing.State.EMPTY:
                    spriteObject.sprite = sprite_empty;
                    break;
                case TileStatePlacing.State.OCCUPIED:
                    spriteObject.sprite = sprite_occupied;
                    break;
            }
        }

        public override void finalizeGameState()
        {
            gameState = placingState == TileStatePlacing.State.OCCUPIED ? TileStateGame.State.OCCUPIED : TileStateGame.State.EMPTY;
            spriteObject.sprite = sprite_empty;
        }

        public override void setGameState(TileStateGame.State state)
        {
            gameState = state;
            switch (state)
            {
                case TileStateGame.State.HIT:
                    spriteObject.sprite = null;
                    gameObject.SetActive(false);
                    part.GetComponent<MeshRenderer>().enabled = true;
                    partDestroyed(part);
                    break;
                case TileStateGame.State.MISSED:
                    spriteObject.sprite = null;
                    gameObject.SetActive(false);
                    break;
                case TileStateGame.State.EMPTY:
                    spriteObject.sprite = sprite_empty;
                    break;
                case TileStateGame.State.OCCUPIED:
                    spriteObject.sprite = sprite_occupied;
                    break;
            }
        }
    }
}
