/*
 * Ball subtype with no own members; Block shows its hits in red.
 */
using UnityEngine;


[RequireComponent(typeof(Rigidbody2D))]
public class Ball_SS : Ball
{
}
