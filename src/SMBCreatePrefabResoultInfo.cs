/*
 * Pairs a created GameObject with its casting and end times.
 */
using Battle.Enum;

public class SMBCreatePrefabResoultInfo
{
    public UnityEngine.GameObject gameobject;


    public float castingTime = -0.01f;
    public float endTime = -0.01f;
}
