/*
 * Serializable settings for one particle effect of an action, with an anchor for the effect itself
 * and separate ones for its position and rotation, each defaulting to Root.
 */
using System;
using UnityEngine;
using Battle.Enum;
using Space = Battle.Enum.Space;

namespace Battle
{
    /// <summary>
    /// 动作里的一个粒子特效：挂点、偏移、朝向、持续时间
    /// </summary>
    [Serializable]
    public class ParticleInfo
    {
        public EffGobj prefabVo = new EffGobj();
        public GetTargetType spawnEffectTargetType = GetTargetType.Opponent;
        public GameObjectBasedUpon basedUpon = GameObjectBasedUpon.Root;
        /// <summary>
        /// Position and rotation each name their own anchor, apart from basedUpon.
        /// </summary>
        public GameObjectBasedUpon baseUponPosition = GameObjectBasedUpon.Root;
        public GameObjectBasedUpon baseUponRotation = GameObjectBasedUpon.Root;
        public string customBodyPart;
        public Vector3 positionOffSet;
        /// <summary>
        /// Offset and rotation each have their own Space, Self by default; parent defaults to
        /// World.
        /// </summary>
        public Space positionOffSetSpace = Space.Self;
        public Quaternion rotation = Quaternion.identity;
        public Space rotationSpace = Space.Self;
        public Space parent = Space.World;
        public float duration;
        public int Lyaer;
    }
}
