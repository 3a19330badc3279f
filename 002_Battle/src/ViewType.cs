/// <summary>
/// The kind of a view: a screen, or a dialog over one.
/// </summary>
public enum ViewType
{
    Normal,
    Dialog
}
