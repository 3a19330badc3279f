using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Jobs of jobs-2.md left after session 4: the social notices' stamina rows (a gift received, a gift
/// waiting for a return), as the account returner, whose friends' data holds both.
/// </summary>
[Collection("engine")]
public class JobsMission2Tests
{
	static T Panel<T>() where T : Object
	{
		return Object.FindObjectOfType<T>();
	}

	static string[] Rows()
	{
		return Object.FindObjectsOfType<Social_Notice_Item>().Where(i => i.gameObject.activeInHierarchy)
			.Select(i => i.transform.Find("txt_fight").GetComponent<Text>().text).ToArray();
	}

	[Fact]
	public void SocialNotices_CollectingAGiftAndReturningOneSendEachRowsId_AndEmptyTheList()
	{
		using (MainCity city = new MainCity("returner"))
		{
			city.OpenUI("Social");
			city.Until(() => DataPort.social.isInitData && Panel<SocialFD>() != null, "the friends' data");
			city.Frames(2);
			Panel<SocialFD>().display(3);
			city.Frames(2);
			Assert.Equal(new[] { "34035", "Sent you stamina x3" }, Rows().OrderBy(r => r));

			Object.FindObjectsOfType<Social_Notice_Item>().First(i => i.SocialNoticeDataI.usan != null).OnClickGetAction();
			city.Until(() => Rows().Length == 1, "the gift's row to go");
			Assert.Equal("83001", (string)city.LastCommand("Social.getAction")["ids"]);
			Assert.Contains("pageFooter \"Collected today: 2/10\"", city.Screen());

			Panel<Social_Notice_Item>().OnClickSendAction();
			city.Until(() => city.Screen().Contains("txtContent \"34021\""), "the return's tip");
			Assert.Equal("10002", (string)city.LastCommand("Social.sendAction")["fids"]);
			Assert.Empty(Rows());
			Assert.Contains("txtNoticeRecord \"\"", city.Screen());
		}
	}
}
