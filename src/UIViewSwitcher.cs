using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens and closes views by name. A view not yet there is loaded from the town/ui bundle under
/// its view name, put under the parent and named after the view. The data goes to UIViewPipeline
/// under the view name before the view changes state. Without isAdd, a show replaces the other
/// shown views under the same parent; a hide closes that view alone.
/// </summary>
public static class UIViewSwitcher
{
    public static void LoadToState(Transform parent, string viewName, ViewState state = ViewState.Show, object data = null, bool isAdd = true, bool isAdjustClickView = false, bool isLoadMask = false, Action<GameObject> callBack = null, bool isCancelRayCast = false)
    {
        Open(parent, viewName, state, state, data, isAdd, true, false, isLoadMask, callBack);
    }

    public static void LoadToState(Transform parent, string viewName, ViewState state, object data, bool isAdd, Action<GameObject> callBack, bool useLoading)
    {
        Open(parent, viewName, state, state, data, isAdd, true, false, useLoading, callBack);
    }

    public static void LoadToState(Transform parent, string viewName, ViewState state, object data, Action<GameObject> stateAction)
    {
        Open(parent, viewName, state, state, data, true, true, false, false, stateAction);
    }

    public static void LoadToState(Transform parent, string viewName, ViewState state, object data, Action<GameObject> callFunc, bool isAdd = true)
    {
        Open(parent, viewName, state, state, data, isAdd, true, false, false, callFunc);
    }

    /// <summary>
    /// Loads the view when it is not there, then moves it to stateB when it is in stateA, and to
    /// stateA otherwise.
    /// </summary>
    public static void LoadToggleState(Transform parent, string viewName, ViewState stateA, ViewState stateB, object data)
    {
        Open(parent, viewName, stateA, stateB, data, true, true, false, false, null);
    }

    /// <summary>
    /// Without a state, switches a view by name: a shown view hides (a list closing itself), any
    /// other shows.
    /// </summary>
    public static void SetState(string viewName)
    {
        Open(null, viewName, ViewState.Show, ViewState.Hide, null, true, true, false, false, null);
    }

    /// <summary>
    /// Changes the state of a view by name; a view to show that is not there is loaded under the
    /// view manager.
    /// </summary>
    public static void SetState(string viewName, ViewState state = ViewState.Show, object data = null, bool isAdd = true, bool queued = true, bool useInstant = false, Action<GameObject> callBack = null)
    {
        Open(null, viewName, state, state, data, isAdd, queued, useInstant, false, callBack);
    }

    /// <summary>
    /// Moves a view to a state. Without isAdd, a show hides the other shown views under the same
    /// parent.
    /// </summary>
    public static void ToState(UIView view, ViewState state, bool isAdd, bool queued, bool useInstant, Action done)
    {
        if (!isAdd && state == ViewState.Show)
        {
            List<UIView> others = Siblings(view);
            for (int i = 0; i < others.Count; i++)
            {
                others[i].ChangeState(ViewState.Hide, queued, useInstant, null);
            }
        }
        view.ChangeState(state, queued, useInstant, done);
    }

    private static void Open(Transform parent, string viewName, ViewState stateA, ViewState stateB, object data, bool isAdd, bool queued, bool useInstant, bool useLoading, Action<GameObject> callBack)
    {
        if (data != null || stateA == ViewState.Show)
        {
            UIViewPipeline.Add(viewName, data);
        }
        UIView view = UIViewManager.FindPanel(viewName);
        if (view != null)
        {
            if (parent != null && view.transform.parent != parent)
            {
                view.transform.SetParent(parent, false);
            }
            Enter(view, stateA, stateB, isAdd, queued, useInstant, callBack);
            return;
        }
        // A view that is not there has nothing to hide.
        if (stateA == ViewState.Hide && stateB == ViewState.Hide)
        {
            return;
        }
        if (parent == null)
        {
            parent = DefaultParent();
        }
        if (useLoading)
        {
            LoaderController.Show(parent);
        }
        Load(viewName, useLoading, res =>
        {
            if (useLoading)
            {
                LoaderController.Hide();
            }
            if (res == null)
            {
                Debug.LogError("view not found in " + UIViewName.BUNDLE_DIR + ": " + viewName);
                UIViewNoTouch.OnHide();
                return;
            }
            GameObject go = UnityEngine.Object.Instantiate(res);
            go.name = viewName;
            go.transform.SetParent(parent, false);
            UIView created = go.GetComponent<UIView>();
            if (created == null)
            {
                created = go.AddComponent<UIView>();
            }
            created.viewState = ViewState.Hide;
            go.AddComponent<UIViewDestroyer>();
            UICache.AddCache(created);
            Enter(created, stateA, stateB, isAdd, queued, useInstant, callBack);
        });
    }

    private static void Enter(UIView view, ViewState stateA, ViewState stateB, bool isAdd, bool queued, bool useInstant, Action<GameObject> callBack)
    {
        if (callBack != null)
        {
            callBack(view.gameObject);
        }
        ViewState next = view.viewState == stateA && view.gameObject.activeSelf ? stateB : stateA;
        ToState(view, next, isAdd, queued, useInstant, () =>
        {
            UIViewNoTouch.OnHide();
        });
    }

    /// <summary>
    /// Behind the loading screen the view's asset comes as a bundle request does, a frame later at
    /// the soonest, so what the caller does next (a jump closing the panels it came from) runs first.
    /// </summary>
    private static void Load(string viewName, bool useLoading, Action<GameObject> loaded)
    {
        if (useLoading && UIViewManager.instance != null)
        {
            UIViewManager.instance.StartCoroutine(LoadLater(viewName, loaded));
            return;
        }
        GameObject res = LoadManager.GetBundleAsset<GameObject>(UIViewName.BUNDLE_DIR, viewName);
        if (res != null)
        {
            loaded(res);
            return;
        }
        AppLoad.LoadAsset(UIViewName.BUNDLE_DIR, viewName, () =>
        {
            loaded(LoadManager.GetBundleAsset<GameObject>(UIViewName.BUNDLE_DIR, viewName));
        });
    }

    private static System.Collections.IEnumerator LoadLater(string viewName, Action<GameObject> loaded)
    {
        yield return null;
        Load(viewName, false, loaded);
    }

    private static Transform DefaultParent()
    {
        if (UIViewManager.instance != null)
        {
            return UIViewManager.instance.transform;
        }
        GameObject canvas = GameObject.FindWithTag("CanvasFront");
        return canvas != null ? canvas.transform : null;
    }

    private static List<UIView> Siblings(UIView view)
    {
        List<UIView> others = new List<UIView>();
        Transform parent = view.transform.parent;
        if (parent == null)
        {
            return others;
        }
        for (int i = 0; i < parent.childCount; i++)
        {
            UIView other = parent.GetChild(i).GetComponent<UIView>();
            if (other != null && other != view && other.gameObject.activeSelf && other.viewState == ViewState.Show)
            {
                others.Add(other);
            }
        }
        return others;
    }
}
