/*
 * Plain data row holding an id, quality, name, need and cost through public properties, with no
 * logic.
 */
using UnityEngine;

/// <summary>
/// base_forge_Com_setting
/// </summary>
public class Base_Forge_ComSetting
{
    public Base_Forge_ComSetting()
    {
    }
	public int id { get; set; }

	public int quality { get; set; }

	public string name { get; set; }

	public int need { get; set; }

	public int cost { get; set; }

}
