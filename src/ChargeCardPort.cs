using LitJson;

public class ChargeCardPort
{
	public User_chargeCard userChargeCard;

	public void Load(JsonData jsonData)
	{
		if (jsonData.IsArray)
		{
			for (int i = 0; i < jsonData.Count; i++)
			{
				AddUserData(jsonData[i]);
			}
		}
		else
		{
			AddUserData(jsonData);
		}
	}

	private void AddUserData(JsonData jsonData)
	{
		if (userChargeCard == null)
		{
			userChargeCard = new User_chargeCard(jsonData);
		}
		else
		{
			userChargeCard.SetData(jsonData);
		}
	}
}
