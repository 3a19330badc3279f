using UnityEngine;

/// <summary>
/// Awards that drop from transSpawn down to transGround.
/// </summary>
public class TipAwardsDropVO
{
    public string awards = string.Empty;
    public Transform transSpawn;
    public Transform transGround;
    // 0: drop towards the tip's own target, 1: towards the main one
    public int dropPosType = 0;
    // launch speed: x between a tenth of velocitySpawn and velocitySpawn, either side; y between the two heights
    public float velocitySpawn = 3f;
    public float heighSpawnMin = 4f;
    public float heighSpawnMax = 6f;
    public float gravityScale = 1f;
    // seconds of falling before the award flies to its target, and the flight speed
    public float flyingDelay = 1f;
    public float flyingSpeed = 10f;
}
