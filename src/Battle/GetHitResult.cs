/*
 * Flags returned by the hit, buff and help calls on IHit; the trigger controller acts only on
 * isHit.
 */
namespace Battle
{
    /// <summary>
    /// 一次受击的结果
    /// </summary>
    public class GetHitResult
    {
        public bool isHit;
        public bool isArmor;
        public bool isAirHit;
        public bool isPlayAnimation;
    }
}
