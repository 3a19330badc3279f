using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A panel that UIViewSwitcher shows and hides. Its name is the view name. A state change runs
/// the leave and enter events of stateTransform, the steps of the UIViewControllers on the same
/// object, and the methods named OnBeforeEnter, OnAfterEnter, CallAfterEntstate, OnBeforeLeave
/// and OnAfterLeave on its components.
/// </summary>
public class UIView : MonoBehaviour, ICacheObj
{
    public enum state
    {
        open = 0,
        close = 1
    }

    /// <summary>
    /// Raised with the view name each time a view has hidden.
    /// </summary>
    public static event Action<string> HideEvent;

    public ViewStateTransform[] stateTransform = new ViewStateTransform[] { new ViewStateTransform(), new ViewStateTransform() };
    /// <summary>
    /// Scale of the view over the transition, 0 hidden and 1 shown.
    /// </summary>
    public AnimationCurve curve = AnimationCurve.EaseInOut(0, 0, 1f, 1f);
    public float duration = 0.2f;
    public ViewState viewState = ViewState.Hide;

    [SerializeField]
    private UICacheVo cacheVo;

    private Coroutine transition;
    private Action endTransition;
    private Queue<Action> pending = new Queue<Action>();

    public GameObject gameobj
    {
        get { return gameObject; }
    }

    public UICacheVo CacheVo
    {
        get
        {
            if (cacheVo == null)
            {
                cacheVo = new UICacheVo();
                cacheVo.cacheType = CacheType.Close;
            }
            cacheVo.name = name;
            return cacheVo;
        }
        set { cacheVo = value; }
    }

    public int cacheTimeCurr { get; set; }

    public bool isTransiting
    {
        get { return endTransition != null; }
    }

    /// <summary>
    /// A show is queued behind the running change (a view shown again while it hides); a second
    /// hide queued behind a hide does not count.
    /// </summary>
    public bool hasPending
    {
        get { return pendingShows > 0; }
    }

    private int pendingShows;

    void Awake()
    {
        UIViewManager.Register(this);
    }

    void OnDestroy()
    {
        UIViewManager.Unregister(this);
    }

    /// <summary>
    /// Moves the view to next. A queued change waits for the running one; otherwise the running
    /// one is finished at once first. done runs when the view has reached the state.
    /// </summary>
    public void ChangeState(ViewState next, bool queued, bool instant, Action done)
    {
        if (isTransiting)
        {
            if (queued)
            {
                if (next == ViewState.Show)
                {
                    pendingShows++;
                }
                pending.Enqueue(() =>
                {
                    if (next == ViewState.Show)
                    {
                        pendingShows--;
                    }
                    ChangeState(next, false, instant, done);
                });
                return;
            }
            Finish();
        }
        // Hiding a view that is already hidden does nothing; showing again runs the show steps,
        // so the view reads the data handed to it anew.
        if (next == ViewState.Hide && (viewState == ViewState.Hide || !gameObject.activeSelf))
        {
            viewState = ViewState.Hide;
            if (done != null) done();
            RunPending();
            return;
        }
        ViewState last = viewState;
        if (next == ViewState.Show)
        {
            gameObject.SetActive(true);
        }
        if (last != next)
        {
            stateTransform[(int)last].callBeforeLeaveState.Invoke();
        }
        stateTransform[(int)next].callBeforeEnterState.Invoke();
        if (next == ViewState.Show)
        {
            ForControllers(c => c.ViewBeforeShow());
            Call("OnBeforeEnter");
        }
        else
        {
            ForControllers(c => c.ViewBeforeHide());
            Call("OnBeforeLeave");
        }
        endTransition = () =>
        {
            endTransition = null;
            transition = null;
            transform.localScale = Vector3.one;
            viewState = next;
            if (last != next)
            {
                stateTransform[(int)last].callAfterLeaveState.Invoke();
            }
            if (next == ViewState.Show)
            {
                ForControllers(c => c.ViewAfterShow());
                Call("OnAfterEnter");
                Call("CallAfterEntstate");
                stateTransform[(int)next].callAfterEnterState.Invoke();
            }
            else
            {
                ForControllers(c => c.ViewAfterHide());
                Call("OnAfterLeave");
                gameObject.SetActive(false);
                // A view that UICache keeps leaves its parent once hidden.
                UICache.CloseObj(this);
                // A listener may show the view again (the next title tip): the hidden state's
                // listeners then see it shown.
                if (HideEvent != null)
                {
                    HideEvent(name);
                }
                stateTransform[(int)next].callAfterEnterState.Invoke();
            }
            if (done != null) done();
            RunPending();
        };
        if (instant || duration <= 0f || !gameObject.activeInHierarchy)
        {
            endTransition();
        }
        else
        {
            transition = StartCoroutine(Transit(next == ViewState.Show));
        }
    }

    /// <summary>
    /// Ends the running change at once.
    /// </summary>
    public void Finish()
    {
        if (transition != null)
        {
            StopCoroutine(transition);
        }
        if (endTransition != null)
        {
            endTransition();
        }
    }

    private IEnumerator Transit(bool show)
    {
        float t = 0f;
        while (t < duration)
        {
            float p = Mathf.Clamp01(curve.Evaluate(t / duration));
            transform.localScale = Vector3.one * (show ? p : 1f - p);
            yield return null;
            t += Time.unscaledDeltaTime;
        }
        endTransition();
    }

    private void RunPending()
    {
        if (pending.Count > 0 && !isTransiting)
        {
            pending.Dequeue()();
        }
    }

    private void ForControllers(Action<UIViewController> step)
    {
        UIViewController[] controllers = GetComponents<UIViewController>();
        for (int i = 0; i < controllers.Length; i++)
        {
            step(controllers[i]);
        }
    }

    private void Call(string method)
    {
        gameObject.SendMessage(method, SendMessageOptions.DontRequireReceiver);
    }
}
