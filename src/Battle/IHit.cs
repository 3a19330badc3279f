/*
 * Contract for any battle object that can be targeted and struck. It covers scene handles, life
 * state, fighter data and buffs, target queries, blocking checks, three ways for an attack to
 * land, and prediction callbacks. HitTriggerController calls GetHitTargets to choose whom to
 * strike and skips targets whose canSelected is false. It calls GetHit, GetBuff or GetHelp
 * according to the Hit's type and treats isHit in the result as success.
 */
using UnityEngine;
using BaseClass;
using Battle.Enum;
using Battle.Buff;
using Battle.Effect;

namespace Battle
{
    /// <summary>
    /// 可被攻击、可选为目标的战斗对象
    /// </summary>
    public interface IHit
    {
        StageObject m_stageObject { get; }
        GameObject m_gameObject { get; }
        Transform m_transform { get; }
        GameObject gameObject { get; }
        string m_tag { get; }
        bool IsStart { get; set; }
        bool IsDie { get; }
        FightRoleVo Data { get; }
        BuffController m_buffController { get; }
        Vector3 ActorCenter { get; }
        bool canSelected { get; }
        IHit[] LockTargets { get; set; }
        IHit[] SkillLockTargets { get; }

        IHit[] GetTargets(GetTargetType type);
        IHit[] GetSpawnTargets(GetTargetType type);
        IHit[] GetHitTargets(IOnTriggerTest trigger, GetTargetType type, IHit[] targets);
        IHit[] GetBlockableTargets(IOnTriggerTest trigger, GetTargetType type);

        bool CheckBlocking(Object fromAttack);
        bool CheckBlocking(Object fromAttack, object data);
        GetHitResult GetHit(Object fromAttack, object data, Vector3 position, Quaternion rotation);
        GetHitResult GetBuff(Object fromAttack, object data, Vector3 position, Quaternion rotation);
        GetHitResult GetHelp(Object fromAttack, object data, Vector3 position, Quaternion rotation);

        void PredictEnter(PredictEffect predict);
        void PredictUpdate(PredictEffect predict);
        void PredictExit(PredictEffect predict);
    }
}
