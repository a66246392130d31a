/*
 * An empty PropertyAttribute subclass that carries no data and marks fields.
 */
using UnityEngine;

public class EnumFlagsAttribute : PropertyAttribute {}
