/*
 * Walk-map enums for action kind, spawn position source and a left, right or none limit, plus a
 * struct holding one private node position.
 */
using UnityEngine;
using DORVILIO.Walk.Net;
using LitJson;

namespace DORVILIO.Walk
{
    [System.Serializable]
    public enum ActionType
    {
        Move,
        Action,
    }

    public enum BornPosType
    {
        Born,
        Transform,
    }

    /// <summary>
    /// No access modifier, so LimitType is internal to its assembly.
    /// </summary>
    enum LimitType
    {
        Left,
        Right,
        None,
    }

    /// <summary>
    /// 地图角色信息
    /// </summary>
    public struct MapWalkData
    {
        /// <summary>
        /// 节点坐标
        /// </summary>
        private Vector3 position;
    }
}
