/*
 * Component holding the in-game tile states HIT, MISSED, OCCUPIED and EMPTY.
 */
using UnityEngine;

public class TileStateGame : MonoBehaviour {
	public enum State{
		HIT,
		MISSED,
		OCCUPIED,
		EMPTY
	}
}
