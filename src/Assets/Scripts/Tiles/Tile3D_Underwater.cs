/*
 * Adds nothing to AbstractTile3D; ManualTilePicker tests this type for six-face highlighting.
 */
using UnityEngine;
using Assets.Scripts.Vehicles;

namespace Assets.Scripts.Tiles
{
	public class Tile3D_Underwater : AbstractTile3D
	{	
	}
}
