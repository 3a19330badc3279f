/*
 * Battle enumerations for side, positioning space, hit strength and animation, effect anchors,
 * camera targets, character states, hit kinds, target selection, camera lock modes, effect layers,
 * screen shake and sizes. Only GetTargetType and CameraLockType are Flags enums with power-of-two
 * values meant for combining.
 */
using System;

namespace Battle
{
    /// <summary>
    ///  侧类型
    /// </summary>
    public enum SideType
    {
        Left = 0,
        Right,
        BgThing,
        /// <summary>
        /// LEFT and RIGHT hold the same values as Left and Right, so both spellings parse to one
        /// value and ToString may return either name.
        /// </summary>
        LEFT = Left,
        RIGHT = Right,
    }
}
namespace Battle.Enum
{
    public enum Space
    {
        World = 0,
        Self,
        Root,
    }

    public enum GameObjectBasedUpon
    {
        Owner,
        Target,
        Root,
        Role,
        Self,
    }

    /// <summary>
    /// 受击效果
    /// </summary>
    public enum HitStrengh
    {
        Weak,
        Medium,
        Heavy,
        Crumple,
        Light = Weak,
    }

    /// <summary>
    /// 受击动画
    /// </summary>
    public enum HitAnimation
    {
        General,
        KnockBack,
        KnockDown
    }

    public enum EffectBodyBones
    {
        Top,
        Center,
        Bottom,
        Chest,
        Black,
        Hanging,
    }

    public enum CameraTargetType
    {
        Owner,
        Target
    }

    public enum PossibleStates
    {
        Stand,
        Crouch,
        StraightJump,
        ForwardJump,
        BackJump,
        Down
    }

    public enum HitType
    {
        Damage,
        Help,
        Buff,
        /// <summary>
        /// OnlyTestHit is 100 and NODamage follows as 101, leaving a gap after Buff at 2.
        /// </summary>
        OnlyTestHit = 100,//只打刀光
        NODamage,//不造成伤害
    }

    /// <summary>
    /// 锁定类型
    /// </summary>
    [Flags]
    public enum GetTargetType
    {
        /// <summary>
        /// Each member is its own bit, so Opponent | LeastHp is 1 + 256 = 257 and is tested with a
        /// mask.
        /// </summary>
        Opponent = 1,//取对方面前的
        Friend = 2,//取自己这边的
        NoSelf = 4,//取自己以外的
        Target = 8,//取Target
        LockTarget = 16,//锁定目标
        Trigger = 32,
        Self = 64,
        RandomLockTarget = 128,//随机锁定目标
        LeastHp = 256,//血最少的
        LockMian = 512,//锁定的鏡頭角色，暂时用于一招秒
        SelfTeam = 1024,
    }

    [Flags]
    public enum CameraLockType
    {
        /// <summary>
        /// None is bit 1, not 0, so a zero value matches no member.
        /// </summary>
        None = 1,
        LockOnMode = 2,//已经删除
        LockCenterMode = 4,
        LockCinematicMode = 8,
        LockForwardMode = 16,
    }

    public enum EffectType
    {
        Effect3D,//3D特效
        Effect2D,//2D特效 
        EffectUI,//UI层
    }

    public enum ShakeType
    {
        /// <summary>
        /// None is -1, so the default value 0 is NormalAttack.
        /// </summary>
        None   = -1,
        NormalAttack = 0,
        BlowAttack = 1,
        NormalDamage = 2,
        BlowDamage = 3,
        NormalShoot = 4,
        HardShoot = 5,
        Other = 100,
    }

    public enum Sizes
    {
        None = 0,
        Small,
        Medium,
        High,
        Custom
    }
}
