/*
 * Automatic tile picker whose only difference is a cheating factor of 0.
 */
using UnityEngine;
using Assets.Scripts.Grids;

namespace Assets.Scripts.Tiles.Picker
{
	public class RandomTilePicker : AbstractAutomaticTilePicker
	{
		protected override int getCheatingFactor ()
		{
			return 0;
		}
	}
}
