using LitJson;

/// <summary>
/// The notice shown on login; the server sends it as base_notice.
/// </summary>
public class NoticePort
{
	public Base_notice baseNotice;

	public void Load(JsonData jsonData)
	{
		if (jsonData.IsArray)
		{
			if (jsonData.Count > 0)
			{
				baseNotice = new Base_notice(jsonData[jsonData.Count - 1]);
			}
		}
		else
		{
			baseNotice = new Base_notice(jsonData);
		}
	}
}
