using UnityEngine;

/// <summary>
/// 卡片排序好辅助显示用的类
/// </summary>
public class HeroPetCardSort
{
    /// <summary>
    /// 排序id
    /// </summary>
    public int sortId;

    /// <summary>
    /// 排序品质
    /// </summary>
    public int sortQuality;

    /// <summary>
    /// id
    /// </summary>
    public int sortBaseId;

    /// <summary>
    /// 使用数据
    /// </summary>
    public User_pet userPet;

    /// <summary>
    /// 不使用
    /// </summary>
    public Base_pet basePet;
}
