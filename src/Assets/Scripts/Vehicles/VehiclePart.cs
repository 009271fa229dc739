/*
 * One vehicle segment with tile references; SnapToTile copies a tile's world position, not its
 * rotation.
 */
using Assets.Scripts.Tiles;
using UnityEngine;

namespace Assets.Scripts.Vehicles
{
	public class VehiclePart:MonoBehaviour
	{	
		public AbstractTile currentTile = null;
		public AbstractTile lastProperTile = null;
		public Vehicle vehicle;
		
		public Mesh oldMesh;
		
		public void SnapToTile(AbstractTile tile)
		{
			transform.position = tile.transform.position;
		}
	}
}
