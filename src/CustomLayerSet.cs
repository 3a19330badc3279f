using UnityEngine;

/// <summary>
/// 标记：带它的物体保持自己的层，不随特效统一设层
/// </summary>
public class CustomLayerSet : MonoBehaviour
{
}
