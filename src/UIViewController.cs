using UnityEngine;

/// <summary>
/// Base of a panel's controller. The UIView on the same object runs the show and hide steps; the
/// data handed to the view is read through GetPinelineData.
/// </summary>
public class UIViewController : MonoBehaviour
{
    protected virtual void Awake()
    {
    }

    protected virtual void OnBeforeShow()
    {
    }

    protected virtual void OnAfterShow()
    {
    }

    protected virtual void OnBeforeHide()
    {
    }

    protected virtual void OnAfterHide()
    {
    }

    /// <summary>
    /// The data handed to the view under its name.
    /// </summary>
    protected virtual object GetPinelineData()
    {
        return UIViewPipeline.Get(name);
    }

    internal void ViewBeforeShow()
    {
        OnBeforeShow();
    }

    internal void ViewAfterShow()
    {
        OnAfterShow();
    }

    internal void ViewBeforeHide()
    {
        OnBeforeHide();
    }

    internal void ViewAfterHide()
    {
        OnAfterHide();
    }
}
