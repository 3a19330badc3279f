/*
 * Builds a JSON summary of a fight from GameInfo: the fight id for PVE, the fight value, a win
 * flag, one entry per player role, and entries for the first enemy and any bosses. DetectionVo
 * writes a unit's stats. DetectionSkill adds either one random skill or, in detection mode, every
 * skill, each written by DetectionEachSkill. The text is joined by string concatenation and is
 * parsed with LitJson only in GetJsonData.
 */
using System;
using System.Collections.Generic;
using LitJson;

public class SafetyDetectionData
{
	public SafetyDetectionData()
	{
	}
	private string ConversionJsonString(FightStartType fs,List<FightRoleVo> _rlfVo,List<FightRoleVo> _elVo,bool _IsDetectoin=false)
	{
		string _json = string.Empty;
		string _jsonManPart = string.Empty;
		string _jsonEnemyPart = string.Empty;
		// Joins entries with commas; the empty check stops a comma from leading the list.
		for(int i = 0;i<_rlfVo.Count;i++)
		{
			DetectionVo dvo = new DetectionVo(_rlfVo[i],_IsDetectoin);
			if(_jsonManPart == string.Empty)
			{
				_jsonManPart = dvo.DetectionStr; 
				continue;
			} 
			else
			{
				_jsonManPart = _jsonManPart + "," + dvo.DetectionStr;
			}
		}
		for(int i = 0;i<_elVo.Count;i++)
		{
			// Only index 0 and bosses are written, so the entry the public methods put at index 0
			// always appears.
			if(_elVo[i].IsBoss || i == 0)
			{
				DetectionVo dvo = new DetectionVo(_elVo[i],_IsDetectoin);
				if(_jsonEnemyPart == string.Empty)
				{
					_jsonEnemyPart = dvo.DetectionStr; 
					continue;
				} 
				else
				{
					_jsonEnemyPart = _jsonEnemyPart + "," + dvo.DetectionStr;
				}
			}
		}
		_json = "{";
		FightStartTypeVo vo = fs.fightStartType;
		// fid is written only for PVE fights and is read through the cast to FightStartPve.
		if(fs.isPve)
		{
			FightStartPve vopve = vo as FightStartPve;
			_json += "\"fid\":" + vopve.fightData.id + ",";
		}

		_json += "\"fight\":" + vo.myFight + ",";
		_json += "\"win\":" + (GameInfo.isWin?1:0) + ",";
		_json += "\"mine\":[" + _jsonManPart + "],";
		_json += "\"enemy\":[" + _jsonEnemyPart + "]}";
		UnityEngine.Debug.Log(_json + GameInfo.listESafety);
		return _json;
	}
	public JsonData GetJsonData(bool IsDetectoin = false)
	{
		// Each call puts the first listEnemy entry at the front of listESafety before serializing.
		GameInfo.listESafety.Insert(0,GameInfo.listEnemy[0]);
		return JsonMapper.ToObject(ConversionJsonString(GameInfo.fightSType,GameInfo.listRole,GameInfo.listESafety,IsDetectoin));
	}
	public string GetString(bool IsDetectoin = false)
	{
		GameInfo.listESafety.Insert(0,GameInfo.listEnemy[0]);
		return ConversionJsonString(GameInfo.fightSType,GameInfo.listRole,GameInfo.listESafety,IsDetectoin);
	}
}
public class DetectionVo
{
	public string DetectionStr;
	public DetectionSkill detectoinSkill;
	public string[] ss = {"Attack1","Attack2","Attack3","Skill1","Skill2","Skill3"};
	public DetectionVo(FightRoleVo _fvo,bool _IsDetectoin = false)
	{
		List<User_skill> skill = new List<User_skill>();
		string _stringS = string.Empty;
		// A role with a pet reports the pet's skills. Otherwise skills are taken in the order of
		// ss, skipping names the dictionary lacks.
		if(_fvo.userPet != null)
		{
			skill = _fvo.userPet.Skills;
		}
		else
		{
			for(int i = 0;i<ss.Length;i++)
			{
				if(_fvo.skills.Count >= 1)
					if(DContainsKey(_fvo.skills,ss[i]))
						skill.Add(_fvo.skills[ss[i]].us);
			}
		}
		// With no skills, the skill field is left out entirely.
		if(skill.Count >= 1)
		{
			detectoinSkill = new DetectionSkill(skill,_IsDetectoin);
			_stringS = "," + detectoinSkill.skillName;
		}
		DetectionStr = "{\"id\":" + _fvo.eid + ",\"hp\":" + _fvo.property.hp + 
			",\"atk\":" + _fvo.property.attack + ",\"pDef\":" + _fvo.property.pDef + ",\"mDef\":" + _fvo.property.mDef + 
			",\"atkMax\":" + _fvo.atkMax + ",\"hurtHp\":" + _fvo.hurtHp + _stringS +  "}";
	}
	public bool DContainsKey(Dictionary<string,SkillData>_d,string _s)
	{
		return _d.ContainsKey(_s);
	}
}

public class DetectionSkill
{
	public DetectionEachSkill des;
	public string skillName = string.Empty;
	public DetectionSkill(List<User_skill> skills,bool _IsDetectoin = false)
	{
		if(!_IsDetectoin)
		{
			// Picks one skill at random, and a type 3 pick falls back to index 0. Example: with
			// four skills, a roll of 2 that is type 3 reports skills[0].
			int two = UnityEngine.Random.Range(0,skills.Count);
			if(skills[two].BSkill.type == 3)
				two = 0;
			des = new DetectionEachSkill(skills[two]);
			skillName = "\"skill\":[" + des.EachName + "]";
		}
		else
		{
			for(int i = 0;i<skills.Count;i++)
			{
				des = new DetectionEachSkill(skills[i]);
				if(skillName == string.Empty)
				{
					skillName = des.EachName; 
				} 
				else
				{
					skillName = skillName + "," + des.EachName;
				}
			}
			skillName = "\"skill\":[" + skillName + "]";
		}
	}
}
public class DetectionEachSkill
{
	public string EachName;
	public DetectionEachSkill(User_skill _skill)
	{
		int _tpye = _skill.BSkill.type;
		EachName = "{\"id\":" + _skill.BSkill.id + ",\"atk\":" + _skill.BSkill.atk + ",\"cd\":" + _skill.BSkill.cd +
			",\"anger\":" + _skill.BSkill.anger + ",\"type\":" + _tpye + 
			",\"hitRecover\":" + _skill.BSkill.hitRecover + "}";
	}
}
