using UnityEngine.Events;

/// <summary>
/// The events of one view state. Enter runs when the view moves into the state, leave when it
/// moves out of it.
/// </summary>
[System.Serializable]
public class ViewStateTransform
{
    public UnityEvent callBeforeEnterState = new UnityEvent();
    public UnityEvent callAfterEnterState = new UnityEvent();
    public UnityEvent callBeforeLeaveState = new UnityEvent();
    public UnityEvent callAfterLeaveState = new UnityEvent();
}
