/*
 * Fills one world-boss ranking row from a WorldBossRank. Ranks 1 to 3 get a medal sprite and ranks
 * below 100 get plain text. From 100 up the rank goes in small text, capped at "500+". The row
 * then shows up to txtName.Length names with damage values, a formatted total, and a pet icon
 * looked up by roleId. The CommonCell icon is created once, reused by later SetContent calls, and
 * cleared in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using SimpleSQL;
using LitJson;

public class WorldBossCell : MonoBehaviour {
	[SerializeField]
	private GameObject objIcon = null;
	[SerializeField]
	private Image imgLeft = null;
	[SerializeField]
	private Image imgRankNum = null;
	[SerializeField]
	private Text[] txtName = null;
	[SerializeField]
	private Text[] txtHurt = null;
	[SerializeField]
	private Text txtHurtAll = null;
	[SerializeField]
	private Text txtRankNum = null;
	[SerializeField]
	private Text txtRankNumSmall = null;
	[SerializeField]
	private Sprite[] imgLeftSpr = null;
	[SerializeField]
	private Sprite[] imgRankNumSpr = null;

	CommonCell commonCell = null;
	Port_WorldBoss.WorldBossRank userWorldbossRank = null;
	Base_pet bp = null;
	
	public void SetContent(Port_WorldBoss.WorldBossRank _userWorldbossRank)
	{
		userWorldbossRank = _userWorldbossRank;
		// Each call first hides the medal (x scale 0) and blanks both rank texts. A reused cell
		// therefore shows only the branch chosen now.
		imgRankNum.gameObject.transform.SetLocalScaleX(0);
		txtRankNum.text = string.Empty;
		txtRankNumSmall.text = string.Empty;
		if(userWorldbossRank.rankNum >= 1 && userWorldbossRank.rankNum <= 3) //显示奖牌
		{
			imgRankNum.gameObject.transform.SetLocalScaleX(1);
			// Ranks 1 to 3 index the sprite arrays at rank minus one, so each array needs at least
			// three entries. A rank of 0 or below does not take this branch.
			imgRankNum.sprite = imgRankNumSpr[userWorldbossRank.rankNum - 1];
			imgLeft.sprite = imgLeftSpr[userWorldbossRank.rankNum - 1];
		}
		else if(userWorldbossRank.rankNum >= 100)
		{
			// 501 shows "500+", while 500 shows "500".
			if(userWorldbossRank.rankNum > 500)
			{
				txtRankNumSmall.text = "500+";
			}
			else
			{
				txtRankNumSmall.text = userWorldbossRank.rankNum.ToString();
			}
			imgLeft.sprite = imgLeftSpr[imgLeftSpr.Length-1];
		}
		else
		{
			// Ranks 4 to 99, and any rank of 0 or below, land here in the large text.
			txtRankNum.text = userWorldbossRank.rankNum.ToString();
			imgLeft.sprite = imgLeftSpr[imgLeftSpr.Length-1];
		}
		int tamp = 0;
		int tampMax =  txtName.Length;
		int marMax = userWorldbossRank.name.Count;
		// Slots past name.Count, or with an empty name, show "---". hurt is read at the same
		// index, so it needs an entry for each named slot.
		for   ( tamp  =   0 ; tamp < tampMax; tamp ++ )
		{
			if( tamp < marMax && !userWorldbossRank.name[tamp].Equals(string.Empty) )
			{
				txtName[tamp].text = userWorldbossRank.name[tamp];
				// Only the first slot replaces a hurt of "0" with "---"; later slots print it as
				// is.
				if(tamp == 0)
				{
					txtHurt[tamp].text = !userWorldbossRank.hurt[tamp].Equals("0") ? userWorldbossRank.hurt[tamp].ToString() : "---";
				}
				else
				{
					txtHurt[tamp].text = userWorldbossRank.hurt[tamp].ToString();
				}

			}
			else
			{
				txtName[tamp].text = "---";
				txtHurt[tamp].text = "---" ;
			}
		}
		// total is a numeric string. "0" shows "---"; otherwise it is parsed as a double and
		// formatted by Func.NumAddUint.
		txtHurtAll.text = !userWorldbossRank.total.Equals("0") ? Func.NumAddUint((double.Parse(userWorldbossRank.total)),true) : "---";
		bp = DataPort.pet.SelectFirstBase(userWorldbossRank.roleId);
		// With no base pet and no cell yet, the icon stays empty. An existing cell is still
		// refreshed, even when bp is null.
		if(bp != null && commonCell == null)
			commonCell = CommonCell.Create(objIcon.transform);
		if(commonCell != null)
		{
			CommonCellData data = new CommonCellData(bp,0);
			data.lv = userWorldbossRank.lv;
			commonCell.Data = data;
			commonCell.setStar(false);
		}
	}

	void OnDestroy()
	{
		if(commonCell != null)
		{
			commonCell.Clear();
		}
		commonCell = null;
	}

}
