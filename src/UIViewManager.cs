using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Knows every view by name. Views register themselves when they are created; views placed in a
/// scene are found through AddViews and SearchViews.
/// </summary>
public class UIViewManager : MonoBehaviour
{
    public static UIViewManager instance = null;

    private static List<UIView> views = new List<UIView>();

    void Awake()
    {
        instance = this;
        SearchViews();
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public static void Register(UIView view)
    {
        if (!views.Contains(view))
        {
            views.Add(view);
        }
    }

    public static void Unregister(UIView view)
    {
        views.Remove(view);
    }

    /// <summary>
    /// The view with this name, shown or hidden, or null.
    /// </summary>
    public static UIView FindPanel(string viewName)
    {
        for (int i = views.Count - 1; i >= 0; i--)
        {
            if (views[i] == null)
            {
                views.RemoveAt(i);
                continue;
            }
            if (views[i].name == viewName)
            {
                return views[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Registers the views under the container, inactive ones included.
    /// </summary>
    public void AddViews(GameObject container)
    {
        if (container == null)
        {
            return;
        }
        UIView[] found = container.GetComponentsInChildren<UIView>(true);
        for (int i = 0; i < found.Length; i++)
        {
            Register(found[i]);
            found[i].viewState = found[i].gameObject.activeSelf ? ViewState.Show : ViewState.Hide;
        }
    }

    /// <summary>
    /// Registers every active view in the loaded scenes.
    /// </summary>
    public void SearchViews()
    {
        Object[] found = FindObjectsOfType(typeof(UIView));
        for (int i = 0; i < found.Length; i++)
        {
            Register((UIView)found[i]);
        }
    }

    /// <summary>
    /// Moves the view to stateB when it is in stateA, otherwise to stateA.
    /// </summary>
    public void TogglePanelStateInst(UIView panel, ViewState stateA, ViewState stateB, bool isAdd, bool queued, bool useInstant)
    {
        if (panel == null)
        {
            return;
        }
        ViewState next = panel.viewState == stateA && panel.gameObject.activeSelf ? stateB : stateA;
        UIViewSwitcher.ToState(panel, next, isAdd, queued, useInstant, null);
    }

    /// <summary>
    /// Ends the running view changes at once, so the next change starts straight away.
    /// </summary>
    public static void Continue()
    {
        UIView[] running = views.ToArray();
        for (int i = 0; i < running.Length; i++)
        {
            if (running[i] != null && running[i].isTransiting)
            {
                running[i].Finish();
            }
        }
    }
}
