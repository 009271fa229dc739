using UnityEngine;

/// <summary>
/// Component holding the placement tile states ADJACENT, OCCUPIED and EMPTY.
/// </summary>
public class TileStatePlacing : MonoBehaviour {
	public enum State{
		ADJACENT,
		OCCUPIED,
		EMPTY
	}
}
