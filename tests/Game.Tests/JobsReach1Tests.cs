using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Jobs no run reached before (issue 29): the channel sign-in on the cover (jobs-1 A2), choosing another server (A6),
/// unbinding the phone (A10).
/// </summary>
[Collection("engine")]
public class JobsReach1Tests
{
	[Fact]
	public void ChannelSignIn_TheSdkAnswersNoAccount_ItsMessageAndTheLoginViewAgain()
	{
		using (StartTests.Run cover = new StartTests.Run())
		{
			cover.Type("call Cover Cover.OnClickGoogle");
			cover.Until(() => Player.Dump().Contains("txtContent \"no channel account for LoginType_Google\""), "the channel's answer as a tip");
			Assert.Contains("Account.Init", Player.Dump());
			Assert.False(VelvaRaSDK.isLogin);
			Assert.Empty(cover.Received());
		}
	}

	[Fact]
	public void ServerList_TheSecondServersCell_GoesOnTheStartViewAndIntoItsZone()
	{
		using (StartTests.Run cover = new StartTests.Run())
		{
			cover.Type("call Cover Cover.OnClickVisitorLogin");
			cover.Until(() => Player.Dump().Contains("Account.Start"), "the start view");
			Transform start = Player.Find("UIViewManager/Account.Start/startServerCell").transform;
			Assert.Equal("S1", start.Find("txtName").GetComponent<Text>().text);

			cover.Type("call UIViewManager/Account.Servers GameObject.SetActive true",
				"call UIViewManager/Account.Servers/conServerCells/cellServer(Clone)/cell/1 CellServer.OnClick");
			Assert.Equal("S2", start.Find("txtName").GetComponent<Text>().text);
			cover.EnterZone();
			cover.Until(() => MainTop.instances != null, "the main city");
			Assert.Equal("2", cover.host.game.Last("World.enterZone")["zoneid"].ToString());
			Assert.Equal("2", cover.host.game.Last("Main.test")["zoneid"].ToString());
		}
	}

	[Fact]
	public void AccountSettings_UnbindThePhoneWithTheCodeSentToIt_TheFieldIsFreeAgain()
	{
		const string Options = "MainController/m_ContainerTop/Options";
		using (StartTests.Run cover = new StartTests.Run())
		{
			cover.Type("type UIViewManager/Account.Login/inputsLogin/0 newcomer",
				"type UIViewManager/Account.Login/inputsLogin/1 secret12",
				"call Cover Cover.OnClickAccountLogin UIViewManager/Account.Login/togIsAgree");
			cover.Until(() => Player.Dump().Contains("Account.Start"), "the start view");
			cover.EnterZone();
			cover.Until(() => MainTop.instances != null, "the main city");
			cover.Type("call MainController MainController.OnClickOpenUI Options");
			cover.Until(() => Object.FindObjectOfType<Account>() != null, "the account panel");
			Account panel = Object.FindObjectOfType<Account>();
			cover.Until(() => MainCity.Text(panel, "register2Reminders0") == "<color=red>This phone is bound</color>", "the number shown bound");

			cover.Type("call " + Options + " Account.OnClickSendVarificationCode2 " + Options + "/btnSendCode/txtSendCode");
			cover.Until(() => cover.host.account.LastCode("13900139000") != null, "the code sent to the phone");
			panel.transform.Find("inputsRegister21").GetComponent<InputField>().text = cover.host.account.LastCode("13900139000");
			cover.Type("call " + Options + " Account.OnClickAccountRegister22 " + Options + "/togIsAgree");
			cover.Until(() => Player.Dump().Contains("txtContent \"Phone unbound!\""), "the unbound tip");
			Assert.Equal("Enter your phone number", MainCity.Text(panel, "register2Reminders0"));
			Assert.True(panel.transform.Find("inputsRegister20").GetComponent<InputField>().enabled);
			Assert.Equal("0", SDK.Instance.mobile);
			Assert.DoesNotContain("13900139000", SDK.Instance.getHistory().Keys);
		}
	}
}
