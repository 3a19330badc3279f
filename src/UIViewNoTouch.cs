/*
 * Keeps one shared, nearly invisible full-size blocker that swallows touches while UI views
 * change. OnShow builds it under the given parent, or reuses the live one and cancels any pending
 * removal. OnHide schedules its destruction after a very short delay. The static instances field
 * tracks the single blocker. Once a destroy is issued, isDistroy turns both entry points into
 * no-ops until OnDestroy clears it, so a show that arrives during the delay keeps the blocker
 * alive.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class UIViewNoTouch : MonoBehaviour
{
    /// <summary>
    /// True from the Destroy call until OnDestroy runs; in between, no blocker is created or
    /// removed.
    /// </summary>
    public static bool isDistroy = false;
    public static UIViewNoTouch instances = null;
    /// <summary>
    /// Set by OnHide while the delayed destroy is pending, and cleared by stopDelay.
    /// </summary>
    private bool isReadyDelete;
    private Coroutine delayRoutine;

    private void Awake()
    {
    }

    void Start()
    {
        RectTransform r = gameObject.GetComponent<RectTransform>();
        // Anchors span the whole parent and the offsets are zeroed, so the blocker covers it
        // completely.
        r.anchorMin = new Vector2(0, 0);
        r.anchorMax = new Vector2(1, 1);
        r.SetLeft(0);
        r.SetTop(0);
        r.SetRight(0);
        r.SetBottom(0);
        var b = GetComponent<Image>();
        var c = Color.white;
        // An alpha of 0.01 keeps the image practically invisible while it still takes part in UI
        // hit testing.
        c.a = 0.01f;
        b.color = c;
        var c1 = gameObject.GetComponent<BoxCollider2D>();
        // The collider is sized from the stretched rect, so it matches the parent's area when
        // Start runs.
        c1.size = new Vector2(r.rect.width, r.rect.height);
    }

    private void OnDestroy()
    {
        //模拟卡慢后死掉，消耗原本还存在的延迟任务
        stopDelay();
        if (instances == this)
        {
            instances = null;
        }
        isDistroy = false;
    }

    public static void OnShow(Transform _parent)
    {
        if (isDistroy)
        {
            return;
        }

        if (instances != null)
        {
            // An inactive blocker cannot block anything, so it is discarded and a fresh one is
            // built below. The old one's OnDestroy leaves the new instance untouched because
            // instances no longer points to it.
            if (instances.gameObject.activeSelf == false || instances.gameObject.activeInHierarchy == false)
            {
                isDistroy = true;
                UnityEngine.Object.Destroy(instances.gameObject);
            }
            else
            {
                if (instances.transform.parent != null)
                {
                    // Moves the blocker to the index that its parent holds among the parent's own
                    // siblings.
                    instances.transform.SetSiblingIndex(instances.transform.parent.GetSiblingIndex());
                }

                if (instances.isReadyDelete)
                {
                    instances.stopDelay();
                }
                return;
            }
        }

        var go = new GameObject("UIViewNoTouch");
        go.AddComponent<RectTransform>();
        instances = go.AddComponent<UIViewNoTouch>();
        go.AddComponent<Image>();
        go.AddComponent<BoxCollider2D>();
        go.transform.SetParent(_parent, false);
    }

    public static void OnHide()
    {
        if (instances == null || isDistroy)
        {
            return;
        }

        if (instances.isReadyDelete)
        {
            return;
        }

        instances.isReadyDelete = true;
        try
        {
            instances.startDelay();
        }
        catch (Exception)
        {
            print("NoTouch报错");
        }
    }

    private void startDelay()
    {
        if (instances == null)
        {
            return;
        }

        if (gameObject == null)
        {
            return;
        }

        // Coroutines cannot run on an inactive object, so the blocker is destroyed at once
        // instead.
        if (gameObject.activeInHierarchy == false)
        {
            isDistroy = true;
            Destroy(gameObject);
            return;
        }
        try
        {
            delayRoutine = StartCoroutine(delayDestroy());
        }
        catch (Exception)
        {
            print("<colro=#FF0000FF>NoTouch报错delayDestroy</color>");
        };
    }

    private void stopDelay()
    {
        if (instances == null)
        {
            return;
        }

        if (gameObject == null)
        {
            return;
        }
        if (delayRoutine != null)
        {
            StopCoroutine(delayRoutine);
            delayRoutine = null;
        }
        instances.isReadyDelete = false;
    }

    IEnumerator delayDestroy()
    {
        // A show arriving before this wait ends stops the coroutine through stopDelay, so the
        // blocker survives.
        yield return new WaitForSeconds(0.005f);

        if (instances != null && instances.gameObject != null)
        {
            isDistroy = true;
            UnityEngine.Object.Destroy(instances.gameObject);
        }
    }
}
