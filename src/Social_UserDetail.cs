/*
 * Holds a panel transform and hides the panel by deactivating its GameObject when hidden is
 * called.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Thing = UnityEngine.Object;

/// <summary>
/// 社交中的查看通知等UI封装
/// </summary>
public class Social_UserDetail : MonoBehaviour
{
    [SerializeField] private Transform trans;

    /// <summary>
    /// 隐藏通知栏
    /// </summary>
    public void hidden()
    {
        trans.gameObject.SetActive(false);
    }
}
