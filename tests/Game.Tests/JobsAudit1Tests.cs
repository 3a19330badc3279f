using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Jobs of jobs-1.md that no run covered yet (session 5 audit): each from the main city as its button
/// opens it; what its handler sends and what the player sees.
/// </summary>
[Collection("engine")]
public class JobsAudit1Tests
{
	static T Panel<T>() where T : Object
	{
		return Object.FindObjectOfType<T>();
	}

	static void Type(Component panel, string input, string text)
	{
		panel.transform.Find(input).GetComponent<InputField>().text = text;
	}

	[Fact]
	public void AccountPassword_MismatchRefused_TheAccountServerTakesTheNewPassword()
	{
		using (MainCity city = new MainCity("wanderer"))
		{
			// signed in as the cover's login form signs in
			bool signedIn = false;
			SDK.Instance.Login("wanderer", "secret3", (openid, key) => signedIn = true, err => { });
			city.Until(() => signedIn, "the login");
			city.OpenUI("Options");
			Account panel = Panel<Account>();

			Type(panel, "inputsChangePass0", "secret3");
			Type(panel, "inputsChangePass1", "newsecret3");
			Type(panel, "inputsChangePass2", "newsecret4");
			panel.OnChangePwd();
			city.Frames(2);
			Assert.Contains("txtContent \"The new passwords do not match\"", city.Screen());

			Type(panel, "inputsChangePass2", "newsecret3");
			panel.OnChangePwd();
			city.Until(() => city.Screen().Contains("txtContent \"Successfully changed!\""), "the changed tip");

			// the account server now signs in with the new password only
			string refused = null;
			signedIn = false;
			SDK.Instance.Login("wanderer", "secret3", (openid, key) => { }, err => refused = err["code"].ToString());
			city.Until(() => refused != null, "the old password's refusal");
			Assert.Equal("1004", refused);
			SDK.Instance.Login("wanderer", "newsecret3", (openid, key) => signedIn = true, err => { });
			city.Until(() => signedIn, "the login with the new password");
		}
	}

	[Fact]
	public void SevenDayBargain_ConfirmedBuyGoesToTheServer_TheLimitThenRefusesASecond()
	{
		using (MainCity city = new MainCity("rookie2"))
		{
			city.OpenUI("ActivityCrazy");
			city.Until(() => city.Screen().Contains("txtTitle \"Log in once\""), "day 1's tasks");
			Panel<ActivityCrazyController>().OnClickSelectTab(3);
			city.Frames(5);
			ActivityCrazyPanelT bargain = Panel<ActivityCrazyPanelT>();
			bargain.OnClickBuy();
			city.Frames(2);
			Assert.Contains("txtContent \"Spend 300 spar on Exp bottle pack?\"", city.Screen());
			Assert.Null(city.LastCommand("SevenAct.getAward"));

			Panel<TipDialog>().OnClickEnter();
			city.Until(() => city.Screen().Contains("txtName \"Exp bottle x10\""), "the reward tip");
			Assert.Equal(9104, (int)city.LastCommand("SevenAct.getAward")["id"]);
			Assert.Equal(0, (int)city.LastCommand("SevenAct.getAward")["index"]);
			Assert.Equal(700, DataPort.user.data.spar);
			Assert.Contains("txtRight \"<color=red>Left to buy: 0/1</color>\"", city.Screen());

			city.Frames(200);
			bargain.OnClickBuy();
			city.Frames(2);
			Assert.Contains("txtContent \"You have bought the most allowed\"", city.Screen());
		}
	}
}
