using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The main city's travel and navigation of jobs-2.md Q (and the marquee and chat marks of S and T): the farm and
/// back, the side menu, the coming feature's trailer, the Facebook page.
/// </summary>
[Collection("engine")]
public class JobsCityTests
{
	[Fact]
	public void CityFarmTravel_TheCityLandmarkInTheFarm_LeavesItForTheTown()
	{
		using (MainCity city = new MainCity())
		{
			MainController.instance.OnClickEnterFarm();
			city.Until(() => FarmScene.instance != null && UIViewManager.FindPanel("Farm.Menu") != null, "the farm");
			city.Frames(10);
			MainController.instance.onClickCity();
			city.Until(() => GameObject.Find("scene_1") != null && MainController.instance != null, "the town");
			city.Frames(10);
			Assert.Null(FarmScene.instance);
			Assert.Contains("ncpName \"[Elder Mo]\"", city.Screen());
			Assert.Contains("MainTop", city.Screen());
		}
	}

	[Fact]
	public void SideMenu_TheDressUpButton_HidesTheMenuAndOpensTheWardrobe()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("Menu");
			Panel_Menu menu = MainCity.Panel<Panel_Menu>();
			Assert.Contains("btnDressUp [Button]", city.Screen());
			menu.OnClickBtn("DressUp");
			city.Until(() => MainCity.Panel<DressUpController>() != null, "the wardrobe");
			city.Frames(10);
			// hidden, the menu's view goes (UIViewDestroyer)
			Assert.True(menu == null);
			Assert.Equal(ViewState.Show, UIViewManager.FindPanel("DressUp").viewState);
		}
	}

	[Fact]
	public void FeatureTrailer_ATouch_ShowsTheNextLevelsFeaturesAndTheChosenOnesInfo()
	{
		using (MainCity city = new MainCity())
		{
			MainFuncTrailer trailer = MainCity.Panel<MainFuncTrailer>();
			Assert.Equal("Sky arena", MainCity.Text(trailer, "txt_name"));
			Assert.Equal("Opens at level 15", MainCity.Text(trailer, "txt_lv"));
			trailer.onClick();
			city.Until(() => MainCity.Panel<TipFuncTrailer>() != null, "the coming features");
			city.Frames(5);
			TipFuncTrailer tip = MainCity.Panel<TipFuncTrailer>();
			TipFuncTrailerCell[] cells = tip.GetComponentsInChildren<TipFuncTrailerCell>();
			Assert.Equal(new[] { "Sky arena", "Dragon nest" }, cells.Select(c => MainCity.Text(c, "txt_name")));
			cells[1].OnClick();
			Assert.Equal("Raid the dragon's nest for its eggs", MainCity.Text(tip, "txt_info"));
			Assert.Equal("Dragon nest", MainCity.Text(tip, "txt_name"));
		}
	}

	[Fact]
	public void Marquee_ScrollsTheScheduledNotice_AndItsRepeatGoesToTheSystemChannel()
	{
		using (MainCity city = new MainCity())
		{
			const string notice = "[Notice] Double drops in the campaign until midnight!";
			Transform text = Note.NoteInstance.transform.Find("main/txtMain");
			city.Until(() => text.GetComponent<UnityEngine.UI.Text>().text == notice, "the notice");
			float x = text.GetComponent<RectTransform>().anchoredPosition.x;
			city.Frames(5);
			Assert.True(text.GetComponent<RectTransform>().anchoredPosition.x < x);
			// the repeat, due within the notice's breakTime (60 s)
			city.Until(() => DataPort.chat.sysChat != null && DataPort.chat.sysChat.Count > 0, "the repeat");
			Assert.Equal(notice, DataPort.chat.sysChat.Single().msg);
		}
	}
}
