/// <summary>
/// 小图标类型; base_openfunc.enterType
/// </summary>
public enum BtnFuncIcoType
{
    None = 0,
}
