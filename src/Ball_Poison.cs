/*
 * Holds poison settings that Block reads to start damage over time.
 */
using DG.Tweening;
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class Ball_Poison : Ball
{
    public float poisonTotalTime = 10f;
    public float poisonIntervalTime = 0.3f;
    public int poisonDamage = 3;
}
