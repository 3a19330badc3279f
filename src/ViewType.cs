/// <summary>
/// 界面类型
/// </summary>
public enum ViewType
{
    Normal,
    Dialog,
}
