/// <summary>
/// The states a view moves between. The values index UIView.stateTransform.
/// </summary>
public enum ViewState
{
    Show = 0,
    Hide = 1
}
