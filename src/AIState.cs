/*
 * Defines six AI states; Idle is first, so it is the default value.
 */
using UnityEngine;

public enum AIState
{
	Idle,
	Move,
	Dying,
	Dead,
	Attack,
	Chasing,
}
