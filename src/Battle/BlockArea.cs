using System;

namespace Battle
{
    /// <summary>
    /// 可格挡的范围
    /// </summary>
    [Serializable]
    public class BlockArea
    {
    }
}
