using UnityEngine;

/// <summary>
/// Sets one axis of a transform's position, rotation or scale.
/// </summary>
public static class TransformExtensions
{
    public static void SetLocalScaleX(this Transform t, float x)
    {
        Vector3 s = t.localScale;
        s.x = x;
        t.localScale = s;
    }

    public static void SetLocalPositionX(this Transform t, float x)
    {
        Vector3 p = t.localPosition;
        p.x = x;
        t.localPosition = p;
    }

    public static void SetLocalPositionY(this Transform t, float y)
    {
        Vector3 p = t.localPosition;
        p.y = y;
        t.localPosition = p;
    }

    public static void SetLocalPositionZ(this Transform t, float z = 0f)
    {
        Vector3 p = t.localPosition;
        p.z = z;
        t.localPosition = p;
    }

    public static void SetEulerAnglesY(this Transform t, float y)
    {
        Vector3 e = t.eulerAngles;
        e.y = y;
        t.eulerAngles = e;
    }

    public static void SetEulerAnglesZ(this Transform t, float z)
    {
        Vector3 e = t.eulerAngles;
        e.z = z;
        t.eulerAngles = e;
    }

    public static void AddEulerAnglesY(this Transform t, float y)
    {
        t.SetEulerAnglesY(t.eulerAngles.y + y);
    }

    public static void AddEulerAnglesZ(this Transform t, float z)
    {
        t.SetEulerAnglesZ(t.eulerAngles.z + z);
    }

    /// <summary>
    /// The transform's position in the canvas's local space.
    /// </summary>
    public static Vector2 TransformToCanvasLocalPosition(this Transform t, Canvas canvas)
    {
        return canvas.transform.InverseTransformPoint(t.position);
    }

    /// <summary>
    /// The sound name with the role's dynamic key appended, when its object has one.
    /// </summary>
    public static string GetMasterAudioKeySound(this Transform t, string name)
    {
        DarkTonic.MasterAudio.DynamicGroupMasterAudioKey audioKey = t.GetComponentInChildren<DarkTonic.MasterAudio.DynamicGroupMasterAudioKey>();
        if (audioKey != null && !string.IsNullOrEmpty(audioKey.key))
        {
            return name + audioKey.key;
        }
        return name;
    }

    /// <summary>
    /// Destroys every child of the transform.
    /// </summary>
    public static void Clear(this Transform t)
    {
        for (int i = t.childCount - 1; i >= 0; i--)
        {
            Object.Destroy(t.GetChild(i).gameObject);
        }
    }
}
