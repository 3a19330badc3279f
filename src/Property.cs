/*
 * Holds a unit's twenty combat stats as public floats. Values are filled either by copying from
 * pet or enemy records, optionally scaled, or by parsing a JSON object whose keys are the field
 * names plus an optional suffix. Instances are combined with the +, - and * operators, clamped
 * with SetMin and scored through cached fight-power properties. The To... methods turn them into
 * localized display strings. Those methods share a static name cache that GetFieldName fills
 * lazily and Destroy clears. When JSON is kept, the display methods also list keys present in that
 * JSON even if their value is zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Unity serializes the public stat fields and the public _isUpRate flag of this class. The private
/// JSON state and the static caches are not serialized.
/// </summary>
[System.Serializable]
public class Property  {	
	/// <summary>
	/// Enemy records built with a negative hpR end up with PositiveInfinity here.
	/// </summary>
	public float hp;//生命
	public float attack;//攻击
	public float pDef;//物防
	public float mDef;//魔防
	public float critRate;//暴击几率
	/// <summary>
	/// No pet or enemy constructor sets this, so it only gets a value from JSON, Copy or the
	/// operators.
	/// </summary>
	public float critSub;//治疗暴击几率加成
	public float hitRate;//命中几率
	public float missRate;//闪避几率
	public float physical;//体魄 暂时不用
	public float hitRecover;//每秒回复生命值
	public float critDamageRate;//暴击伤害加成
	public float critReductionRate;//暴击伤害抵抗
	public float additionalDamage;//额外伤害
	public float damageReduction;//伤害减免
	public float reflexRate;//伤害反弹几率
	public float reflex;//反弹伤害
	/// <summary>
	/// cdRate, cd, moveSpd and atkSpeed are never emitted by the display methods below.
	/// </summary>
	public float cdRate;//指令冷却倍数
	public float cd;//指令冷却缩减
	public float moveSpd;//移动加速
	public float atkSpeed;//攻击速度

	/// <summary>
	/// When this is true on the right-hand operand of the Property * Property operator, each stat
	/// is multiplied by (1 + value) instead of by value. InitValueFromJson sets it; the
	/// Base_monster_copy_pro and Base_title constructors pass true.
	/// </summary>
	public bool _isUpRate=false;//属性是否展示为叠加几率
	
	/// <summary>
	/// When true, display methods also list any stat whose suffixed key exists in jdata, even at
	/// zero. None of the constructors here pass true, so only a direct InitValueFromJson call with
	/// keepJson enables it.
	/// </summary>
	private bool _isKeepJson=false;//是否以保留Json方式初始化	为了挑选属性
	/// <summary>
	/// Assigned only when keepJson is true, otherwise it stays null. The display methods read it
	/// only after _isKeepJson has passed, because &amp;&amp; short-circuits.
	/// </summary>
	private JsonData jdata;

	
	private static Dictionary<string,int> cqt;//常量转换字典

	/// <summary>
	/// Suffix appended to every JSON key. It is stored so that the display methods test the same
	/// suffixed keys that were parsed; for example, "%" makes hp come from "hp%".
	/// </summary>
	private string keySub = string.Empty;

	/// <summary>
	/// Leaves every stat at zero, with flags false and no JSON. Copy and the operators start from
	/// this and fill fields through object initializers.
	/// </summary>
	public Property(){}
	/// <summary>
	/// Reads the equipment's JSON with unsuffixed keys and _isUpRate false.
	/// </summary>
	public Property(Base_equip bEquip){
		InitValueFromJson(bEquip.property);
	}
	/// <summary>
	/// When isUpRate is true, only the four main stats are taken from the pet's advance rates and
	/// everything else is zero. Otherwise the base stats are copied. In both branches critSub stays
	/// at its default of zero, and the flag only picks the source values without setting _isUpRate.
	/// </summary>
	public Property(Base_pet bPet,bool isUpRate = false)
	{
		if(isUpRate)
		{
			this.hp = bPet.hpAdvanceRate;
			this.attack = bPet.attackAdvanceRate;
			this.pDef = bPet.pDefAdvanceRate;
			this.mDef = bPet.mDefAdvanceRate;
			
			this.critRate = 0;
			this.hitRate = 0;
			this.missRate = 0;
			this.physical = 0;
			this.hitRecover = 0;	
			this.critDamageRate = 0;
			this.critReductionRate = 0;
			this.additionalDamage = 0;
			this.damageReduction = 0;
			this.reflexRate=0;
			this.reflex=0;
			this.cdRate=0;
			this.cd=0;
			this.moveSpd=0;
			this.atkSpeed=0;
		}
		else
		{
			this.hp = bPet.hp;
			this.attack = bPet.attack;
			this.pDef = bPet.pDef;
			this.mDef = bPet.mDef;

			this.critRate = bPet.critRate;
			this.hitRate = bPet.hitRate;
			this.missRate = bPet.missRate;
			this.physical = bPet.physical;
			this.hitRecover = bPet.hitRecover;	
			this.critDamageRate = bPet.critDamageRate;
			this.critReductionRate = bPet.critReductionRate;
			this.additionalDamage = 0;
			this.damageReduction = 0;
			this.reflexRate=0;
			this.reflex=0;
			this.cdRate=0;
			this.cd=0;
			this.moveSpd=0;
			this.atkSpeed=0;
		}

	}
	
	/// <summary>
	/// Scales the four main stats by separate multipliers and copies the secondary stats unchanged.
	/// For example, hp 1000 with hpR 1.2 gives 1200. Stats from additionalDamage onward are zero.
	/// </summary>
	public Property(Base_pet data,float hpR,float atkR,float defWR,float defMR)
	{
		
		this.hp = data.hp*hpR;
		this.attack = data.attack*atkR;
		this.pDef = data.pDef * defWR;
		this.mDef = data.mDef * defMR;
		this.critRate = data.critRate;
		this.hitRate = data.hitRate;
		this.missRate = data.missRate;
		this.physical = data.physical;
		this.hitRecover = data.hitRecover;	
		this.critDamageRate = data.critDamageRate;
		this.critReductionRate = data.critReductionRate;
		this.additionalDamage = 0;
		this.damageReduction = 0;
		this.reflexRate=0;
		this.reflex=0;
		this.cdRate=0;
		this.cd=0;
		this.moveSpd=0;
		this.atkSpeed=0;
	}
	
	public Property(Base_enemy data,float hpR,float atkR,float defWR,float defMR)
	{
		// A negative hpR selects infinite hp. A zero hpR goes to the multiply branch and gives 0
		// hp.
		if (hpR < 0)
		{
			this.hp = float.PositiveInfinity;
		}
		else
		{
			this.hp = data.hp * hpR;
		}
		this.attack = data.attack*atkR;
		this.pDef = data.pDef * defWR;
		this.mDef = data.mDef * defMR;
		this.critRate = data.critRate;
		this.hitRate = data.hitRate;
		this.missRate = data.missRate;
		this.physical = data.physical;
		this.hitRecover = data.hitRecover;
		this.hitRecover = data.hitRecoverT;
		this.critDamageRate = data.critDamageRate;
		this.critReductionRate = data.critReductionRate;
		this.additionalDamage = 0;
		this.damageReduction = 0;
		this.reflexRate=0;
		this.reflex=0;
		this.cdRate=0;
		this.cd=0;
		this.moveSpd=0;
		this.atkSpeed=0;
	}
	
	/// <summary>
	/// isPercent picks the "%" key suffix, so the skill JSON is read from keys such as "attack%"
	/// instead of "attack".
	/// </summary>
	public Property(Base_skill s,bool isPercent)
	{
		InitValueFromJson(s.property,isPercent?"%":string.Empty);
	}
	
	
	/// <summary>
	/// Reads the dress JSON with unsuffixed keys.
	/// </summary>
	public Property(Base_dress d)
	{
		InitValueFromJson(d.property);
	}
	
	/// <summary>
	/// Leaves every stat at zero.
	/// </summary>
	public Property(Base_maidExp d)
	{
	}
	
	/// <summary>
	/// Leaves every stat at zero.
	/// </summary>
	public Property(Base_monster_group d)
	{
	}
	
	/// <summary>
	/// Reads the "%"-suffixed keys and marks the result as a rate. Used as the right operand of *,
	/// a value of 0.2 then raises a stat by 20%.
	/// </summary>
	public Property(Base_monster_copy_pro d)
	{
		InitValueFromJson(d.property,"%",true);
	}
		
	/// <summary>
	/// Reads unsuffixed keys but marks the result as a rate for the * operator.
	/// </summary>
	public Property(Base_title t)
	{
		InitValueFromJson(t.property,string.Empty,true);
	}
	
	//属性名称静态存储
	private static Dictionary<PropertyField, string> dicPropertyField = new Dictionary<PropertyField, string>();
	
	
	/// <summary>
	/// -1 marks "not yet computed". After the first read the value is never recomputed, so later
	/// changes to the fields, including SetMin, do not update it.
	/// </summary>
	private XorFloat fight_power = -1f;
	public float FightPower
	{
		get
		{
			// If the formula itself ever produced exactly -1, the sentinel would make every read
			// recompute it.
			if (fight_power == -1)
			{
				// This is a weighted sum of the four main stats, using config ratios at indexes 0
				// to 3, plus four exponential terms. With all secondary stats at zero those terms
				// are still about 26.7, 84.1, 100 and 100, so the score carries a base of roughly
				// 310.8. With critDamageRate 1.5 and critReductionRate 0.1, the first two terms
				// become exactly 150 and 100.
				float val = this.hp * DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_FIGHTPOWER_PROPERTY, 0)
					+ this.attack * DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_FIGHTPOWER_PROPERTY, 1)
					+ this.pDef * DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_FIGHTPOWER_PROPERTY, 2)
					+ this.mDef * DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_FIGHTPOWER_PROPERTY, 3)
					+ 1.5f * Mathf.Pow(100, (this.critDamageRate - 1.5f) * 0.25f + 1)
					+ 0.1f * Mathf.Pow(1000, (this.critReductionRate - 0.1f) * 0.25f + 1)
					+ 1f * Mathf.Pow(100, this.additionalDamage + 1)
					+ 1f * Mathf.Pow(100, this.damageReduction + 1);

				fight_power = val;
			}

			return fight_power;
		}
	}

	/// <summary>
	/// Uses its own cache with the same -1 sentinel and the same staleness rule. It holds only the
	/// weighted main-stat part of FightPower.
	/// </summary>
	private float fight_power_nonPerson = -1;
	public float FightPowerNonPerson
	{
		get
		{
			if (fight_power_nonPerson == -1)
			{
				fight_power_nonPerson = this.hp * DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_FIGHTPOWER_PROPERTY, 0)
					+ this.attack * DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_FIGHTPOWER_PROPERTY, 1)
					+ this.pDef * DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_FIGHTPOWER_PROPERTY, 2)
					+ this.mDef * DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_FIGHTPOWER_PROPERTY, 3);
			}
			
			return fight_power_nonPerson;
		}
	}


	//从Json初始化固定属性（因为不包含buff，所以不能从json初始化，应该只用做查询初始值）
	public void InitValueFromJson(string json,string keySub="",bool isUpRate=false,bool keepJson=false){
		// Null or empty input returns before any flag is touched, so earlier _isUpRate, keySub and
		// jdata values survive.
		if(json==null||json.Equals(string.Empty))
			return;
		// Parsing malformed JSON throws here. The cast below treats the root as an object, so the
		// root is expected to be a JSON object.
		JsonData jProp=JsonMapper.ToObject(json);
		
		System.Collections.IDictionary idProp=jProp;
		
		// The flags and suffix are stored before parsing the fields so the display methods can
		// later repeat the same key lookups.
		_isUpRate=isUpRate;
		
		_isKeepJson=keepJson;
		
		if(keepJson)
		{
			jdata=jProp;
		}
		
		this.keySub=keySub;
		
		// Absent keys leave the field unchanged rather than resetting it, so a second call merges
		// into existing values. A present key goes through ToString and float.Parse, which throws
		// FormatException on non-numeric text.
		if(idProp.Contains("hp"+keySub))
			this.hp = float.Parse(idProp["hp"+keySub].ToString());
		if(idProp.Contains("attack"+keySub))
			this.attack = float.Parse(idProp["attack"+keySub].ToString());
		if(idProp.Contains("pDef"+keySub))
			this.pDef = float.Parse(idProp["pDef"+keySub].ToString());
		if(idProp.Contains("mDef"+keySub))
			this.mDef = float.Parse(idProp["mDef"+keySub].ToString());
		if(idProp.Contains("critRate"+keySub))
			this.critRate = float.Parse(idProp["critRate"+keySub].ToString());
		if(idProp.Contains("critSub"+keySub))
			this.critSub = float.Parse(idProp["critSub"+keySub].ToString());
		if(idProp.Contains("hitRate"+keySub))
			this.hitRate = float.Parse(idProp["hitRate"+keySub].ToString());
		if(idProp.Contains("missRate"+keySub))
			this.missRate = float.Parse(idProp["missRate"+keySub].ToString());	
		if(idProp.Contains("physical"+keySub))
			this.physical = float.Parse(idProp["physical"+keySub].ToString());
		if(idProp.Contains("hitRecover"+keySub))
			this.hitRecover = float.Parse(idProp["hitRecover"+keySub].ToString());		
		if(idProp.Contains("critDamageRate"+keySub))
			this.critDamageRate = float.Parse(idProp["critDamageRate"+keySub].ToString());
		if(idProp.Contains("critReductionRate"+keySub))
			this.critReductionRate = float.Parse(idProp["critReductionRate"+keySub].ToString());
		if(idProp.Contains("additionalDamage"+keySub))
			this.additionalDamage = float.Parse(idProp["additionalDamage"+keySub].ToString());
		if(idProp.Contains("damageReduction"+keySub))
			this.damageReduction = float.Parse(idProp["damageReduction"+keySub].ToString());
		if(idProp.Contains("reflexRate"+keySub))
			this.reflexRate = float.Parse(idProp["reflexRate"+keySub].ToString());
		// Contains matches keys exactly, so "reflex" and "reflexRate" are independent, as are "cd"
		// and "cdRate".
		if(idProp.Contains("reflex"+keySub))
			this.reflex = float.Parse(idProp["reflex"+keySub].ToString());
		if(idProp.Contains("cdRate"+keySub))
			this.cdRate = float.Parse(idProp["cdRate"+keySub].ToString());
		if(idProp.Contains("cd"+keySub))
			this.cd = float.Parse(idProp["cd"+keySub].ToString());
		if(idProp.Contains("moveSpd"+keySub))
			this.moveSpd = float.Parse(idProp["moveSpd"+keySub].ToString());
		if(idProp.Contains("atkSpeed"+keySub))
			this.atkSpeed = float.Parse(idProp["atkSpeed"+keySub].ToString());		
	}
	
	/// <summary>
	/// 通过属性名称获得值
	/// </summary>
	/// <returns>The value.</returns>
	/// <param name="key">Key.</param>
	public float GetValue(string key){
		// Matching is exact and case-sensitive. An unknown key returns 0, which cannot be told
		// apart from a stat that really is zero.
		switch (key)
		{
		case "hp":
			return this.hp;
		case "attack":
			return this.attack;
		case "pDef":
			return this.pDef;
		case "mDef":
			return this.mDef;		
		
		case "critRate":
			return this.critRate;
		case "critSub":
			return this.critSub;
		case "hitRate":
			return this.hitRate;
		case "missRate":
			return this.missRate;		
		case "critDamageRate":
			return this.critDamageRate;
		case "critReductionRate":
			return this.critReductionRate;		
		
		case "additionalDamage":
			return this.additionalDamage;
		case "damageReduction":
			return this.damageReduction;		
		case "physical":
			return this.physical;
		case "hitRecover":
			return this.hitRecover;
		
		
		case "reflexRate":
			return this.reflexRate;
		case "reflex":
			return this.reflex;		
		case "cdRate":
			return this.cdRate;
		case "cd":
			return this.cd;
		case "moveSpd":
			return this.moveSpd;
		case "atkSpeed":
			return this.atkSpeed;
		}
		
		return 0;
	}
	
	
	/// <summary>
	/// 浅克隆
	/// </summary>
	/// <returns>The copy.</returns>
	public Property Copy(){
		// Copies only the twenty stats. The copy gets _isUpRate false, no kept JSON, an empty
		// keySub and fresh fight-power caches.
		return new Property(){
			hp = this.hp,	//hp
			attack=this.attack,//攻击
			pDef = this.pDef,//物防
			mDef = this.mDef,//魔防
			critRate=this.critRate,//暴击几率
			critSub=this.critSub,//治疗暴击几率加成
			hitRate=this.hitRate,//命中几率
			missRate=this.missRate,//闪避几率
			physical=this.physical,//体魄 暂时不用
			hitRecover=this.hitRecover,//每秒回复生命值	
			critDamageRate=this.critDamageRate,//暴击伤害加成
			critReductionRate=this.critReductionRate,//暴击伤害抵抗
			additionalDamage=this.additionalDamage,//额外伤害
			damageReduction=this.damageReduction,//伤害减免
			reflexRate=this.reflexRate,//伤害反弹几率
			reflex=this.reflex,//反弹伤害
			cdRate=this.cdRate,//指令冷却倍数
			cd=this.cd,//指令冷却缩减
			moveSpd=this.moveSpd,//移动加速
			atkSpeed=this.atkSpeed//攻击速度
		};
	}
	
	/// <summary>
	/// 设置各个数值最小为0
	/// </summary>
	public void SetMin(){		
		// Clamps each stat to at least 0, which is useful after the - operator. Positive infinity
		// in hp is kept, and the fight-power caches are not reset.
		this.hp = Mathf.Max(0,this.hp);
		this.attack = Mathf.Max(0,this.attack);
		this.pDef = Mathf.Max(0,this.pDef);
		this.mDef = Mathf.Max(0,this.mDef);
		this.critRate = Mathf.Max(0,this.critRate);
		this.critSub = Mathf.Max(0,this.critSub);
		this.hitRate = Mathf.Max(0,this.hitRate);
		this.missRate = Mathf.Max(0,this.missRate);
		this.physical = Mathf.Max(0,this.physical);
		this.hitRecover = Mathf.Max(0,this.hitRecover);	
		this.critDamageRate = Mathf.Max(0,this.critDamageRate);
		this.critReductionRate = Mathf.Max(0,this.critReductionRate);
		this.additionalDamage = Mathf.Max(0,this.additionalDamage);
		this.damageReduction = Mathf.Max(0,this.damageReduction);
		this.reflexRate=Mathf.Max(0,this.reflexRate);
		this.reflex=Mathf.Max(0,this.reflex);
		this.cdRate=Mathf.Max(0,this.cdRate);
		this.cd=Mathf.Max(0,this.cd);
		this.moveSpd=Mathf.Max(0,this.moveSpd);
		this.atkSpeed=Mathf.Max(0,this.atkSpeed);
	}
	
	public static string GetFieldName(PropertyField field)
	{		
		//如果没有记录 记录最终值 会忽略后面所有改语言设置的请求
		if (!dicPropertyField.ContainsKey(field))
		{
			// The enum value cast to int is the language id. The first text fetched for each field
			// is kept for good, so later language changes are ignored until Destroy clears the
			// cache.
			dicPropertyField.Add(field,GetLanguage((int)field));			
		}
		 
		return dicPropertyField[field];
	}
	
	private static string GetLanguage(int value)
	{
		return Language.Get(value);
	}
	
	/// <summary>
	/// Clearing the cache makes the next GetFieldName fetch fresh text, for example after a
	/// language switch.
	/// </summary>
	public static void Destroy(){
		dicPropertyField.Clear ();
	}

	/// <summary>
	/// Builds "name + strSplit + value" entries for thirteen stats, in a fixed order, leaving out
	/// critSub, reflexRate, reflex, cdRate, cd, moveSpd and atkSpeed. isPercent only affects hp,
	/// attack, pDef, mDef, physical and hitRecover; the rate stats always use "p0". For example,
	/// 0.15 gives "15%", because the Replace removes the space that some cultures put before %, and
	/// attack 1234.4 with "N0" gives "1,234" under a culture using comma grouping.
	/// </summary>
	public string[] ToStringArray (string strSplit=":",bool isPercent=false)
	{		
		List<string> l = new List<string> ();
		
		// Null unless JSON was kept. It is dereferenced only when _isKeepJson is true.
		System.Collections.IDictionary idProp=jdata;
		
		if(hp>0||(_isKeepJson&&idProp.Contains("hp"+keySub))){
			l.Add(GetFieldName(PropertyField.Hp)+strSplit+(isPercent?hp.ToString("p0").Replace(" ",string.Empty):hp.ToString("N0")));
		}
		
		if(attack>0||(_isKeepJson&&idProp.Contains("attack"+keySub)))
		{
			l.Add(GetFieldName (PropertyField.Attack)+strSplit+(isPercent?attack.ToString("p0").Replace(" ",string.Empty):attack.ToString("N0")));
		}
		if(pDef>0||(_isKeepJson&&idProp.Contains("pDef"+keySub)))
		{
			l.Add(GetFieldName (PropertyField.PDef)+strSplit+(isPercent?pDef.ToString("p0").Replace(" ",string.Empty):pDef.ToString("N0")));
		}
		if(mDef>0||(_isKeepJson&&idProp.Contains("mDef"+keySub)))
		{
			l.Add(GetFieldName (PropertyField.MDef)+strSplit+(isPercent?mDef.ToString("p0").Replace(" ",string.Empty):mDef.ToString("N0")));
		}		
		if(critRate>0||(_isKeepJson&&idProp.Contains("critRate"+keySub)))
		{
			l.Add(GetFieldName (PropertyField.CritRate)+strSplit+critRate.ToString("p0").Replace(" ",string.Empty));
		}		
		if(hitRate>0||(_isKeepJson&&idProp.Contains("hitRate"+keySub)))
		{
			l.Add(GetFieldName (PropertyField.HitRate)+strSplit+hitRate.ToString("p0").Replace(" ",string.Empty));
		}
		if(missRate>0||(_isKeepJson&&idProp.Contains("missRate"+keySub)))
		{
			l.Add(GetFieldName (PropertyField.MissRate)+strSplit+missRate.ToString("p0").Replace(" ",string.Empty));
		}
		if(physical>0||(_isKeepJson&&idProp.Contains("physical"+keySub)))
		{
			l.Add(GetFieldName (PropertyField.Physical)+strSplit+(isPercent?physical.ToString("p0").Replace(" ",string.Empty):physical.ToString("N0")));
		}
		if(hitRecover>0||(_isKeepJson&&idProp.Contains("hitRecover"+keySub)))
		{
			l.Add(GetFieldName (PropertyField.HitRecover)+strSplit+(isPercent?hitRecover.ToString("p0").Replace(" ",string.Empty):hitRecover.ToString("N0")));
		}		
		if(critDamageRate>0||(_isKeepJson&&idProp.Contains("critDamageRate"+keySub)))
		{
			l.Add(GetFieldName (PropertyField.CritDamageRate)+strSplit+critDamageRate.ToString("p0").Replace(" ",string.Empty));
		}
		if(critReductionRate>0||(_isKeepJson&&idProp.Contains("critReductionRate"+keySub)))
		{
			l.Add(GetFieldName (PropertyField.CritReductionRate)+strSplit+critReductionRate.ToString("p0").Replace(" ",string.Empty));
		}
		if(additionalDamage>0||(_isKeepJson&&idProp.Contains("additionalDamage"+keySub)))
		{
			l.Add(GetFieldName (PropertyField.AdditionalDamage)+strSplit+additionalDamage.ToString("p0").Replace(" ",string.Empty));
		}
		if(damageReduction>0||(_isKeepJson&&idProp.Contains("damageReduction"+keySub)))
		{
			l.Add(GetFieldName (PropertyField.DamageReduction)+strSplit+damageReduction.ToString("p0").Replace(" ",string.Empty));
		}
		return l.ToArray ();
	}
	
	/// <summary>
	/// Same selection and order as ToStringArray, but non-percent values use the caller's format
	/// f0. With the default "f0", 1234.4 becomes "1234" without grouping separators.
	/// </summary>
	public string[] ToStringArrayF (string strSplit=":",bool isPercent=false,string f0="f0")
	{		
		List<string> l = new List<string> ();
		
		System.Collections.IDictionary idProp=jdata;
		
		if(hp>0||(_isKeepJson&&idProp.Contains("hp"+keySub))){
			l.Add(GetFieldName(PropertyField.Hp)+strSplit+(isPercent?hp.ToString("p0").Replace(" ",string.Empty):hp.ToString(f0)));
		}
		
		if(attack>0||(_isKeepJson&&idProp.Contains("attack"+keySub)))
		{
			l.Add(GetFieldName (PropertyField.Attack)+strSplit+(isPercent?attack.ToString("p0").Replace(" ",string.Empty):attack.ToString(f0)));
		}
		if(pDef>0||(_isKeepJson&&idProp.Contains("pDef"+keySub)))
		{
			l.Add(GetFieldName (PropertyField.PDef)+strSplit+(isPercent?pDef.ToString("p0").Replace(" ",string.Empty):pDef.ToString(f0)));
		}
		if(mDef>0||(_isKeepJson&&idProp.Contains("mDef"+keySub)))
		{
			l.Add(GetFieldName (PropertyField.MDef)+strSplit+(isPercent?mDef.ToString("p0").Replace(" ",string.Empty):mDef.ToString(f0)));
		}		
		if(critRate>0||(_isKeepJson&&idProp.Contains("critRate"+keySub)))
		{
			l.Add(GetFieldName (PropertyField.CritRate)+strSplit+critRate.ToString("p0").Replace(" ",string.Empty));
		}		
		if(hitRate>0||(_isKeepJson&&idProp.Contains("hitRate"+keySub)))
		{
			l.Add(GetFieldName (PropertyField.HitRate)+strSplit+hitRate.ToString("p0").Replace(" ",string.Empty));
		}
		if(missRate>0||(_isKeepJson&&idProp.Contains("missRate"+keySub)))
		{
			l.Add(GetFieldName (PropertyField.MissRate)+strSplit+missRate.ToString("p0").Replace(" ",string.Empty));
		}
		if(physical>0||(_isKeepJson&&idProp.Contains("physical"+keySub)))
		{
			l.Add(GetFieldName (PropertyField.Physical)+strSplit+(isPercent?physical.ToString("p0").Replace(" ",string.Empty):physical.ToString(f0)));
		}
		if(hitRecover>0||(_isKeepJson&&idProp.Contains("hitRecover"+keySub)))
		{
			l.Add(GetFieldName (PropertyField.HitRecover)+strSplit+(isPercent?hitRecover.ToString("p0").Replace(" ",string.Empty):hitRecover.ToString(f0)));
		}		
		if(critDamageRate>0||(_isKeepJson&&idProp.Contains("critDamageRate"+keySub)))
		{
			l.Add(GetFieldName (PropertyField.CritDamageRate)+strSplit+critDamageRate.ToString("p0").Replace(" ",string.Empty));
		}
		if(critReductionRate>0||(_isKeepJson&&idProp.Contains("critReductionRate"+keySub)))
		{
			l.Add(GetFieldName (PropertyField.CritReductionRate)+strSplit+critReductionRate.ToString("p0").Replace(" ",string.Empty));
		}
		if(additionalDamage>0||(_isKeepJson&&idProp.Contains("additionalDamage"+keySub)))
		{
			l.Add(GetFieldName (PropertyField.AdditionalDamage)+strSplit+additionalDamage.ToString("p0").Replace(" ",string.Empty));
		}
		if(damageReduction>0||(_isKeepJson&&idProp.Contains("damageReduction"+keySub)))
		{
			l.Add(GetFieldName (PropertyField.DamageReduction)+strSplit+damageReduction.ToString("p0").Replace(" ",string.Empty));
		}
		return l.ToArray ();
	}
	
	public string ToStringArrayNameOnly ()
	{		
		string l = string.Empty;
		// Returns the localized name of the first positive stat in this fixed order, or an empty
		// string if none is positive. Kept JSON is ignored here.
		if(hp>0){
			return GetFieldName(PropertyField.Hp);
		}
		
		if(attack>0)
		{
			return GetFieldName (PropertyField.Attack);
		}
		if(pDef>0)
		{
			return GetFieldName (PropertyField.PDef);
		}
		if(mDef>0)
		{
			return GetFieldName (PropertyField.MDef);
		}		
		if(critRate>0)
		{
			return GetFieldName (PropertyField.CritRate);
		}		
		if(hitRate>0)
		{
			return GetFieldName (PropertyField.HitRate);
		}
		if(missRate>0)
		{
			return GetFieldName (PropertyField.MissRate);
		}
		if(physical>0)
		{
			return GetFieldName (PropertyField.Physical);
		}
		if(hitRecover>0)
		{
			return GetFieldName (PropertyField.HitRecover);
		}		
		if(critDamageRate>0)
		{
			return GetFieldName (PropertyField.CritDamageRate);
		}
		if(critReductionRate>0)
		{
			return GetFieldName (PropertyField.CritReductionRate);
		}
		if(additionalDamage>0)
		{
			return GetFieldName (PropertyField.AdditionalDamage);
		}
		if(damageReduction>0)
		{
			return GetFieldName (PropertyField.DamageReduction);
		}
		return l;
	}
	
	
	public string ToStringArrayValueOnly ()
	{		
		string l = string.Empty;
		// Returns the first positive value in nearly the same order as ToStringArrayNameOnly, but
		// critSub is also checked, between critRate and hitRate. An empty string means nothing is
		// positive.
		if(hp>0){
			return hp.ToString("N0");
		}
		
		if(attack>0)
		{
			return attack.ToString("N0");
		}
		if(pDef>0)
		{
			return pDef.ToString("N0");
		}
		if(mDef>0)
		{
			return mDef.ToString("N0");
		}		
		if(critRate>0)
		{
			return critRate.ToString("p0").Replace(" ",string.Empty);
		}
		if(critSub>0)
		{
			return critSub.ToString("p0").Replace(" ",string.Empty);
		}
		if(hitRate>0)
		{
			return hitRate.ToString("p0").Replace(" ",string.Empty);
		}
		if(missRate>0)
		{
			return missRate.ToString("p0").Replace(" ",string.Empty);
		}
		if(physical>0)
		{
			return physical.ToString("N0");
		}
		if(hitRecover>0)
		{
			// hitRecover uses "f0", so it has no grouping separators, unlike the "N0" main stats
			// above.
			return hitRecover.ToString("f0");
		}		
		if(critDamageRate>0)
		{
			return critDamageRate.ToString("p0").Replace(" ",string.Empty);
		}
		if(critReductionRate>0)
		{
			return critReductionRate.ToString("p0").Replace(" ",string.Empty);
		}
		if(additionalDamage>0)
		{
			return additionalDamage.ToString("p0").Replace(" ",string.Empty);
		}
		if(damageReduction>0)
		{
			return damageReduction.ToString("p0").Replace(" ",string.Empty);
		}	
		return l;
	}
	
	public Dictionary<string,string> ToDictionary (bool isPercent=false)
	{		
		// Keyed by localized name, so Dictionary.Add throws ArgumentException if two included
		// fields ever localize to the same text. The selection rules match ToStringArray.
		Dictionary<string,string> l = new Dictionary<string, string>();
		
		System.Collections.IDictionary idProp=jdata;
		
		if(hp>0||(_isKeepJson&&idProp.Contains("hp"+keySub))){
			l.Add(GetFieldName(PropertyField.Hp),isPercent?hp.ToString("p0").Replace(" ",string.Empty):hp.ToString("N0"));
		}
		
		if(attack>0||(_isKeepJson&&idProp.Contains("attack"+keySub)))
		{
			l.Add(GetFieldName (PropertyField.Attack),isPercent?attack.ToString("p0").Replace(" ",string.Empty):attack.ToString("N0"));
		}
		if(pDef>0||(_isKeepJson&&idProp.Contains("pDef"+keySub)))
		{
			l.Add(GetFieldName (PropertyField.PDef),isPercent?pDef.ToString("p0").Replace(" ",string.Empty):pDef.ToString("N0"));
		}
		if(mDef>0||(_isKeepJson&&idProp.Contains("mDef"+keySub)))
		{
			l.Add(GetFieldName (PropertyField.MDef),isPercent?mDef.ToString("p0").Replace(" ",string.Empty):mDef.ToString("N0"));
		}		
		if(critRate>0||(_isKeepJson&&idProp.Contains("critRate"+keySub)))
		{
			l.Add(GetFieldName (PropertyField.CritRate),critRate.ToString("p0").Replace(" ",string.Empty));
		}		
		if(hitRate>0||(_isKeepJson&&idProp.Contains("hitRate"+keySub)))
		{
			l.Add(GetFieldName (PropertyField.HitRate),hitRate.ToString("p0").Replace(" ",string.Empty));
		}
		if(missRate>0||(_isKeepJson&&idProp.Contains("missRate"+keySub)))
		{
			l.Add(GetFieldName (PropertyField.MissRate),missRate.ToString("p0").Replace(" ",string.Empty));
		}
		if(physical>0||(_isKeepJson&&idProp.Contains("physical"+keySub)))
		{
			// physical and hitRecover use "f0" here instead of the "N0" used for the main stats.
			l.Add(GetFieldName (PropertyField.Physical),isPercent?physical.ToString("p0").Replace(" ",string.Empty):physical.ToString("f0"));
		}
		if(hitRecover>0||(_isKeepJson&&idProp.Contains("hitRecover"+keySub)))
		{
			l.Add(GetFieldName (PropertyField.HitRecover),isPercent?hitRecover.ToString("p0").Replace(" ",string.Empty):hitRecover.ToString("f0"));
		}		
		if(critDamageRate>0||(_isKeepJson&&idProp.Contains("critDamageRate"+keySub)))
		{
			l.Add(GetFieldName (PropertyField.CritDamageRate),critDamageRate.ToString("p0").Replace(" ",string.Empty));
		}
		if(critReductionRate>0||(_isKeepJson&&idProp.Contains("critReductionRate"+keySub)))
		{
			l.Add(GetFieldName (PropertyField.CritReductionRate),critReductionRate.ToString("p0").Replace(" ",string.Empty));
		}
		if(additionalDamage>0||(_isKeepJson&&idProp.Contains("additionalDamage"+keySub)))
		{
			l.Add(GetFieldName (PropertyField.AdditionalDamage),additionalDamage.ToString("p0").Replace(" ",string.Empty));
		}
		if(damageReduction>0||(_isKeepJson&&idProp.Contains("damageReduction"+keySub)))
		{
			l.Add(GetFieldName (PropertyField.DamageReduction),damageReduction.ToString("p0").Replace(" ",string.Empty));
		}
		return l;
	}
	
	public Dictionary<PropertyField,string> ToFieldDictionary ()
	{		
		// Keyed by enum and filled through the indexer, so duplicates cannot throw. Only positive
		// stats are included, and kept JSON is ignored.
		Dictionary<PropertyField,string> l = new Dictionary<PropertyField, string> ();
		if(hp>0){
			l[PropertyField.Hp]=hp.ToString("N0");
		}
		
		if(attack>0)
		{			
			l[PropertyField.Attack]=attack.ToString("N0");
		}
		if(pDef>0)
		{
			l[PropertyField.PDef]=pDef.ToString("N0");
		}
		if(mDef>0)
		{
			l[PropertyField.MDef]=mDef.ToString("N0");
		}		
		if(critRate>0)
		{
			l[PropertyField.CritRate]=critRate.ToString("p0").Replace(" ",string.Empty);
		}		
		if(hitRate>0)
		{
			l[PropertyField.HitRate]=hitRate.ToString("p0").Replace(" ",string.Empty);
		}
		if(missRate>0)
		{
			l[PropertyField.MissRate]=missRate.ToString("p0").Replace(" ",string.Empty);
		}
		if(physical>0)
		{
			l[PropertyField.Physical]=physical.ToString("f0");
		}
		if(hitRecover>0)
		{
			l[PropertyField.HitRecover]=hitRecover.ToString("f0");
		}		
		if(critDamageRate>0)
		{
			l[PropertyField.CritDamageRate]=critDamageRate.ToString("p0").Replace(" ",string.Empty);
		}
		if(critReductionRate>0)
		{
			l[PropertyField.CritReductionRate]=critReductionRate.ToString("p0").Replace(" ",string.Empty);
		}
		if(additionalDamage>0)
		{
			l[PropertyField.AdditionalDamage]=additionalDamage.ToString("p0").Replace(" ",string.Empty);
		}
		if(damageReduction>0)
		{
			l[PropertyField.DamageReduction]=damageReduction.ToString("p0").Replace(" ",string.Empty);
		}
		return l;
	}
	
	public string Print(bool print = false)
	{
		// Each entry is written as the enum name, ":" and the formatted value, one per line, with
		// only positive stats appearing.
		Dictionary<PropertyField,string>  pMap= ToFieldDictionary();
		string info = string.Empty;
		foreach (KeyValuePair<PropertyField, string> item in pMap) {
			info+=item.Key.ToString()+":"+item.Value.ToString();
			info+="\n";
		}
				 
		// Logs through Unity only when asked; the text is returned either way.
		if (print) 
		{
			Debug.Log(info);
		}
		
		return info;
	}
	
	/// <summary>
	/// 设置指定的加成比率
	/// </summary>
	/// <param name="pet">Pet.</param>
	/// <param name="type">属性类型 0暴击伤害减免 1暴击增加伤害</param>
	public void SetPropRate(Base_pet pet , int type = 0 , float value = 0){		
		// Type 0 rescales critReductionRate and type 1 rescales critDamageRate. Other types, or a
		// value of 0 or less, leave the instance unchanged.
		if(type == 0){
			if(value > 0){				
				float temp=pet.critReductionRate;//原本的加成百分比
				// The result is pet rate × (1 + value − pet rate). For example, pet 0.1 and value
				// 0.3 give 0.1 × 1.2 = 0.12.
				this.critReductionRate=temp*(1 + value - pet.critReductionRate);//原本的加成 * (极品装备加成  -  原本加成百分比)  = 只有奇品装备的加成值
			}
		}else if(type == 1){
			if(value > 0){
				float temp=pet.critDamageRate;//原本的加成百分比
				// For example, a pet critDamageRate of 1.5 with value 2 gives 1.5 × (1 + 2 − 1.5)
				// = 2.25.
				this.critDamageRate = temp * (1 + value - pet.critDamageRate);
			}
		}
	}
	
	/*运算符处理*/
	public static Property operator + (Property a, Property b)
	{
		// Adds field by field into a new instance with default flags and empty caches, so rate
		// marking and kept JSON from either operand are dropped.
		return new Property(){
			hp = a.hp+b.hp,//hp
			attack=a.attack+b.attack,//攻击
			pDef = a.pDef+b.pDef,//物防
			mDef = a.mDef+b.mDef,//魔防
			critRate=a.critRate+b.critRate,//暴击几率
			critSub=a.critSub+b.critSub,//治疗暴击几率加成
			hitRate=a.hitRate+b.hitRate,//命中几率
			missRate=a.missRate+b.missRate,//闪避几率
			physical=a.physical+b.physical,//体魄 暂时不用
			hitRecover=a.hitRecover+b.hitRecover,//每秒回复生命值	
			critDamageRate=a.critDamageRate+b.critDamageRate,//暴击伤害加成
			critReductionRate=a.critReductionRate+b.critReductionRate,//暴击伤害抵抗
			additionalDamage=a.additionalDamage+b.additionalDamage,//额外伤害
			damageReduction=a.damageReduction+b.damageReduction,//伤害减免
			reflexRate=a.reflexRate+b.reflexRate,//伤害反弹几率
			reflex=a.reflex+b.reflex,//反弹伤害					
			cdRate=a.cdRate+b.cdRate,//指令冷却倍数
			cd=a.cd+b.cd,//指令冷却缩减
			moveSpd=a.moveSpd+b.moveSpd,//移动加速
			atkSpeed=a.atkSpeed+b.atkSpeed//攻击速度
		};
	}
	public static Property operator - (Property a, Property b)
	{
		// Results can go negative; call SetMin afterwards if display or scoring needs non-negative
		// values.
		return new Property(){
			hp = a.hp-b.hp,//hp
			attack=a.attack-b.attack,//攻击
			pDef = a.pDef-b.pDef,//物防
			mDef = a.mDef-b.mDef,//魔防
			critRate=a.critRate-b.critRate,//暴击几率
			critSub=a.critSub-b.critSub,//治疗暴击几率加成
			hitRate=a.hitRate-b.hitRate,//命中几率
			missRate=a.missRate-b.missRate,//闪避几率
			physical=a.physical-b.physical,//体魄 暂时不用
			hitRecover=a.hitRecover-b.hitRecover,//每秒回复生命值	
			critDamageRate=a.critDamageRate-b.critDamageRate,//暴击伤害加成
			critReductionRate=a.critReductionRate-b.critReductionRate,//暴击伤害抵抗
			additionalDamage=a.additionalDamage-b.additionalDamage,//额外伤害
			damageReduction=a.damageReduction-b.damageReduction,//伤害减免
			reflexRate=a.reflexRate-b.reflexRate,//伤害反弹几率
			reflex=a.reflex-b.reflex,//反弹伤害					
			cdRate=a.cdRate-b.cdRate,//指令冷却倍数
			cd=a.cd-b.cd,//指令冷却缩减
			moveSpd=a.moveSpd-b.moveSpd,//移动加速
			atkSpeed=a.atkSpeed-b.atkSpeed//攻击速度
		};
	}
	public static Property operator * (Property a, Property b)
	{
		// Starts from a copy of a, so the result's _isUpRate is false. All twenty fields are then
		// overwritten below.
		Property p=a.Copy();
		// The mode comes from the right operand only. If b marks rates, a.attack 200 with b.attack
		// 0.1 gives 220; otherwise it gives 20, and any zero field in b zeroes that stat.
		bool s=b._isUpRate;
		
		p.hp = s?a.hp*(1+b.hp):a.hp*b.hp;//hp
		p.attack= s?a.attack*(1+b.attack):a.attack*b.attack;//攻击
		p.pDef =  s?a.pDef*(1+b.pDef):a.pDef*b.pDef;//物防
		p.mDef =  s?a.mDef*(1+b.mDef):a.mDef*b.mDef;//魔防
		p.critRate= s?a.critRate*(1+b.critRate):a.critRate*b.critRate;//暴击几率
		p.critSub= s?a.critSub*(1+b.critSub):a.critSub*b.critSub;//治疗暴击几率加成
		p.hitRate= s?a.hitRate*(1+b.hitRate):a.hitRate*b.hitRate; //命中几率
		p.missRate=s?a.missRate*(1+b.missRate):a.missRate*b.missRate; //闪避几率
		p.physical= s?a.physical*(1+b.physical):a.physical*b.physical; //体魄 暂时不用
		p.hitRecover=s?a.hitRecover*(1+b.hitRecover):a.hitRecover*b.hitRecover; //每秒回复生命值	
		p.critDamageRate =s?a.critDamageRate*(1+b.critDamageRate):a.critDamageRate*b.critDamageRate; //暴击伤害加成
		p.critReductionRate= s?a.critReductionRate*(1+b.critReductionRate):a.critReductionRate*b.critReductionRate; //暴击伤害抵抗
		p.additionalDamage =s?a.additionalDamage*(1+b.additionalDamage):a.additionalDamage*b.additionalDamage; //额外伤害
		p.damageReduction = s?a.damageReduction*(1+b.damageReduction):a.damageReduction*b.damageReduction; //伤害减免
		p.reflexRate = s?a.reflexRate*(1+b.reflexRate):a.reflexRate*b.reflexRate;//伤害反弹几率
		p.reflex = s?a.reflex*(1+b.reflex):a.reflex*b.reflex;//反弹伤害		
		p.cdRate=s?a.cdRate*(1+b.cdRate):a.cdRate*b.cdRate;//指令冷却倍数
		p.cd=s?a.cd*(1+b.cd):a.cd*b.cd;//指令冷却缩减
		p.moveSpd=s?a.moveSpd*(1+b.moveSpd):a.moveSpd*b.moveSpd;//移动加速
		p.atkSpeed=s?a.atkSpeed*(1+b.atkSpeed):a.atkSpeed*b.atkSpeed;//攻击速度
		
		return p;
	}
	
	public static Property operator * (Property a, float p)
	{
		// Scales twelve stats. critRate, critSub, hitRate, missRate, critDamageRate,
		// critReductionRate, moveSpd and atkSpeed keep a's values through the copy.
		Property n=a.Copy();
		n.hp = a.hp*p;//hp
		n.attack = a.attack*p;//攻击
		n.pDef = a.pDef * p;//物防
		n.mDef = a.mDef * p;//魔防
		n.physical=a.physical*p; //体魄 暂时不用
		n.hitRecover=a.hitRecover*p; //每秒回复生命值	
		n.additionalDamage =a.additionalDamage*p; //额外伤害
		n.damageReduction = a.damageReduction*p; //伤害减免
		n.reflexRate = a.reflexRate*p;//伤害反弹几率
		n.reflex = a.reflex*p;//反弹伤害
		n.cdRate=a.cdRate*p;//指令冷却倍数
		n.cd=a.cd*p;//指令冷却缩减
		return n;
	}
}
