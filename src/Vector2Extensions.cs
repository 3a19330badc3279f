/*
 * Compares a Vector3's components to three floats with exact equality.
 */
using UnityEngine;

public static class Vector2Extensions
{
    public static bool Equals(Vector3 v, float x, float y, float z)
    {
        return v.x == x && v.y == y && v.z == z;
    }
}
