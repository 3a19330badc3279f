/*
 * Drives the main city's VIP, artifact, mail, guild, social and world boss panels through their
 * handlers. Each test checks the command the handler sends and what the screen shows afterwards.
 * Every test builds its own MainCity and disposes it when its using block ends, so panels and
 * replies never carry from one test to the next. The drifter tests depend on that account's stored
 * state, and the VIP gift test first pays drifter up to VIP 1 as the city opens. Until waits on a
 * labelled condition, Screen gives the visible texts as name and quoted value pairs, and
 * LastCommand gives the latest payload sent under a command name.
 */
using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The VIP level gift and the way to recharge, an artifact's star level-up, claiming all mail and deleting a
/// mail, the guild search, stamina to every friend, the world boss's rank prizes. The account drifter (a
/// tier-2 Sun disk, its own mailbox and social notices: "Main.test.accounts" and "Main.test.replies" in
/// gameserver.json) plays the states they need; the VIP gift's test makes it VIP 1 itself.
/// </summary>
[Collection("engine")]
public class JobsVipMailTests
{
	[Fact]
	public void VipGift_TheLowestUnclaimedLevelIsClaimed_ThenThePanelMovesToTheNextLevel()
	{
		// drifter at VIP 1, no level gift claimed: this test's own, as no stored account has a VIP level
		using (MainCity city = new MainCity("drifter", game => game.Pay("drifter", "{\"user\": {\"vip\": 1}}")))
		{
			city.OpenUI("VIP");
			VipView view = Object.FindObjectOfType<VipView>();
			Button receive = view.transform.Find("m_ReceiveButton").GetComponent<Button>();
			// The button has to start out live so that the check at the end proves the claim
			// greyed it.
			Assert.True(receive.interactable);
			view.ReceiveButton();
			// isGet[0] becomes "1" only once the server's reply has been applied, so the later
			// checks run after the reply and not just after the click.
			city.Until(() => DataPort.vip.userVipPower.isGet[0] == "1", "the claimed gift");
			city.Until(() => city.Screen().Contains("txtName \"Gold x1000\""), "the reward tip");
			// pIndex 1 is the lowest unclaimed level, which is the only one an account at VIP 1
			// can take.
			Assert.Equal(1, (int)city.LastCommand("Vip.GetVipPrize")["pIndex"]);
			// The panel has moved on to the next level's gift, whose amount differs from the 1000
			// just claimed.
			Assert.Contains("txtNum \"2,000\"", city.Screen());
			// With VIP 1's gift taken and no higher level reached, nothing is left to claim.
			Assert.False(receive.interactable);
		}
	}

	[Fact]
	public void ArtifactStar_TheNextStarIsLit_AndTheDiskMovesToTheStarAfterIt()
	{
		using (MainCity city = new MainCity("drifter"))
		{
			city.OpenUI("SuperEquip");
			// The disk is looked up only after the five frames, once the tab has built it.
			Object.FindObjectOfType<SuperEquipController>().OnClickSelectTab(2);
			city.Frames(5);
			SuperEquipDisk disk = Object.FindObjectOfType<SuperEquipDisk>();
			// The disk shows 60% before the upgrade and 50% after it, and the wait below uses that
			// change to detect the move to the next star.
			Assert.Contains("txt_succeed \"Success rate: 60%\"", city.Screen());
			disk.OnClickBtnUpgrade();
			city.Until(() => city.Screen().Contains("txt_succeed \"Success rate: 50%\""), "the second star");
			Assert.Equal(1, (int)city.LastCommand("Artifact.artifact_star_lvup")["aid"]);
			// The reply updates the stored artifact as well as the screen.
			Assert.Equal(1, DataPort.artifact.queueNotSort.Single(a => a.aid == 1).sort);
			// The next star's cost line shows 0 held against 1 needed, wrapped in a colour tag.
			Assert.Contains("txt_num \"<color=#ff0000ff>0</color>/1\"", city.Screen());
		}
	}

	[Fact]
	public void MailClaimAll_TakesEveryNewMailsPrize_ThenTheButtonGreys()
	{
		using (MainCity city = new MainCity("drifter"))
		{
			city.OpenUI("Mail");
			// The button is found under the open Mail component's own transform, not by a
			// scene-wide search.
			Button all = Object.FindObjectOfType<Mail.Script.Mail>().transform.Find("Btn_OneKeyGet").GetComponent<Button>();
			Assert.True(all.interactable);
			all.onClick.Invoke();
			city.Until(() => city.Screen().Contains("txtName \"Spar x20\""), "the reward tip");
			// ids lists the mails with prizes in the order "2,1", so reordering the list would
			// change this string.
			Assert.Equal("2,1", city.LastCommand("Mail.oneKeyGet")["ids"].ToString());
			Assert.Contains("txtName \"Gold x500\"", city.Screen());
			// Mail 3 had already been taken before the claim and is also 2 here, so 2 marks a
			// taken mail.
			Assert.All(DataPort.mail.user_mail, m => Assert.Equal(2, m.status));
			Assert.False(all.interactable);
		}
	}

	[Fact]
	public void MailDelete_ATakenMailIsDeleted_AndLeavesTheList()
	{
		using (MainCity city = new MainCity("drifter"))
		{
			city.OpenUI("Mail");
			// Single fails the test if mail 3 appears twice or not at all.
			Mail.Script.MailItem taken = Object.FindObjectsOfType<Mail.Script.MailItem>().Single(m => m.UserMail.id == 3);
			taken.DisplayDetail();
			city.Frames(2);
			Button del = Object.FindObjectOfType<Mail.Script.MailDetail>().transform.Find("Btn_Del").GetComponent<Button>();
			Assert.True(del.interactable);
			del.onClick.Invoke();
			// !taken uses Unity's destroyed-object check: the item turns false once its GameObject
			// is destroyed as the list drops it.
			city.Until(() => city.LastCommand("Mail.delete") != null && !taken, "the mail deleted");
			Assert.Equal(3, (int)city.LastCommand("Mail.delete")["id"]);
			// The mail stays in user_mail with status 3, so deleting sets a status and does not
			// remove the record.
			Assert.Equal(3, DataPort.mail.user_mail.Single(m => m.id == 3).status);
			// The two remaining list items are the other mails, counted by their instance name.
			Assert.Equal(2, Object.FindObjectsOfType<Mail.Script.MailItem>().Count(m => m.name.StartsWith("new Mail Item")));
		}
	}

	[Fact]
	public void GuildSearch_ByItsId_OpensTheFoundGuildsCard()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("GuildMain");
			Guild_List list = Object.FindObjectOfType<Guild_List>();
			// OnClickSearch reads the id from this input, so its text is set directly.
			list.transform.Find("txtID").GetComponent<InputField>().text = "301";
			list.OnClickSearch();
			city.Until(() => Object.FindObjectOfType<Guild_ApplyInfo>() != null, "the guild's card");
			// The two frames let the card fill its texts before they are read.
			city.Frames(2);
			Assert.Equal(301, (int)city.LastCommand("Guild.search")["id"]);
			string screen = city.Screen();
			// The two spaces between the name and the level belong to the card's format.
			Assert.Contains("txtName \"Dawn  Lv.2\"", screen);
			Assert.Contains("txtID \"Guild ID: 301\"", screen);
			Assert.True(Object.FindObjectOfType<Guild_ApplyInfo>().transform.Find("btnApply").GetComponent<Button>().interactable);
		}
	}

	[Fact]
	public void SocialStaminaAll_SendsToTheFriendsNotSentTo_ThenTheirButtonsGrey()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("Social");
			Social_MyFriends friends = Object.FindObjectOfType<Social_MyFriends>();
			// Single proves exactly one friend row has btn_action live before the send.
			Button rival = friends.GetComponentsInChildren<Button>().Single(b => b.name == "btn_action");
			Assert.True(rival.interactable);
			friends.oneKeySendAction();
			city.Until(() => city.Screen().Contains("txtContent \"Stamina sent to your friends\""), "tip 34013");
			// fids holds only 10002, the one friend not already sent stamina.
			Assert.Equal("10002", city.LastCommand("Social.sendAction")["fids"].ToString());
			// The row is looked up again instead of reusing rival, so the check holds whether the
			// row was rebuilt or only updated.
			Assert.False(friends.GetComponentsInChildren<Button>().Single(b => b.name == "btn_action").interactable);
		}
	}

	[Fact]
	public void WorldBossPrizes_ListEachRankBracketWithItsAwards()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("WorldBoss");
			Object.FindObjectOfType<WorldBossController>().OnClickPrize();
			// The wait is on the last bracket's label, and the ten extra frames let the other
			// cells lay out.
			city.Until(() => city.Screen().Contains("txtName \"Ranks 4-10\""), "the prize table");
			city.Frames(10);
			// Filtering on the clone name leaves out any cell not instantiated from the prefab.
			WorldBossPrizeCell[] brackets = Object.FindObjectsOfType<WorldBossPrizeCell>().Where(c => c.name == "prefabCell(Clone)").ToArray();
			// The three brackets are Rank 1, Ranks 2-3 and Ranks 4-10.
			Assert.Equal(3, brackets.Length);
			string screen = city.Screen();
			Assert.Contains("txtName \"Rank 1\"", screen);
			Assert.Contains("txtName \"Ranks 2-3\"", screen);
			Assert.Contains("txtNum \"5,000\"", screen);
		}
	}

	[Fact]
	public void VipRecharge_ClosesTheVipPanelAndOpensTheRechargeOffers()
	{
		using (MainCity city = new MainCity())
		{
			city.OpenUI("VIP");
			Object.FindObjectOfType<VipController>().ClickCharge();
			// The offers are up once an offer's price title shows.
			city.Until(() => city.Screen().Contains("title \"US$4.99\""), "the recharge offers");
			city.Frames(5);
			// FindObjectOfType skips inactive objects, so the VIP panel is destroyed or
			// deactivated.
			Assert.Null(Object.FindObjectOfType<VipController>());
		}
	}
}
