/*
 * Carries the name and id of a title for the received-title tip.
 */
using UnityEngine;

/// <summary>
///description：称号领取Tip数据数据结构
/// </summary>
public class TitleReceiveVo
{

    public string name;
    public int id;

    public TitleReceiveVo()
    {

    }

}
