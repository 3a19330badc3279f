/*
 * The sign-up test scripts the cover through StartTests.Run's Type commands. It reads the screen
 * with Player.Dump and takes the sent code from the host's account server. The stamina test drives
 * MainCity's stage screen directly.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Signing up on the cover with a phone number and the code the account server sends to it; the
/// stamina dialog from the stage screen's top bar.
/// </summary>
[Collection("engine")]
public class JobsSignupTests
{
	/// <summary>
	/// Children 0 to 3 of this path receive the number, the code and the password twice, as typed
	/// below.
	/// </summary>
	const string Phone = "Cover/Register2/inputsRegister2";

	[Fact]
	public void PhoneSignUp_TakenNumberAndWrongCodeAreRefused_TheSentCodeMakesANewAccountWithNoRole()
	{
		using (StartTests.Run cover = new StartTests.Run())
		{
			cover.Type("call Cover/Register2 GameObject.SetActive true",
				"type " + Phone + "/0 13900139000", "call Cover Cover.OnInputCheckRegister2Account",
				"type " + Phone + "/1 1234", "type " + Phone + "/2 secret13", "type " + Phone + "/3 secret13",
				"call Cover Cover.OnClickAccountRegister2 Cover/Register2/togIsAgree");
			// The taken number is refused with the 1009 message and marks field 0 red.
			cover.Until(() => Player.Dump().Contains("txtContent \"" + SDK.Code2Msg("1009") + "\""), "the number taken tip");
			Assert.Contains("0 \"<color=red>mobile taken</color>\"", Player.Dump());

			cover.Type("wait 3", "type " + Phone + "/0 13800138011",
				"call Cover Cover.OnClickSendVarificationCode2 Cover/Register2/btnSendCode/txtSendCode");
			cover.Until(() => Player.Dump().Contains("txtContent \"" + LanguageCoverData.GetCover(73) + "\""), "the code sent tip");
			// The code is read from the account server's record for that number, not guessed.
			string code = cover.host.account.LastCode("13800138011");
			// Once the code is sent, the send button stays disabled.
			Assert.False(Player.Find("Cover/Register2/btnSendCode").GetComponent<Button>().interactable);
			// Always differs from the sent code: one more, wrapped to four digits, so 9999 gives
			// 0000 and 0123 gives 0124.
			string wrong = ((int.Parse(code) + 1) % 10000).ToString("D4");
			cover.Type("wait 3", "type " + Phone + "/1 " + wrong, "call Cover Cover.OnClickAccountRegister2 Cover/Register2/togIsAgree");
			cover.Until(() => Player.Dump().Contains("txtContent \"" + SDK.Code2Msg("1015") + "\""), "the wrong code tip");
			// No game-server command is recorded while registration is refused.
			Assert.Empty(cover.Received());

			// The right code is checked first. Registering then reaches the server list and saves
			// the number as the only history entry.
			cover.Type("type " + Phone + "/1 " + code, "call Cover Cover.OnInputCheckRegister2Token");
			cover.Until(() => Player.Dump().Contains("1 \"" + LanguageCoverData.GetCover(69) + "\""), "the code checked");
			cover.Type("call Cover Cover.OnClickAccountRegister2 Cover/Register2/togIsAgree");
			cover.Until(() => Player.Dump().Contains("Account.Start"), "the server list");
			Assert.Equal("13800138011", SDK.Instance.getHistory().Keys.Single());
			cover.EnterZone();
			cover.Until(() => Player.Dump().Contains("btnSkip"), "scene_open, the new account having no role");
			// The new account has no role, so entering opens scene_open. The game server receives
			// exactly these three commands, in this order.
			Assert.Equal(new[] { "World.servers", "World.enterZone", "Main.test" }, cover.Received());
		}
	}

	[Fact]
	public void StaminaDialog_FromTheStageScreensTopBar_TheBarShowsTheStaminaBought()
	{
		using (MainCity city = new MainCity())
		{
			// The stage screen opens for copy 1011's purchase data and shows 80 of 100 stamina.
			city.OpenUI("ReadyFight", new Vo_CellCopy(DataPort.copy.GetCopyBuyID(1011)));
			ReadyFightTop top = MainCity.Panel<Panel_ReadyFight>().transform.Find("topBar").GetComponent<ReadyFightTop>();
			Text stamina = top.transform.Find("txt_actionP").GetComponent<Text>();
			Assert.Equal("80/100", stamina.text);

			// Buying adds the 120 offered on top of 80, so the bar reads 200/100, above the cap,
			// and Main.addAction is recorded.
			top.ClickAddAction();
			city.Frames(5);
			Transform dialog = Player.Find("UIViewManager/TipDialog").transform;
			Assert.Equal("Spend 50 spar for 120 stamina? (VIP 0: 1 buys left today)", dialog.Find("txtContent").GetComponent<Text>().text);
			dialog.GetComponent<TipDialog>().OnClickEnter();
			city.Until(() => stamina.text == "200/100", "the stamina bought on the stage screen's top bar");
			Assert.NotNull(city.LastCommand("Main.addAction"));
		}
	}
}
