/// <summary>
/// 英雄模型加载方式
/// </summary>
public enum HeroLoadType
{
    assets,
    spine,
}
