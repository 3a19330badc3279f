using System;

/// <summary>
/// Presses made during a guide: the sender and the type of press, as WeakTip.onClickBtnNext takes them.
/// </summary>
public static class WeakGuide
{
    public static event Action<object, string> PressEvent;
}
