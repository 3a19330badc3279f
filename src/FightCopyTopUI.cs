using UnityEngine;

/// <summary>
/// 副本战斗顶部栏
/// </summary>
public class FightCopyTopUI : MonoBehaviour
{
}
