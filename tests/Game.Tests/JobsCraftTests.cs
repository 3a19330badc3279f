/*
 * Checks crafting from the bag and the login form's own checks. The smith account merges a
 * material in the bag through its Merge button; Composite.SynthesisEquip must carry the item id,
 * and the reward tip and the updated bag and equipment are then read. The login test starts its
 * own host and player without a saved login, types too-short values into the form and expects two
 * different tips with nothing reaching the game server. Its finally block undoes every global it
 * changed, whatever the outcome.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Crafting and the login form's own paths: each screen opens as the player opens it and what its
/// buttons call sends the command and shows the result.
/// </summary>
[Collection("engine")]
public class JobsCraftTests
{
	static void Tap(Transform t)
	{
		// A PointerEventData without an event system is enough for a handler that only needs the
		// call.
		t.GetComponent<IPointerClickHandler>().OnPointerClick(new PointerEventData(null));
	}

	[Fact]
	public void BagCraft_SmithsTwelveShardsMakeTheDragonBlade_TheRewardTipShowsIt()
	{
		using (MainCity city = new MainCity("smith"))
		{
			city.OpenUI("Bag");
			Object.FindObjectOfType<Panel_Bag>().OnClickMaterial();
			city.Frames(2);
			Transform merge = Object.FindObjectOfType<Cell_BagCount>().transform.Find("buttons0");
			// The material cell's first button must be shown and read "Merge" before it is tapped.
			Assert.True(merge.gameObject.activeSelf);
			Assert.Equal("Merge", merge.Find("txt").GetComponent<Text>().text);
			Tap(merge);
			city.Until(() => city.LastCommand("Composite.SynthesisEquip") != null, "Composite.SynthesisEquip");
			// The merge request names the shard item 89001; afterwards 2 of those shards are left
			// and equipment 89002 is owned.
			Assert.Equal(89001, (int)city.LastCommand("Composite.SynthesisEquip")["iid"]);
			city.Until(() => city.Screen().Contains("txtName \"Dragon blade x1\""), "the reward tip");
			Assert.Equal(2, DataPort.item.GetUserBag(89001).num);
			Assert.Contains(DataPort.equip.GetAllUserEquip(), e => e.eid == 89002);
		}
	}

	[Fact]
	public void LoginForm_ShortNameThenShortPassword_RefusedBeforeTheAccountServer()
	{
		// The persistent data path is saved first so the finally block can put it back.
		string persistent = System.Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
		Player.Reset();
		GameStatics.Restore();
		AssetBundles.AssetBundleManager.ResetAssetBundleManagerInfo();
		// a new user's machine: no saved login
		System.Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", null);
		Host host = new Host();
		try
		{
			host.Start();
			com.pelsalio.starutil.StarUtil.Reload();
			Singleton.CreatBg();
			UnityEngine.SceneManagement.SceneManager.LoadScene(SceneTable.Register());
			// Up to 2000 frames, stepping clips too, are allowed for the Account.Init view to
			// appear.
			for (int i = 0; i < 2000 && !Player.Dump().Contains("Account.Init"); i++)
			{
				Player.Frame();
				Clips.Step();
			}

			const string form = "UIViewManager/Account.Login";
			Commands.Run("type " + form + "/inputsLogin/0 pla", Player.Frame);
			Commands.Run("type " + form + "/inputsLogin/1 secret1", Player.Frame);
			Commands.Run("call Cover Cover.OnClickAccountLogin " + form + "/togIsAgree", Player.Frame);
			Player.Frame();
			// The name "pla" is rejected first, with the cover text 49.
			Assert.Contains("txtContent \"" + LanguageCoverData.GetCover(49) + "\"", Player.Dump());

			// The wait lets the first tip go before the second attempt.
			Commands.Run("wait 3", Player.Frame);
			Commands.Run("type " + form + "/inputsLogin/0 player1", Player.Frame);
			Commands.Run("type " + form + "/inputsLogin/1 secre", Player.Frame);
			Commands.Run("call Cover Cover.OnClickAccountLogin " + form + "/togIsAgree", Player.Frame);
			Player.Frame();
			// With a valid name, the password "secre" is rejected with the cover text 50, a
			// different tip.
			Assert.Contains("txtContent \"" + LanguageCoverData.GetCover(50) + "\"", Player.Dump());
			Assert.NotEqual(LanguageCoverData.GetCover(49), LanguageCoverData.GetCover(50));
			// Both refusals happen in the client, so the game server has received nothing; its
			// list is read under its lock.
			lock (host.game.Received)
				Assert.Empty(host.game.Received);
		}
		finally
		{
			Player.Reset();
			GameStatics.Restore();
			AssetBundles.AssetBundleManager.ResetAssetBundleManagerInfo();
			host.Dispose();
			System.Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", persistent);
			com.pelsalio.starutil.StarUtil.Reload();
		}
	}
}
