using System;
using System.Collections.Generic;

/// <summary>
/// Pet row. The skill lists, AI type and rune list are all resolved lazily and cached on first
/// read.
/// </summary>
[Serializable]
public class Base_pet
{
    /// <summary>
    /// AIAtkType cannot be null, so this flag records whether _AI has been loaded.
    /// </summary>
    bool isSetAI = false;
    AIAtkType _AI;
    List<Base_skill> _skills;
    List<Base_skill> _listAtk;
    List<float> _runeChaneList;

    public Base_pet()
	{
	}

    [SimpleSQL.PrimaryKey]
    public int id { set; get; }
    /// <summary>
    /// 品质 /通用品质列表
    /// </summary>
    public int quality { set; get; }
	/// <summary>
	/// 职业 /通用职业列表
	/// </summary>
	public int career { get; set; }
    /// <summary>
    /// 名字
    /// </summary>
    public string name { set; get; }
	/// <summary>
	/// 领导力
	/// </summary>
	public int lead { get; set; }
    /// <summary>
    /// 生命值
    /// </summary>
    public float hp { set; get; }

    /// <summary>
    /// 战斗攻击
    /// </summary>
    public float attack { set; get; }

    /// <summary>
    /// 物防
    /// </summary>
    public float pDef { set; get; }

    /// <summary>
    /// 脉防
    /// </summary>
    public float mDef { set; get; }

    /// <summary>
    /// 生命值
    /// </summary>
    public float hpAdvanceRate { set; get; }

    /// <summary>
    /// 战斗攻击
    /// </summary>
    public float attackAdvanceRate { set; get; }

    /// <summary>
    /// 物防
    /// </summary>
    public float pDefAdvanceRate { set; get; }

    /// <summary>
    /// 脉防
    /// </summary>
    public float mDefAdvanceRate { set; get; }

    /// <summary>
    /// 命中值
    /// </summary>
    public float hitRate { set; get; }
    /// <summary>
    /// 闪避值
    /// </summary>
    public float missRate { set; get; }

    /// <summary>
    /// 暴击 几率
    /// </summary>
    public float critRate { set; get; }

    /// <summary>
    /// 物理伤害
    /// </summary>
    public float physical { set; get; }
	/// <summary>
	/// 战斗回复主动技能
	/// </summary>
	public float hitRecover { get; set; }
	/// <summary>
	/// 战斗回复主动技能时间
	/// </summary>
	public float hitRecoverT { get; set; }
	/// <summary>
	/// 暴击伤害
	/// </summary>
	public float critDamageRate { get; set; }
	/// <summary>
	/// 暴击伤害减免
	/// </summary>
	public float critReductionRate { get; set; }

	/// <summary>
	/// 汲取系数
	/// </summary>
	public float drawnRatio { get; set; }
	/// <summary>
	/// 被动技能
	/// </summary>
	public string skill { get; set; }

    /// <summary>
    /// 被动技能 排序
    /// </summary>
    public List<Base_skill> skills
    {
        // Built once. A null or empty skill string gives an empty list. Ids with no Base_skill row
        // are skipped. The result is sorted by sort ascending; List.Sort is unstable, so rows with
        // equal sort values can come in any order.
        get
        {

            if (_skills == null)
            {
                _skills = new List<Base_skill>();
                if (skill != null && !skill.Equals(string.Empty))
                {
                    string[] strs = skill.ToArray(',', true);
                    for (int i = 0; i < strs.Length; i++)
                    {
                        // int.Parse throws if any piece is not a number.
                        Base_skill sd = Singleton.Instance.DBH.GetBaseData<Base_skill>(int.Parse(strs[i]));
                        if (sd != null)
                            _skills.Add(sd);
                    }
                    _skills.Sort(
                    (Base_skill x, Base_skill y) =>
                    {
                        return x.sort.CompareTo(y.sort);
                    }                
                    );
                }
            }
            return _skills;
        }
    }
	/// <summary>
	/// 主动技能
	/// </summary>
	public string attacks { get; set; }

	/// <summary>
	/// 主动技能
	/// </summary>
	public List<Base_skill> listAtks
	{
		// Built once like skills, but kept in the order of the attacks string without sorting.
		get
		{
			if (_listAtk == null)
			{
				_listAtk = new List<Base_skill>();
				if (attacks != null && !attacks.Equals(string.Empty))
				{
					string[] strs = attacks.ToArray(',', true);
					for (int i = 0; i < strs.Length; i++)
					{
						Base_skill sd = Singleton.Instance.DBH.GetBaseData<Base_skill>(int.Parse(strs[i]));
						if (sd != null)
							_listAtk.Add(sd);
					}
				}
			}
			return _listAtk;
		}
	}
    /// <summary>
    /// 移动
    /// </summary>
    public float mov { set; get; }

    /// <summary>
    /// ai 视野距离
    /// </summary>
    public float viewDis { set; get; }

    /// <summary>
    /// 攻击关注距离
    /// </summary>
    public float focusDis { set; get; }

    /// <summary>
    /// 转化消耗
    /// </summary>
    public int need { set; get; }

    /// <summary>
    /// ai 战斗属性
    /// </summary>
    public int ai { set; get; }

    /// <summary>
    /// 仙豆品质
    /// </summary>
    public string info { set; get; }

    /// <summary>
    /// 图片名字
    /// </summary>
    public string urlPic { set; get; }

    /// <summary>
    /// swf名字
    /// </summary>
    public string urlSwf { set; get; }

	/// <summary>
	/// 排序
	/// 0 | N/A 
	//	 * 1 | 抽卡提示图和宠物介绍图 
	//	 * 2 | 抽卡提示图 
	//	 * 9 | 完全不可见 
	//	 * 10| 订制不可见, 抽卡可见
	/// </summary>
	public int status { get; set; }

	public int card { get; set; }

	/// <summary>
	/// 兽台類型
	/// 1.初始扭蛋 2.精英扭蛋 3.低价扭蛋 4.高價扭蛋 5.巴魔塔 6.精靈神殿 7.九界訂製 8.阿雷斯遺跡 9.特殊招萌 10.史萊姆島朵朵 11.夏日活動扭蛋 12.本服活動扭蛋 13，平常刷怪友情宠物 14，新手期后期刷怪宠物 15 20龙(成长线特殊处理)
	/// 16 膨胀娃娃蛋 17新手期刷怪宠物
	/// 18第三章开始后替换为17 可无限制获取宠物
	/// </summary>
	public int type { get; set; }

	/// <summary>
	/// 获取途径ID
	/// </summary>
	public string source { get; set; }

	/// <summary>
	/// 获取途径跳转ID
	/// </summary>
	public string sourceJump { get; set; }

	/// <summary>
	/// 宠物排序
	/// </summary>
	public int sortId { get; set; }

	/// <summary>
	/// 缘份
	/// </summary>
	public string fettersid{ get; set; }

	/// <summary>
	/// 克制
	/// </summary>
	public string restraintid{ get; set; }

    /// <summary>
    /// 战斗属性
    /// </summary>
    public AIAtkType AI
    {
        // Loads the base_ai row whose id equals ai and parses its key as an AIAtkType name or
        // number. The flag is set before the lookup, so if the lookup throws, later reads return
        // the stored value without retrying.
        get
        {
            if (isSetAI)
            {
                return _AI;
            }
            else
            {
                isSetAI = true;
                Base_ai ai = Singleton.Instance.DBH.SelectFirstDB<Base_ai>("base_ai", "id=" + this.ai, string.Empty);
                string temp = ai.key;
                _AI = (AIAtkType)(int)Enum.Parse(typeof(AIAtkType), temp.ToString());
                return _AI;
            }
        }
    }

	/// <summary>
	/// 佛珠吸收系数
	/// </summary>
	public string runeChane{ get; set; }

	/// <summary>
	/// 佛珠吸收系数 List
	/// </summary>
	public List<float> runeChaneList
	{
		// Built once. Every piece must parse as a float, or the read throws.
		get
		{
			if(_runeChaneList == null)
			{
				_runeChaneList = new List<float>();
				string[] strs = runeChane.ToArray(',', true);
				for (int i = 0; i < strs.Length; i++)
				{
					_runeChaneList.Add( float.Parse(strs[i]));
				}
			}
			return _runeChaneList;
		}
	}
}
