/*
 * Names eleven creature states; None, the zero default, comes before Idle.
 */
using UnityEngine;

public enum CreatureState
{
	None,
	
	Idle,
	
	Walk,
	
	Aiming,
	
	Attack,
	
	Sad,
			
	Glad,
	
	Dead,
		
	Roar,
		
	Chasing,
	
	Hurt,
}
