/*
 * Automatic tile picker whose only difference is a cheating factor of 10.
 */
using UnityEngine;
using Assets.Scripts.Grids;

namespace Assets.Scripts.Tiles.Picker
{
	public class PeekingTilePicker : AbstractAutomaticTilePicker
	{
		protected override int getCheatingFactor ()
		{
			return 10;
		}
	}
}
