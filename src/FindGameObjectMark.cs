using UnityEngine;

/// <summary>
/// 身体部位标记：按物体名找挂点
/// </summary>
public class FindGameObjectMark : MonoBehaviour
{
}
