/*
 * Exception for tile errors, with an optional message passed to Exception.
 */
using UnityEngine;
using System;

public class IncorrectTileException : Exception
{
	public IncorrectTileException ()
	{
	}

	public IncorrectTileException (string msg)
		: base (msg)
	{
	}
}
