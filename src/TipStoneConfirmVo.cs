/*
 * Carries the gem list and confirm callback for the stone confirmation dialog; Destroy empties the
 * list and then drops the reference to it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TipStoneConfirmVo
{
    public List<User_gem> gemData;

    public Action OnConfirm;

    public void Destroy()
    {
        gemData.Clear();
        gemData = null;
    }
}
