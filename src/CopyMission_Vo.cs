/// <summary>
/// Parses "id:v1,v2": id selects a base_copy_mission row, the optional part after ':' fills values,
/// and the row builds info.
/// </summary>
public class CopyMission_Vo
{
	public Base_copy_mission baseVo;

	public string[] values;

	public string info;

	public CopyMission_Vo(string misStr)
	{
		string[] array = misStr.ToArray(':', true, true);
		this.baseVo = Singleton.Instance.DBH.SelectFirstDB<Base_copy_mission>("base_copy_mission", "id=" + array[0], string.Empty);
		if (array.Length > 1)
		{
			this.values = array[1].ToArray(',', true, true);
		}
		this.info = this.baseVo.GetInfo(misStr);
	}
}
