/*
 * Automatic tile picker whose only difference is a cheating factor of 20.
 */
using UnityEngine;
using Assets.Scripts.Grids;

namespace Assets.Scripts.Tiles.Picker
{
	public class UnfairTilePicker : AbstractAutomaticTilePicker
	{
		protected override int getCheatingFactor ()
		{
			return 20;
		}
	}
}
