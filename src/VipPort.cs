/*
 * Exposes VIP data: the base_vip table, loaded once and cached, and the user's VIP record from
 * JSON. From these it derives the current VIP level, whether any reward is still unclaimed, and
 * the lowest VIP level that grants a given reward. Load raises onValueChange only on updates after
 * the first.
 */
using LitJson;
using System;
using System.Collections.Generic;
using System.Linq;
public class VipPort
{
	private List<Base_vip> listBase;
	public User_vip userVipPower;
	private int vipLvMax = 15;
	public event Action<User_vip> onValueChange;
	public VipPort()
	{
	}
	~VipPort()
	{
		this.onValueChange = null;
	}
	public List<Base_vip> ListBase
	{
		get
		{
		if (this.listBase == null)
			{
				// The "1" filter selects every row of base_vip.
				this.listBase = Singleton.Instance.DBH.SelectDB<Base_vip>("base_vip", "1", string.Empty);
			}
			return this.listBase;
		}
	}

	public Base_vip SelectFirstBase(int lv)
	{
		return ListBase.Find(new Predicate<Base_vip>((Base_vip p) => { return p.lv == lv; }));
	}
	public Base_vip SelectFirstBaseSoulSP(int soulSP)
	{
		// Returns the first row, in table order, whose soulSP is strictly greater than the
		// argument, or null.
		return ListBase.Find(new Predicate<Base_vip>((Base_vip p) => { return p.soulSP > soulSP; })); 
	}
	private void OnDestroy()
	{
		this.listBase = null;
	}
	public void Load(JsonData jsonData)
	{
		if (this.userVipPower == null)
		{
			this.userVipPower = new User_vip(jsonData);
			return;
		}
		this.userVipPower.SetData(jsonData);
		if (this.onValueChange != null)
		{
			this.onValueChange(this.userVipPower);
		}
	}
	public bool CanReceiveAwards()
	{
		bool flag = false;
		int key = this.VipLv();
		string[] isGet = this.userVipPower.isGet;
		// Only the first flags, up to the VIP level, are checked, and "0" marks one as unclaimed.
		// For example, level 3 with flags ["1","0","1","1"] returns true. A level larger than the
		// flag count returns false.
		if (key <= isGet.Length)
		{
			for (int i = 0; i < key; i++)
			{
				if (isGet[i].Equals("0"))
				{
					flag = true;
					break;
				}
			}
		}
		return flag;
	}

	public int VipLv()
	{
		int vipLv = 0;
		// The current level is derived from the row for the next level. For example, vip 3 with a
		// level-4 row gives 3. When no next row exists, the lv of the row at vipLvMax (15) is
		// returned instead.
		Base_vip b = Singleton.Instance.DBH.SelectFirstDB<Base_vip>("base_vip", "lv = " + (DataPort.user.data.vip +1), string.Empty);
		if (b == null)
		{
			Base_vip maxVip = DataPort.vip.SelectFirstBase(this.vipLvMax);
			vipLv = maxVip.lv;
			return vipLv;
		}
		vipLv = b.lv - 1;
		return vipLv;
	}

	public int AwardInVipLv(string award)
	{
		List<Base_vip_power> vipLv = Singleton.Instance.DBH.SelectDB<Base_vip_power>("base_vip_power", "1 ORDER BY lv", string.Empty);
		for (int i = 0; i < vipLv.Count; i++)
		{
			// Rows are sorted by lv, so the lowest granting level is returned. Award entries are
			// comma-separated, and only the part before ':' is compared. The result is 0 when no
			// row grants the award.
			string[] awards = vipLv[i].award.ToArray(',', true, true);
			for (int j = 0; j < awards.Length; j++)
			{
				if (award.Equals(awards[j].ToArray(':', true, true)[0]))
				{
					return vipLv[i].lv;
				}
			}
		}
		return 0;
	}

	public void Destroy()
	{
		this.onValueChange = null;
	}
}
