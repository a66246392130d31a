/*
 * Declares an empty MonoBehaviour component that has no members.
 */
using UnityEngine;

public class WeakPoint : MonoBehaviour {

}
