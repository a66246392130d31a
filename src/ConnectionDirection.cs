/*
 * Gives a connection side, Left or Right, with None as the zero default.
 */
using UnityEngine;

public enum ConnectionDirection
{
    None,
		
	Left,
	
	Right,
}
