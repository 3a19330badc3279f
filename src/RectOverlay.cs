/*
 * Pins this object over a world-space target each frame. The target position plus an offset is
 * projected to viewport coordinates through the world camera, then placed at a fixed depth in
 * front of the UI camera and shifted by a second offset. Before positioning, it can rotate to face
 * a transform or a fixed direction. Missing cameras are filled lazily from Camera.main and
 * UIController.instance.cameraUI, and positioning is skipped for any frame in which either is
 * still missing.
 */
using UnityEngine;
using System;

public class RectOverlay : MonoBehaviour
{
    public Transform target;
    public Camera cameraFrom;
    public Camera cameraTo;
    public float toViewPortZ = 50;

    public Vector3 posTargetOff = Vector3.zero;
    public Vector3 posRectOff = Vector3.zero;
    /** 是否朝向正方 */
    public bool face = false;
    /** 默认方向 */
    public Vector3 faceDirection = Vector3.forward;
    /** 朝向反面 */
    public bool faceReverse = false;

    public Transform faceTransform;

    private Transform thisT;

    void Awake()
    {
        thisT = transform;
    }

    /// <summary>
    /// Runs after Update, so the target has already moved this frame before the overlay follows it.
    /// Any exception in the body is swallowed, so a failure only skips that frame.
    /// </summary>
    protected virtual void LateUpdate()
    {
        try
        {
            if (face)
            {
                if (faceTransform != null)
                {
                    // With faceReverse, forward points from faceTransform toward this object;
                    // otherwise it points from this object toward faceTransform.
                    thisT.rotation = faceReverse ? Quaternion.LookRotation(transform.position - faceTransform.position) : Quaternion.LookRotation(faceTransform.position -
                        transform.position);
                }
                else
                {
                    thisT.rotation = Quaternion.LookRotation(faceDirection);
                }
            }

            if (cameraFrom == null)
            {
                cameraFrom = Camera.main;
                if (cameraFrom == null) return;
            }
            if (cameraTo == null)
            {
                if (UIController.instance != null)
                {
                    cameraTo = UIController.instance.cameraUI;
                }
                if (cameraTo == null) return;
            }

            if (target != null)
            {
                thisT.position = GetRectPosition(posTargetOff, posRectOff);
            }
        }
        catch (Exception)
        {
        }
    }

    protected Vector3 GetRectPosition(Vector3 targetOff, Vector3 rectOff)
    {
        Vector3 vp = cameraFrom.WorldToViewportPoint(target.position + targetOff);
        // The depth returned by WorldToViewportPoint is replaced, so the result always lies on a
        // plane toViewPortZ in front of cameraTo. For example, viewport (0.5, 0.5) maps to the
        // centre of cameraTo's view at depth 50 by default.
        vp.z = toViewPortZ;
        Vector3 worldp = cameraTo.ViewportToWorldPoint(vp) + rectOff;
        return worldp;
    }
}
