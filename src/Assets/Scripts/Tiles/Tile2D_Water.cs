/*
 * Adds nothing to AbstractTile2D; ManualTilePicker tests this type for single-sprite highlighting.
 */
using UnityEngine;
using Assets.Scripts.Vehicles;

namespace Assets.Scripts.Tiles
{
	public class Tile2D_Water : AbstractTile2D
	{
	}
}
