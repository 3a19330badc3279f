using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// A spark effect that flies between two points in its parent's local space and reports its
/// arrival.
/// </summary>
public class MoveSpar : MonoBehaviour
{
    private Tweener tween;

    public void moveTo(Vector2 from, Vector2 to, float time, float delay, Action cb)
    {
        transform.localPosition = new Vector3(from.x, from.y, transform.localPosition.z);
        tween = transform.DOLocalMove(new Vector3(to.x, to.y, transform.localPosition.z), time).SetDelay(delay).OnComplete(() =>
        {
            tween = null;
            if (cb != null)
            {
                cb();
            }
        });
    }

    private void OnDestroy()
    {
        if (tween != null)
        {
            DOTween.Kill(transform);
            tween = null;
        }
    }
}
