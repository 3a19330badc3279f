using UnityEngine;

/// <summary>
/// Ab包池
/// </summary>
public class AssetBundlePool : MonoBehaviour
{
    
}


/// <summary>
/// Pool key for notice activity pictures. Every user must share this exact string.
/// </summary>
public class PoolConst
{
    //公告活动贴图
    public const string NOTICEACT_PIC = "noticeact_pic";
}
