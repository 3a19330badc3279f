/*
 * Drives the login form and the in-game Account panel end to end against the test account server.
 * StartTests.Run types into fields and calls handlers by scene path through its script commands.
 * MainCity starts a player in the main city, and those tests call panel methods directly.
 * Verification codes are read back either from the host's account record or from the outbox file
 * written beside the GAME_SETTINGS file. Each step waits with Until for the expected tip text
 * before the next one, so the server's answers arrive in order.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The login form's saved accounts and the codes the account server sends to an account's e-mail or phone:
/// each form is filled and its buttons called as the player does; what the account server answered shows.
/// </summary>
[Collection("engine")]
public class JobsAccountTests
{
	/// <summary>
	/// Scene path of the login form. The forgotten-password test also reads its password field,
	/// because a successful reset fills this form.
	/// </summary>
	const string Login = "UIViewManager/Account.Login";

	[Fact]
	public void SavedAccounts_PickTheOlderAndDeleteIt_TheFormAndDropdownGoToTheOneLeft()
	{
		using (StartTests.Run cover = new StartTests.Run())
		{
			// Each account logs in and then logs out, so both end up saved. The later account
			// comes first in the dropdown, as asserted below.
			foreach (string[] account in new[] { new[] { "player1", "secret1" }, new[] { "player2", "secret2" } })
			{
				cover.Type("type " + Login + "/inputsLogin/0 " + account[0], "type " + Login + "/inputsLogin/1 " + account[1],
					"call Cover Cover.OnClickAccountLogin " + Login + "/togIsAgree");
				cover.Until(() => Player.Dump().Contains("Account.Start"), "the server list of " + account[0]);
				// switching account from the server list: the logout, with no fight to close, and the login form again
				cover.Type("call Cover Cover.ChangeAccount", "wait 1", "call Cover Cover.OnClickToConnectWorld", "wait 1");
				Assert.DoesNotContain("Account.Start", Player.Dump());
			}
			Dropdown dropdown = Player.Find(Login + "/dropDownAccount").GetComponent<Dropdown>();
			Assert.Equal(new[] { "player2", "player1" }, dropdown.options.Select(o => o.text));

			// Setting the dropdown's value does not fill the form by itself. onDropDownChanged
			// must follow to copy that account's saved password into field 1.
			cover.Type("call " + Login + "/dropDownAccount Dropdown.set_value 1", "call Cover Cover.onDropDownChanged");
			Assert.Equal("secret1", Player.Find(Login + "/inputsLogin/1").GetComponent<InputField>().text);
			// Deleting asks first. Tip 48 is formatted with the account name, and nothing is
			// removed until OnClickEnter is called on the TipDialog.
			cover.Type("call Cover Cover.removeAccount " + Login + "/dropDownAccount/m_CaptionText", "wait 0.5");
			Assert.Contains("txtContent \"" + LanguageCoverData.GetCover(48, new[] { "player1" }) + "\"", Player.Dump());
			cover.Type("call CanvasFront/TipDialog(Clone) TipDialog.OnClickEnter", "wait 0.5");

			// After the delete, the dropdown, the SDK history and both input fields all fall back
			// to the one account left.
			Assert.Equal(new[] { "player2" }, dropdown.options.Select(o => o.text));
			Assert.Equal(new[] { "player2" }, SDK.Instance.getHistory().Keys);
			Assert.Contains("0 [InputField \"player2\"]", Player.Dump());
			Assert.Contains("1 [InputField \"secret2\"]", Player.Dump());
			Assert.Empty(Player.Errors);
		}
	}

	/// <summary>
	/// The forgotten-password inputs are numbered: 0 is the account, 1 the code, and 2 and 3 the
	/// new password typed twice.
	/// </summary>
	const string Forget = "Cover/ForgetPwd/inputsForgetPwd";

	[Fact]
	public void ForgottenPassword_TheCodeSentToTheEmailResetsIt_AWrongCodeDoesNot()
	{
		using (StartTests.Run cover = new StartTests.Run())
		{
			cover.Type("type " + Forget + "/0 guardian",
				"call Cover Cover.OnClickSendVarificationCode Cover/ForgetPwd/btnSendCode/txtSendCode");
			cover.Until(() => Player.Dump().Contains("txtContent \"" + LanguageCoverData.GetCover(60) + "\""), "the code sent tip");
			// The code comes from the account server's record for the account's e-mail and must be
			// exactly four digits.
			string code = cover.host.account.LastCode("guardian@example.com");
			Assert.Matches("^[0-9]{4}$", code);
			// After a send the button stays disabled, so a second code cannot be asked for
			// straight away.
			Assert.False(Player.Find("Cover/ForgetPwd/btnSendCode").GetComponent<Button>().interactable);

			// The wrong code is the real one plus one, wrapped to four digits: 0421 gives 0422,
			// and 9999 gives 0000.
			string wrong = ((int.Parse(code) + 1) % 10000).ToString("D4");
			cover.Type("type " + Forget + "/1 " + wrong, "type " + Forget + "/2 newsecret10", "type " + Forget + "/3 newsecret10",
				"call Cover Cover.OnClickSubmitResetPwd");
			cover.Until(() => Player.Dump().Contains("txtContent \"" + LanguageCoverData.GetCover(150) + "\""), "the wrong code tip");

			// Only the code field is retyped. The new password fields keep the values typed on the
			// first try.
			cover.Type("wait 3", "type " + Forget + "/1 " + code, "call Cover Cover.OnClickSubmitResetPwd");
			cover.Until(() => Player.Dump().Contains("txtContent \"" + LanguageCoverData.GetCover(66) + "\""), "the changed tip");
			// A successful reset writes the new password into the login form, and logging in with
			// it reaches the server list.
			Assert.Equal("newsecret10", Player.Find(Login + "/inputsLogin/1").GetComponent<InputField>().text);
			cover.Type("call Cover Cover.OnClickAccountLogin " + Login + "/togIsAgree");
			cover.Until(() => Player.Dump().Contains("Account.Start"), "the server list");
		}
	}

	/// <summary>The last code the account server's outbox (beside the run's settings file) holds for that address.</summary>
	static string CodeSentTo(string address)
	{
		// The outbox holds one address and code per line, separated by a tab. The last line for
		// the address wins, and Last throws if the address has no line.
		string outbox = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Environment.GetEnvironmentVariable("GAME_SETTINGS")), "outbox.txt");
		return System.IO.File.ReadAllLines(outbox).Select(l => l.Split('\t')).Last(p => p[0] == address)[1];
	}

	static void Type(Component panel, string path, string text)
	{
		// Transform.Find returns null for a wrong path, so a mistyped path fails here with a null
		// reference.
		panel.transform.Find(path).GetComponent<InputField>().text = text;
	}

	[Fact]
	public void AccountSettings_CodeToTheEmail_CountsDownAndChecksWithTheAccountServer()
	{
		using (MainCity city = new MainCity("guardian"))
		{
			city.OpenUI("Options");
			Account panel = MainCity.Panel<Account>();
			Text title = panel.transform.Find("btnSendCode/txtSendCode").GetComponent<Text>();
			Type(panel, "inputsForgetPwd0", "guardian");
			// The send handler takes the button's label, which it later rewrites with the
			// countdown.
			panel.OnClickSendVarificationCode(title);
			city.Until(() => city.Screen().Contains("txtContent \"Code sent. Please check your linked e-mail.\""), "the code sent tip");
			Assert.False(title.transform.parent.GetComponent<Button>().interactable);
			// Once the code is sent, the label counts down from "60 s".
			city.Until(() => title.text == "60 s", "the countdown");

			Type(panel, "inputsForgetPwd1", CodeSentTo("guardian@example.com"));
			// The typed code is checked with the account server, and the reminder under field 1
			// reports the result.
			panel.OnInputCheckForgetPwdCode();
			city.Until(() => MainCity.Text(panel, "forgetPwdReminders1") == "Code verified", "the code checked");
		}
	}

	[Fact]
	public void AccountSettings_BindPhoneWithTheCodeSentToIt_ShownBoundAndSavedAsALogin()
	{
		using (MainCity city = new MainCity("guardian"))
		{
			// the login form with "remember" ticked saved guardian's login
			PlayerPrefs.SetString(GamePrefs.GameAccount.ToString(), "guardian");
			// The saved password becomes the bound phone's login in the SDK history, as the last
			// assertion checks.
			PlayerPrefs.SetString(GamePrefs.GamePassword.ToString(), "secret10");
			city.OpenUI("Options");
			Account panel = MainCity.Panel<Account>();
			Type(panel, "inputsRegister20", "13800138000");
			panel.OnClickSendVarificationCode2(panel.transform.Find("btnSendCode/txtSendCode").GetComponent<Text>());
			city.Until(() => city.Screen().Contains("txtContent \"Code sent. Please check your phone.\""), "the code sent tip");

			Type(panel, "inputsRegister21", CodeSentTo("13800138000"));
			// The binding is submitted with the agree toggle passed in, as the register button
			// passes it.
			panel.OnClickAccountRegister2(panel.transform.Find("togIsAgree").GetComponent<Toggle>());
			city.Until(() => city.Screen().Contains("txtContent \"Phone bound!\""), "the bound tip");
			Assert.Equal("<color=red>This phone is bound</color>", MainCity.Text(panel, "register2Reminders0"));
			// Once the phone is bound, its field is disabled and its reminder shows the bound
			// state.
			Assert.False(panel.transform.Find("inputsRegister20").GetComponent<InputField>().enabled);
			Assert.Equal("secret10", SDK.Instance.getHistory()["13800138000"]);
		}
	}

	[Fact]
	public void AccountSettings_VisitorBindsPhoneWithAChosenPassword_ThePhoneLogsInWithIt()
	{
		using (StartTests.Run cover = new StartTests.Run())
		{
			// A visitor login has no password of its own, which is why the phone tab takes one
			// below.
			cover.Type("call Cover Cover.OnClickVisitorLogin");
			cover.Until(() => Player.Dump().Contains("Account.Start"), "the server list");
			// After the zone is entered, the main city is ready once MainTop.instances is set.
			cover.EnterZone();
			cover.Until(() => MainTop.instances != null, "the main city");
			cover.Type("call MainController MainController.OnClickOpenUI Options", "wait 2");
			Account panel = MainCity.Panel<Account>();
			Type(panel, "inputsRegister20", "13800138000");
			panel.OnClickSendVarificationCode2(panel.transform.Find("btnSendCode/txtSendCode").GetComponent<Text>());
			cover.Until(() => Player.Dump().Contains("txtContent \"Code sent. Please check your phone.\""), "the code sent tip");

			Type(panel, "inputsRegister21", CodeSentTo("13800138000"));
			// The two password fields must match. They give the bound phone its password.
			Type(panel, "inputsRegister22", "chosen12");
			Type(panel, "inputsRegister23", "chosen12");
			panel.OnClickAccountRegister2(panel.transform.Find("togIsAgree").GetComponent<Toggle>());
			cover.Until(() => Player.Dump().Contains("txtContent \"Phone bound!\""), "the bound tip");

			// the account server takes the bound phone with the password chosen in the tab
			string answer = null;
			// Login answers through one of two callbacks. The error path turns the code into its
			// message with Code2Msg, so a failure shows in the assertion text.
			SDK.Instance.Login("13800138000", "chosen12", (uid, key) => answer = "logged in", err => answer = SDK.Code2Msg(err));
			cover.Until(() => answer != null, "the login's answer");
			Assert.Equal("logged in", answer);
		}
	}
}
