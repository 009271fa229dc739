/*
 * Lets the player pick a tile with the mouse. A coroutine casts a ray from the cursor every frame
 * and paints the tile under it green with its occupied sprite. It restores the previously painted
 * tile to half-transparent white with its empty sprite. The coroutine ends once the left button is
 * held over a tile, and the chosen tile stays in the public tile field, still highlighted.
 * pickTile always throws, so callers must start pickTileCoroutine and read tile after it finishes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Grids;

namespace Assets.Scripts.Tiles.Picker
{
	public class ManualTilePicker : AbstractTilePicker
	{
		private RaycastHit hit;
		public AbstractTile tile;
		/// <summary>
		/// Bitmask 512 is 1 &lt;&lt; 9, so the raycast only hits colliders on layer 9.
		/// </summary>
		private int layerMask = 512;
		


		public override AbstractTile pickTile ()
		{
			throw new NotImplementedException ("Use pickTileCoroutine() instead!");
		}

		public IEnumerator pickTileCoroutine ()
		{
			while (true)
			{
			
				if (Physics.Raycast (Camera.main.ScreenPointToRay (Input.mousePosition), out hit, 1000.0f, layerMask))
				{
					// The old highlight is cleared first, so when the cursor stays on one tile
					// that tile is cleared and repainted in the same frame.
					clearTile ();
					// GetComponent yields null when the hit object has no AbstractTile; neither
					// branch then paints, and tile holds null.
					tile = hit.collider.gameObject.GetComponent<AbstractTile> ();
					// The 2D water tile has one sprite to paint, while the underwater tile below
					// has six faces that all change together.
					if (tile is Tile2D_Water waterTile)
					{
						waterTile.spriteObject.color = Color.green;
						waterTile.spriteObject.sprite = waterTile.sprite_occupied;
					}
					else if (tile is Tile3D_Underwater underwaterTile)
					{
						underwaterTile.spriteObjectBack.color = Color.green;
						underwaterTile.spriteObjectFront.color = Color.green;
						underwaterTile.spriteObjectTop.color = Color.green;
						underwaterTile.spriteObjectBottom.color = Color.green;
						underwaterTile.spriteObjectLeft.color = Color.green;
						underwaterTile.spriteObjectRight.color = Color.green;
						underwaterTile.spriteObjectBack.sprite = underwaterTile.sprite_occupied;
						underwaterTile.spriteObjectFront.sprite = underwaterTile.sprite_occupied;
						underwaterTile.spriteObjectTop.sprite = underwaterTile.sprite_occupied;
						underwaterTile.spriteObjectBottom.sprite = underwaterTile.sprite_occupied;
						underwaterTile.spriteObjectLeft.sprite = underwaterTile.sprite_occupied;
						underwaterTile.spriteObjectRight.sprite = underwaterTile.sprite_occupied;
					}


					// GetKey is true on every frame the button is held, so a held button ends
					// picking as soon as the cursor is over a tile, leaving that tile highlighted.
					if (Input.GetKey (KeyCode.Mouse0))
						yield break;
				}
				else
				{
					// Off any tile the last highlight is removed, but tile still refers to it
					// until another tile is hit.
					clearTile ();
				}
				
				// Waits one frame before casting again.
				yield return null;
			}
		}

		private void clearTile ()
		{
			if (tile != null && tile is Tile2D_Water waterTile)
			{
				// Half-transparent white with the empty sprite is the look every tile gets back
				// when it is no longer under the cursor.
				waterTile.spriteObject.color = new Color (1.0f, 1.0f, 1.0f, 0.5f);
				waterTile.spriteObject.sprite = waterTile.sprite_empty;
			}
			else if (tile != null && tile is Tile3D_Underwater underwaterTile)
			{
				underwaterTile.spriteObjectBack.color = new Color (1.0f, 1.0f, 1.0f, 0.5f);
				underwaterTile.spriteObjectFront.color = new Color (1.0f, 1.0f, 1.0f, 0.5f);
				underwaterTile.spriteObjectTop.color = new Color (1.0f, 1.0f, 1.0f, 0.5f);
				underwaterTile.spriteObjectBottom.color = new Color (1.0f, 1.0f, 1.0f, 0.5f);
				underwaterTile.spriteObjectLeft.color = new Color (1.0f, 1.0f, 1.0f, 0.5f);
				underwaterTile.spriteObjectRight.color = new Color (1.0f, 1.0f, 1.0f, 0.5f);
				underwaterTile.spriteObjectBack.sprite = underwaterTile.sprite_empty;
				underwaterTile.spriteObjectFront.sprite = underwaterTile.sprite_empty;
				underwaterTile.spriteObjectTop.sprite = underwaterTile.sprite_empty;
				underwaterTile.spriteObjectBottom.sprite = underwaterTile.sprite_empty;
				underwaterTile.spriteObjectLeft.sprite = underwaterTile.sprite_empty;
				underwaterTile.spriteObjectRight.sprite = underwaterTile.sprite_empty;
			}
		}
	}
}
