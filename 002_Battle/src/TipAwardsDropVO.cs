using UnityEngine;

/// <summary>
/// Awards that drop from transSpawn down to transGround.
/// </summary>
public class TipAwardsDropVO
{
    public string awards = string.Empty;
    public Transform transSpawn;
    public Transform transGround;
}
