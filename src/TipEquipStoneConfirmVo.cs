using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The gem popup: its name, its property text, a button per entry of btns, shown at position.
/// </summary>
public class TipEquipStoneConfirmVo
{
    public string name;
    public string property;
    public Dictionary<string, Action> btns;
    public Vector3 position;

    public TipEquipStoneConfirmVo(string name, string property, Dictionary<string, Action> btns, Vector3 position)
    {
        this.name = name;
        this.property = property;
        this.btns = btns;
        this.position = position;
    }
}
