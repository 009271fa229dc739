/*
 * Six-way direction enum. nextDirection cycles BACK, LEFT, FRONT, RIGHT and maps UP and DOWN to
 * BACK.
 */
using UnityEngine;

public class ObjectDirection : MonoBehaviour {
	public enum Direction{
		UP,
		DOWN,
		LEFT,
		RIGHT,		
		FRONT,
		BACK
	}


	public static Direction nextDirection(Direction from)
	{
		switch (from){
		case Direction.BACK:
			return Direction.LEFT;
		case Direction.LEFT:
			return Direction.FRONT;
		case Direction.FRONT:
			return Direction.RIGHT;
		default:
			return Direction.BACK;
		}
	}
}
