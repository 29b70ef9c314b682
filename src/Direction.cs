/*
 * Names the four movement directions; None is first, so it is the default value.
 */
using UnityEngine;

public enum Direction {None, Up, Down, Left, Right}
