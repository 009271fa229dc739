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
					clearTile ();
					tile = hit.collider.gameObject.GetComponent<AbstractTile> ();
					if (tile is Tile2D_Water)
					{
						((Tile2D_Water) tile).spriteObject.color = Color.green;
						((Tile2D_Water) tile).spriteObject.sprite = ((Tile2D_Water) tile).sprite_occupied;
					}
					else if (tile is Tile3D_Underwater)
					{
						((Tile3D_Underwater) tile).spriteObjectBack.color = Color.green;
						((Tile3D_Underwater) tile).spriteObjectFront.color = Color.green;
						((Tile3D_Underwater) tile).spriteObjectTop.color = Color.green;
						((Tile3D_Underwater) tile).spriteObjectBottom.color = Color.green;
						((Tile3D_Underwater) tile).spriteObjectLeft.color = Color.green;
						((Tile3D_Underwater) tile).spriteObjectRight.color = Color.green;
						((Tile3D_Underwater) tile).spriteObjectBack.sprite = ((Tile3D_Underwater) tile).sprite_occupied;
						((Tile3D_Underwater) tile).spriteObjectFront.sprite = ((Tile3D_Underwater) tile).sprite_occupied;
						((Tile3D_Underwater) tile).spriteObjectTop.sprite = ((Tile3D_Underwater) tile).sprite_occupied;
						((Tile3D_Underwater) tile).spriteObjectBottom.sprite = ((Tile3D_Underwater) tile).sprite_occupied;
						((Tile3D_Underwater) tile).spriteObjectLeft.sprite = ((Tile3D_Underwater) tile).sprite_occupied;
						((Tile3D_Underwater) tile).spriteObjectRight.sprite = ((Tile3D_Underwater) tile).sprite_occupied;
					}


					if (Input.GetKey (KeyCode.Mouse0))
						yield break;
				}
				else
				{
					clearTile ();
				}
				
				yield return null;
			}
		}

		private void clearTile ()
		{
			if (tile != null && tile is Tile2D_Water)
			{
				((Tile2D_Water) tile).spriteObject.color = new Color (1.0f, 1.0f, 1.0f, 0.5f);
				((Tile2D_Water) tile).spriteObject.sprite = ((Tile2D_Water) tile).sprite_empty;
			}
			else if (tile != null && tile is Tile3D_Underwater)
			{
				((Tile3D_Underwater) tile).spriteObjectBack.color = new Color (1.0f, 1.0f, 1.0f, 0.5f);
				((Tile3D_Underwater) tile).spriteObjectFront.color = new Color (1.0f, 1.0f, 1.0f, 0.5f);
				((Tile3D_Underwater) tile).spriteObjectTop.color = new Color (1.0f, 1.0f, 1.0f, 0.5f);
				((Tile3D_Underwater) tile).spriteObjectBottom.color = new Color (1.0f, 1.0f, 1.0f, 0.5f);
				((Tile3D_Underwater) tile).spriteObjectLeft.color = new Color (1.0f, 1.0f, 1.0f, 0.5f);
				((Tile3D_Underwater) tile).spriteObjectRight.color = new Color (1.0f, 1.0f, 1.0f, 0.5f);
				((Tile3D_Underwater) tile).spriteObjectBack.sprite = ((Tile3D_Underwater) tile).sprite_empty;
				((Tile3D_Underwater) tile).spriteObjectFront.sprite = ((Tile3D_Underwater) tile).sprite_empty;
				((Tile3D_Underwater) tile).spriteObjectTop.sprite = ((Tile3D_Underwater) tile).sprite_empty;
				((Tile3D_Underwater) tile).spriteObjectBottom.sprite = ((Tile3D_Underwater) tile).sprite_empty;
				((Tile3D_Underwater) tile).spriteObjectLeft.sprite = ((Tile3D_Underwater) tile).sprite_empty;
				((Tile3D_Underwater) tile).spriteObjectRight.sprite = ((Tile3D_Underwater) tile).sprite_empty;
			}
		}
	}
}
