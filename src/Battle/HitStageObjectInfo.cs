using System;

namespace Battle
{
    /// <summary>
    /// 判定框对象信息
    /// </summary>
    [Serializable]
    public class HitStageObjectInfo
    {
    }
}
