using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Jobs of jobs-1 and jobs-3 left open before: the title-obtained tip (as the account ranger, who holds two
/// titles it has not yet seen).
/// </summary>
[Collection("engine")]
public class JobsMisc2Tests
{
	[Fact]
	public void TitlePopup_UnseenTitles_ShowOneAfterAnother()
	{
		using (MainCity city = new MainCity("ranger"))
		{
			city.Until(() => city.Screen().Contains("text_title \"Valiant\""), "the first title's tip");
			Object.FindObjectOfType<TitleReceiveController>().OnClickClose();
			city.Until(() => city.Screen().Contains("text_title \"Treasure king\""), "the next title's tip");
			Assert.Equal(2, DataPort.title.user_title_manager.ListUserTitleData.FindAll(t => t.isGet == 0).Count);
		}
	}
}
