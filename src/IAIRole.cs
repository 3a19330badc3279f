/*
 * A read-only view of a fighter that AI code queries; only IsExistStatus takes input, a status
 * name.
 */
using UnityEngine;

/// <summary>
/// AI 看到的角色
/// </summary>
public interface IAIRole
{
    GameObject gameObject { get; }
    string m_tag { get; }
    FightRoleVo Data { get; }
    FindAtkArm findAtkArm { get; }
    float timeStart { get; }
    bool canSelected { get; }
    float focusDis { get; }
    bool IsExistStatus(string s);
}
