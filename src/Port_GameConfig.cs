/*
 * Reads numeric game settings from the base_game_data table, where each named row holds a
 * comma-separated list of values. Init runs once to create the caches and to preload a fixed set
 * of ratios into public fields and into dictData. GetFloatValue and GetIntValue then look up any
 * name by index, loading and caching names outside that set on first use. Clear drops all caches
 * and the table copy, so the next lookup runs Init again and rereads the table.
 */
using UnityEngine;
using System.Collections.Generic;

public class Port_GameConfig : IPort
{
	private List<Base_game_data> bgd;

	bool _init;
	/// <summary>
	/// Holds the raw string values and the matching dataFormat entries per name; dictFormat is
	/// filled alongside dict but not read here.
	/// </summary>
	Dictionary<string, List<string>> dict;
	Dictionary<string, List<string>> dictFormat;

	bool _isInitData;
	Dictionary<string, List<float>> dictData;

	/// <summary>
	/// Each public list is null when its name has no row in base_game_data.
	/// </summary>
	public List<float> RATIO_SKILL_BUFF_DURATION;
	public List<float> SKILL_BUFF_AT_LEAST_TIME;
	public List<float> RATIO_SKILL_FIGHTPOWER;
	public List<float> RATIO_SKILL_FIGHTPOWER_HERO;
	public List<float> RATIO_FIGHTPOWER_SKILL;
	public List<float> RATIO_FIGHTPOWER_PROPERTY;
	public List<float> RATIO_ATK_FIGHT;
	public List<float> RATIO2_ATK_FIGHT;
	public List<float> RATIO_PET_BASE_PROPERTY;
	public List<float> RATIO_SKILL_LV_PROPERTY;
	public List<float> RATIO_ATK2;
	public List<float> RATIO_USER_SKILL_BUFF_START;
	public List<float> RATIO_EQUIP;
	public List<float> RATIO_HP_PER;
	public List<float> RATIO_RIDE_PROPERTY;
	public List<float> RATIO_SKILL_CD;
	public Port_GameConfig()
	{
	}

	public void Init()
	{
		// The guard makes repeated calls from GetFloatValue do no work. The dictionaries must
		// exist before InitData runs, because it reads dict through GetNameValue.
		if (!_init)
		{
			dict = new Dictionary<string, List<string>>();
			dictFormat = new Dictionary<string, List<string>>();
			dictData = new Dictionary<string, List<float>>();
			InitData ();
			_init = true;
		}
	}

	public List<Base_game_data> ListBaseGameData
	{
		get
		{
			if (bgd == null) bgd = Singleton.Instance.DBH.SelectDB<Base_game_data>("base_game_data", string.Empty, string.Empty);
			return bgd;
		}
	}

	/// <summary>
	/// Truncates toward zero, so a stored 2.9 gives 2 and -2.9 gives -2.
	/// </summary>
	public int GetIntValue(string name, int index = 0)
	{
		float value = GetFloatValue (name, index);
		return (int)value;
	}

	public float GetFloatValue(string name, int index = 0)
	{
		Init();
		float value = 0f;
		// Names without a row are not cached, so each call for them searches the list again and
		// returns 0.
		if (!dictData.ContainsKey (name))
		{
			List<float> dataValue = GetFloatData(name);
			if (dataValue != null){
				dictData.Add(name, dataValue);
			}
			else{
				return value;
			}
		}

		List<float> values = dictData[name];
		// An index past the end, or a preloaded name whose list is null, yields 0 rather than an
		// exception.
		if(values != null && index <= values.Count - 1){
			return values[index];
		}

		return value;
	}


	List<string> GetNameValue(string name)
	{
		List<string> values = null; 
		if (dict.ContainsKey(name))
		{
			values = dict[name];
		}
		else
		{
			Base_game_data model = ListBaseGameData.Find(d => d.name == name);
			if (model == null)
			{
				return values;
			}

			string value = model.data;
			// For data "1.5,2,3" this stores the strings 1.5, 2 and 3; the dataFormat column is
			// split the same way.
			values = new List<string>(value.ToArray(','));
			dict.Add(name, values);
			dictFormat.Add(name, new List<string>(model.dataFormat.ToArray(',')));
		}
		return values;
	}

	/// <summary>
	/// Setting _init to false makes the next GetFloatValue rebuild everything; the public ratio
	/// fields keep their old lists until then.
	/// </summary>
	public void Clear()
	{
		if (dict != null)
		{
			dict.Clear();
		}
		dict = null;

		if (dictFormat != null)
		{
			dictFormat.Clear();
		}
		dictFormat = null;


		dictData = null;
		bgd = null;

		_init = false;
		_isInitData = false;
	}

	public void Destroy()
	{
		Clear();
	}

	public void InitData()
	{
		// Recreated so that a second call to InitData does not hit duplicate keys in the Add calls
		// below.
		dictData = new Dictionary<string, List<float>>();
		RATIO_SKILL_BUFF_DURATION = GetFloatData(GameConfigName.RATIO_SKILL_BUFF_DURATION);
		SKILL_BUFF_AT_LEAST_TIME  = GetFloatData(GameConfigName.SKILL_BUFF_AT_LEAST_TIME);
		RATIO_SKILL_FIGHTPOWER = GetFloatData(GameConfigName.RATIO_SKILL_FIGHTPOWER);
		RATIO_SKILL_FIGHTPOWER_HERO = GetFloatData(GameConfigName.RATIO_SKILL_FIGHTPOWER_HERO);
		RATIO_FIGHTPOWER_SKILL = GetFloatData(GameConfigName.RATIO_FIGHTPOWER_SKILL);
		RATIO_FIGHTPOWER_PROPERTY = GetFloatData(GameConfigName.RATIO_FIGHTPOWER_PROPERTY);
		RATIO_ATK_FIGHT = GetFloatData(GameConfigName.RATIO_ATK_FIGHT);
		RATIO2_ATK_FIGHT = GetFloatData(GameConfigName.RATIO2_ATK_FIGHT);

		RATIO_PET_BASE_PROPERTY = GetFloatData(GameConfigName.RATIO_PET_BASE_PROPERTY);
		RATIO_SKILL_LV_PROPERTY = GetFloatData(GameConfigName.RATIO_SKILL_LV_PROPERTY);
		RATIO_ATK2 = GetFloatData(GameConfigName.RATIO_ATK2);
		RATIO_USER_SKILL_BUFF_START = GetFloatData(GameConfigName.RATIO_USER_SKILL_BUFF_START);
		RATIO_EQUIP = GetFloatData(GameConfigName.RATIO_EQUIP);
		RATIO_HP_PER = GetFloatData(GameConfigName.RATIO_HP_PER);
		RATIO_RIDE_PROPERTY = GetFloatData(GameConfigName.RATIO_RIDE_PROPERTY);
		RATIO_SKILL_CD = GetFloatData(GameConfigName.RATIO_SKILL_CD);

		// Preloaded entries are added even when null, and GetFloatValue then treats the null list
		// as value 0.
		dictData.Add (GameConfigName.RATIO_SKILL_BUFF_DURATION, RATIO_SKILL_BUFF_DURATION);
		dictData.Add (GameConfigName.SKILL_BUFF_AT_LEAST_TIME, SKILL_BUFF_AT_LEAST_TIME);
		dictData.Add (GameConfigName.RATIO_SKILL_FIGHTPOWER, RATIO_SKILL_FIGHTPOWER);
		dictData.Add (GameConfigName.RATIO_SKILL_FIGHTPOWER_HERO, RATIO_SKILL_FIGHTPOWER_HERO);
		dictData.Add (GameConfigName.RATIO_FIGHTPOWER_SKILL, RATIO_FIGHTPOWER_SKILL);
		dictData.Add (GameConfigName.RATIO_FIGHTPOWER_PROPERTY, RATIO_FIGHTPOWER_PROPERTY);
		dictData.Add (GameConfigName.RATIO_ATK_FIGHT, RATIO_ATK_FIGHT);
		dictData.Add (GameConfigName.RATIO2_ATK_FIGHT, RATIO2_ATK_FIGHT);

		dictData.Add (GameConfigName.RATIO_PET_BASE_PROPERTY, RATIO_PET_BASE_PROPERTY);
		dictData.Add (GameConfigName.RATIO_SKILL_LV_PROPERTY, RATIO_SKILL_LV_PROPERTY);
		dictData.Add (GameConfigName.RATIO_ATK2, RATIO_ATK2);
		dictData.Add (GameConfigName.RATIO_USER_SKILL_BUFF_START, RATIO_USER_SKILL_BUFF_START);
		dictData.Add (GameConfigName.RATIO_EQUIP, RATIO_EQUIP);
		dictData.Add (GameConfigName.RATIO_HP_PER, RATIO_HP_PER);
		dictData.Add (GameConfigName.RATIO_RIDE_PROPERTY, RATIO_RIDE_PROPERTY);

		dictData.Add (GameConfigName.RATIO_SKILL_CD, RATIO_SKILL_CD);
	}

	private List<float> GetFloatData(string name)
	{
		List<string> value = GetNameValue (name);
		if (value == null)
			return null;
		List<float> values = new List<float> ();
		for(int i = 0; i < value.Count; i++)
		{
			// float.Parse throws on any entry that is not a number, which stops the load of that
			// name.
			values.Add(float.Parse(value[i]));
		}
		return values;
	}
}

/// <summary>
/// These strings match the name column of base_game_data. Names not preloaded in InitData are read
/// on their first GetFloatValue call.
/// </summary>
public class GameConfigName{
	public static string RATIO_SKILL_BUFF_DURATION = "ratioSkillBuffDuration";
	public static string SKILL_BUFF_AT_LEAST_TIME = "skillBuffAtLeastTime";
	public static string RATIO_SKILL_CD = "ratioSkillCD";
	public static string RATIO_SKILL_FIGHTPOWER = "ratioSkillFightPower";
	public static string RATIO_SKILL_FIGHTPOWER_HERO = "ratioSkillFightPowerHero";
	public static string RATIO_FIGHTPOWER_SKILL = "ratioFightPowerSkill";
	public static string RATIO_FIGHTPOWER_PROPERTY = "ratioFightPowerProperty";

	public static string RATIO_ATK_FIGHT = "ratioAtkFight";
	public static string RATIO2_ATK_FIGHT = "ratio2AtkFight";
	public static string RATIO_PET_BASE_PROPERTY = "ratioPetBaseProperty";
	public static string RATIO_SKILL_LV_PROPERTY = "ratioSkillLvProperty";
	public static string RATIO_ATK2 = "ratioAtk2";
	public static string RATIO_USER_SKILL_BUFF_START = "ratioUserSkillBuffStart";

	public static string RATIO_EQUIP = "ratioEquip";
	public static string RATIO_HP_PER = "ratioHPPer";
	public static string RATIO_RIDE_PROPERTY = "ratioRideProperty";

	public static string EQUIP_MASTER_DATA = "equipMasterData";
	public static string EQUIP_LV_MAX = "equipLvMax";
	public static string EQUIP_REFINE_LV_MAX = "equipRefineLvMax";
	public static string RATIO_ADD_PVP = "ratioAddPvp";
	public static string SKILL_RESET = "skillReset";
	public static string FORMATION_NUM = "formationNum";
	public static string SKILL_LV_DATA = "skillLvData";
}
