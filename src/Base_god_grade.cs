/*
 * Serializable upgrade row keyed by lv, holding integer pet level, update flag and gold values,
 * upgrade item text, float success chance and failed add range, and several property and revive
 * strings, with no logic of its own.
 */
using System;
using System.Xml.Serialization;
using LitJson;
using SimpleSQL;

[Serializable()]
public class Base_god_grade
{
    public Base_god_grade() {}
    [PrimaryKeyAttribute]
    public int lv { get; set; }
    public int petLv { get; set; }
    public int isUpdate { get; set; }
    public int needGold { get; set; }
    public string upGradeItem { get; set; }
    public float failedMinAdd { get; set; }
    public float failedMaxAdd { get; set; }
    public float successChance { get; set; }
    public string heartPro { get; set; }
    public string bodyPro { get; set; }
    public string spritePro { get; set; }
    public string eyePro { get; set; }
    public string reviveOp { get; set; }
}
