/*
 * Serializable description of one attack trigger: the prefab to spawn, the body parts that anchor
 * its position and rotation, offsets and their spaces, the parent space, and a duration. A
 * duration above zero makes HitTriggerController re-hit targets every duration seconds; zero stops
 * the controller's own periodic checks.
 */
using System;
using UnityEngine;
using Battle.Enum;
using Space = Battle.Enum.Space;

namespace Battle
{
    /// <summary>
    /// 一个攻击判定框：生成位置、朝向、挂点、持续时间
    /// </summary>
    [Serializable]
    public class HitTriggerInfo
    {
        public bool makeTrigger = true;
        public GetTargetType spawnTriggerTargetType = GetTargetType.Opponent;
        public GameObjectBasedUpon basedUpon = GameObjectBasedUpon.Root;
        public GameObjectBasedUpon baseUponPosition = GameObjectBasedUpon.Root;
        public GameObjectBasedUpon baseUponRotation = GameObjectBasedUpon.Root;
        public string customBodyPart;
        public Vector3 castingOffSet;
        public Space castingOffSetSpace = Space.Self;
        public Quaternion rotation = Quaternion.identity;
        public Space rotationSpace = Space.Self;
        public Space parent = Space.World;
        public EffGobj triggerPrefabVo = new EffGobj();
        public float duration;
    }
}
