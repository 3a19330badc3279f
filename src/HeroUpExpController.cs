using UnityEngine;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Hero exp view: the exp potions the player owns, fed to the hero one by one on its own copy of
/// the hero (see HeroUpExpBottle). The potions used are sent to the server when the view closes.
/// </summary>
public class HeroUpExpController : UIViewController<User_pet>
{
	public static HeroUpExpController Instance;

	public HeroExpProg expProg;
	[SerializeField]
	private HeroUpExpBottle[] bottles;

	/// <summary>
	/// Potions fed since the view opened, by item id (iid).
	/// </summary>
	private Dictionary<int, int> used = new Dictionary<int, int>();
	private Dictionary<HeroUpExpBottle, int> bottleItem = new Dictionary<HeroUpExpBottle, int>();
	private int shownLv;

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
	}

	public override void UpdateUI()
	{
		base.UpdateUI();
		used.Clear();
		bottleItem.Clear();
		shownLv = GetCurLv();
		expProg.Data = data;
		List<User_item> items = DataPort.item.GetAllExpBottle();
		for (int i = 0; i < bottles.Length; i++)
		{
			bottles[i].userPet = data;
			bottles[i].onAddExp = OnBottleAddExp;
			User_item item = i < items.Count ? items[i] : null;
			if (item != null)
			{
				bottleItem[bottles[i]] = item.iid;
			}
			bottles[i].Data = item;
		}
	}

	void OnBottleAddExp(HeroUpExpBottle bottle)
	{
		int iid;
		if (bottleItem.TryGetValue(bottle, out iid))
		{
			int n;
			used.TryGetValue(iid, out n);
			used[iid] = n + 1;
		}
		expProg.Data = data;
	}

	/// <summary>
	/// Total exp of the hero: its level's cumulative exp plus the exp it has in that level.
	/// </summary>
	int TotalExp(Base_exp bexp)
	{
		return (data.IsRole() ? bexp.exp2 : bexp.pexp2) + data.exp;
	}

	/// <summary>
	/// The level the fed exp reaches.
	/// </summary>
	public int GetCurLv()
	{
		if (data == null)
		{
			return 0;
		}
		bool isRole = data.IsRole();
		Base_exp bexp = DataPort.pet.ListBaseExp.Find(d => d.lv == data.lv);
		if (bexp == null)
		{
			return data.lv;
		}
		int total = TotalExp(bexp);
		Base_exp next = DataPort.pet.ListBaseExp.Find(d => (isRole ? d.exp2 : d.pexp2) > total && d.lv <= GameConfig.PET_LV_MAX + 1);
		return next == null ? GameConfig.PET_LV_MAX : next.lv - 1;
	}

	/// <summary>
	/// True when no more exp can be fed: the hero is at the top level, or a partner is at the
	/// main role's level with its exp full.
	/// </summary>
	public bool checkLvMax()
	{
		int lv = GetCurLv();
		if (lv >= GameConfig.PET_LV_MAX)
		{
			return true;
		}
		if (data.IsRole() || lv < DataPort.user.Role.lv)
		{
			return false;
		}
		Base_exp bexp = DataPort.pet.ListBaseExp.Find(d => d.lv == data.lv);
		Base_exp cap = DataPort.pet.ListBaseExp.Find(d => d.lv == DataPort.user.Role.lv + 1);
		return bexp == null || cap == null || TotalExp(bexp) >= cap.pexp2 - 1;
	}

	/// <summary>
	/// True once when the fed exp has reached a new level since the last check.
	/// </summary>
	public bool ChectUpLv()
	{
		int lv = GetCurLv();
		if (lv > shownLv)
		{
			shownLv = lv;
			return true;
		}
		return false;
	}

	protected override void OnBeforeHide()
	{
		base.OnBeforeHide();
		if (used.Count == 0 || data == null)
		{
			return;
		}
		List<string> items = new List<string>();
		foreach (KeyValuePair<int, int> kv in used)
		{
			items.Add(kv.Key + ":" + kv.Value);
		}
		used.Clear();
		JsonData jd = new JsonData();
		jd["pid"] = data.pid;
		jd["items"] = string.Join(",", items.ToArray());
		SocketController.api("Pet.AddExp", jd, (JsonData j) => { });
	}

	void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}
}
