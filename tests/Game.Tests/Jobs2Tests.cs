using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The jobs of jobs-2.md from the main city: each panel opens through MainController.OpenUI, shows
/// the player's data, and what its button calls sends the command and shows the reply.
/// </summary>
[Collection("engine")]
public class Jobs2Tests
{
	static T Panel<T>() where T : Object
	{
		return Object.FindObjectOfType<T>();
	}

	// what the button's listener does when the player presses it
	static void Press(Component panel, string button)
	{
		panel.transform.Find(button).GetComponent<Button>().onClick.Invoke();
	}

	[Fact]
	public void UseAnItemFromItsTip()
	{
		using (MainCity city = new MainCity())
		{
			User_item box = DataPort.item.GetAllUserByType(new[] { 1 }).Find(x => x.iid == 1101);
			city.OpenUI("TipUseGet", box);
			Assert.Contains("txt_name \"Gold box\"", city.Screen());

			Panel<TipUseGet>().ClickUse();
			city.Until(() => Panel<TipManage>() != null, "the awards popup");
			city.Frames(5);

			Assert.Equal(2, (int)city.LastCommand("Item.UseOne")["id"]);
			Assert.Contains("txtName \"Gold x100\"", city.Screen());
			Assert.Equal(2, box.num);
		}
	}

	[Fact]
	public void ReadAMailAndTakeItsPrize()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("Mail");
			city.Until(() => Panel<Mail.Script.MailItem>() != null, "the mail list");
			Assert.Contains("txt_Title \"Welcome\"", city.Screen());

			Press(Panel<Mail.Script.MailItem>(), "btn_readMail");
			city.Frames(2);
			Assert.Contains("txt_Content \"Welcome, take this gold.\"", city.Screen());
			Press(Panel<Mail.Script.MailDetail>(), "Btn_GetMail");
			city.Until(() => Panel<TipManage>() != null, "the awards popup");
			city.Frames(5);

			Assert.Equal(1, (int)city.LastCommand("Mail.getPrize")["id"]);
			Assert.Contains("txtName \"Gold x500\"", city.Screen());
			Assert.Equal(2, DataPort.mail.user_mail[0].status);
		}
	}
}
