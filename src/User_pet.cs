/*
 * Holds one pet record of a user, filled from a JSON row by SetData, and derives from it a stack
 * of attribute bonuses and a fight-power score. Each bonus source, such as base, level, equipment,
 * skills, ride, title, dress, maid, monster, artifacts, science, god, rune and fetters, is a
 * Property, mostly fetched from a DataPort manager and cached in a private field. The Property
 * getter adds these bonuses, multiplies the sum by a rate bundle and then by coe. IsPlayer (the
 * record's uid equals the logged-in user's) and IsRole decide which sources apply and whether slot
 * 0 or slot 1 of a two-slot manager result is taken. The UpdateData overloads null the caches so
 * the next read rebuilds them, and static totals sum FightPower over the teams.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using SimpleSQL;

[Serializable]
public class User_pet
{
    /// <summary>
    /// Marks id as the primary key for the SimpleSQL table mapping.
    /// </summary>
    [PrimaryKey]
    public int id { get; set; }
    /// <summary>
    /// Owner's user id; IsPlayer compares it with the logged-in user's uid, and that result
    /// switches most getters between live manager data and data carried in this record.
    /// </summary>
    public int uid { get; set; }
    /// <summary>
    /// Base pet id; BasePet looks it up, and UpdateData builds its per-pet cache keys "pet"+pid and
    /// "skill"+pid from it.
    /// </summary>
    public int pid { get; set; }
    /// <summary>
    /// Final factor on Property and PropertyNoFightLv: the summed and rate-multiplied total is
    /// multiplied by it last, so the default 1 leaves it unchanged.
    /// </summary>
    public float coe = 1f;
    public float hpPStart = 1f;
    /// <summary>
    /// Level; LvProperty multiplies the per-level bonus by it, and it is passed to the equip master
    /// lookup.
    /// </summary>
    public int lv { get; set; }
    /// <summary>
    /// Growth key matched against Base_grow.grow in BGrow.
    /// </summary>
    public int grow { get; set; }
    public int upgrade { get; set; }
    public int blood { get; set; }//生命值
    public string[] rune { get; set; }
    /// <summary>
    /// GodProperty reads entries 0 to 3 of this array as grade levels for the heart, body, sprite
    /// and eye bonuses.
    /// </summary>
    public string[] god { get; set; }
    public string[] godRate { get; set; }
    /// <summary>
    /// Each entry is one comma list of gem ids, and GetGodGemProperty sums that list.
    /// </summary>
    public string[] godGem { get; set; }
	public int card { get; set; }//契约
    /// <summary>
    /// Slot in the normal team; IsFormation treats any value above 0 as placed, and UserFightPower
    /// keeps only slots up to FORMATION_NUM.
    /// </summary>
    public int position { get; set; }
    /// <summary>
    /// The next four fields are the slots in the tower, pig, maid and ladder teams; IsFormation
    /// checks each of them the same way as position.
    /// </summary>
    public int positionTower { get; set; }
    public int positionPig { get; set; }
    public int positionMaid { get; set; }
    public int positionLadder { get; set; }
    public int addBloodNum { get; set; }//已经增加的血量总次数
    public int revival { get; set; }

    public int exp{get;set;}

    public User_pet()
    {
    }

    /// <summary>
    /// Builds the record from a JSON row through SetData, so the same key rules apply.
    /// </summary>
    public User_pet(JsonData data)
    {
        SetData(data);
    }

    private Base_grow bGrow;
    /// <summary>
    /// Looked up by grow on first read and kept until an UpdateData call clears bGrow; when no row
    /// matches it stays null, and the search runs again on the next read.
    /// </summary>
    public Base_grow BGrow
    {
        get {
            if (bGrow == null)
            {
                bGrow = DataPort.pet.ListBaseGrow.Find((Base_grow d) =>
                {
                    return d.grow == grow;
                });
            }
            return bGrow;
        }
    }


    /// <summary>
    /// Skill string in one of two forms: ids|levels, a comma list on each side of one bar, or a
    /// plain comma list of ids. IsRole treats the bar form as a role marker, and Skills parses both
    /// forms.
    /// </summary>
    public string skill { get; set; }

    
    /// <summary>
    /// Raw string handed to the rune manager in RuneProperty and carried over by Copy.
    /// </summary>
    public string property{get;set;}
    
    /// <summary>
    /// These two fields only hold the last value read, because LvExp and LvExpMax call the manager
    /// again on every read.
    /// </summary>
    private int lvExp = -1;
    private int lvExpMax=-1;

    public int LvExp {
        get {
            // Takes element 0 of the two-value result; LvExpMax takes element 1 of the same call,
            // so reading both runs the manager call twice.
            lvExp=DataPort.pet.GetFormatPetExp(this, GameConfig.PET_LV_MAX)[0];
            return lvExp;
        }
    }

    public int LvExpMax
    {
        get
        {
            lvExpMax=DataPort.pet.GetFormatPetExp(this, GameConfig.PET_LV_MAX)[1];
            return lvExpMax;
        }
    }
	
	
    private List<User_skill> skills;
    /// <summary>
    /// Built once from the skill string and the base pet's skill list, pairing the i-th id with the
    /// i-th base skill, and kept until UpdateData clears it. For another user's pet, SetData may
    /// already have filled the list from the payload, in which case this parsing never runs.
    /// </summary>
    public List<User_skill> Skills {
        get {
            if (skills == null) {
                skills = new List<User_skill>();
                List<Base_skill> bSkillList = this.BasePet.skills;

                // A null or empty skill string yields an empty list, which is still sorted and
                // cached.
                if (skill != null && !skill.Equals(string.Empty))
                {
                    if (skill.Contains("|"))
                    {
                        // Bar form: arr[0] holds skill ids and arr[1] their levels. Example:
                        // "11,12|3,5" with base skills A, B, C gives id 11 on A at level 3 and id
                        // 12 on B at level 5; a third id would stop the loop because there are
                        // only two levels.
                        string[] arr = skill.ToArray('|');
                        string[] idArr = arr[0].ToArray(',');
                        string[] levelArr = arr[1].ToArray(',');
                        for (int i = 0; i < idArr.Length; i++)
                        {
                            // Stops at the shortest of the ids, the levels and the base skills, so
                            // no index runs past an array.
                            if (i >= levelArr.Length || i >= bSkillList.Count)
                            {
                                break;
                            }
                            User_skill userSkill = new User_skill(int.Parse(idArr[i]), this.pid, bSkillList[i].id, int.Parse(levelArr[i]));
                            skills.Add(userSkill);
                        }
                    }
                    else
                    {
                        // The plain form carries no levels, so the i-th id gets level i+1: "11,12"
                        // becomes levels 1 and 2.
                        string[] arr = skill.ToArray(',');
                        for (int i = 0; i < arr.Length; i++)
                        {
                            if (i >= bSkillList.Count)
                            {
                                break;
                            }
                            User_skill userSkill = new User_skill(int.Parse(arr[i]), this.pid, bSkillList[i].id, i + 1);
                            skills.Add(userSkill);
                        }

                    }
                }

                // The final order follows each base skill's sort value, not the order of the
                // string.
                skills.Sort((User_skill x, User_skill y) => { return x.BSkill.sort.CompareTo(y.BSkill.sort); });

            }
            return skills;

        }
    }

    private User_ride uRide;
    /// <summary>
    /// Only the player's role pet fetches its ride. As a side effect, reading this property writes
    /// the ride id, or an empty string, into the user data. Other pets return whatever SetData or
    /// the setter stored.
    /// </summary>
    public User_ride UserRide
    {
        get {
            if (uRide == null && IsRole() && IsPlayer)
            {
                uRide = DataPort.ride.GetEquipedUserRide(FormationType.NORMAL, -1); 
                DataPort.user.data.ride = uRide==null ? string.Empty : uRide.rid.ToString();
            }
            return uRide;
        }
        set { uRide = value; }
    }

    private List<User_dress> uDresses;
    public List<User_dress> UserDresses
    {
        // For the role pet with user data loaded, fetches the equipped dresses and writes their
        // urls into the user's dress string in part order 1 to 4. Example: dresses on parts 1 and
        // 3 with urls a and c give "a,,c,".
        get { 
            if(uDresses==null && IsRole() && DataPort.user.data!=null)
            {
                uDresses = DataPort.dress.GetEquipedUserDresses();
                // Pre-filling parts 1 to 4 keeps four comma fields even when a part is bare; a
                // later dress on the same part overwrites an earlier one, and only keys 1 to 4 are
                // joined.
                Dictionary<int, string> dic = new Dictionary<int, string>();
                dic[1] = string.Empty;
                dic[2] = string.Empty;
                dic[3] = string.Empty;
                dic[4] = string.Empty;
                for (int i = 0, max = uDresses.Count; i < max; i++)
                {
                    dic[uDresses[i].BaseDress.part] = uDresses[i].BaseDress.urlSwf;
                }
                DataPort.user.data.dress = dic[1] + ',' + dic[2] + ',' + dic[3] + ',' + dic[4];
            }
            return uDresses; 
        }
        set { uDresses = value; }
    }

    private List<User_skill> equipedSkills;
    /// <summary>
    /// Holds the skills with equip above 0 and lv above 0, plus the ride's skill when a ride
    /// exists. FindAll returns a new list, so adding the ride skill leaves Skills untouched. Cached
    /// until UpdateData clears it.
    /// </summary>
    public List<User_skill> EquipedSkills
    {
        get {
            if (equipedSkills == null)
            {
                List<User_skill> skills = Skills;
                equipedSkills = skills.FindAll((User_skill u) => { return u.equip > 0 && u.lv > 0; });
                if (UserRide != null)
                {
                    equipedSkills.Add(UserRide.UserSkill);
                }
            }
            return equipedSkills;
        }
    }

    private List<User_skill> passiveSkills;
    /// <summary>
    /// Holds the learned skills (lv above 0) whose base type is 5; cached until the skill caches
    /// are cleared.
    /// </summary>
    public List<User_skill> PassiveSkills {
        get {
            if (passiveSkills == null)
            {
                List<User_skill> skills = Skills;
                passiveSkills = skills.FindAll((User_skill u) => { return u.BSkill.type == 5 && u.lv > 0; });

            }
            return passiveSkills;
        }
    }
    
    private List<User_equip> equips;
    /// <summary>
    /// Another user's pet uses only the list SetData read from the payload, or an empty one. For
    /// the player, only the role pet draws its equipment from the manager; every other pet of the
    /// player gets an empty list.
    /// </summary>
    public List<User_equip> Equips
    {
        get {
            if (!IsPlayer)
            {
                if (equips == null)
                {
                    equips = new List<User_equip>();
                }
                return equips;
            }
            if (equips == null)
            {
                if (IsRole())
                {
                    equips = DataPort.equip.GetUserEquipList(1);
                }
                else
                {
                    equips = new List<User_equip>();
                }
            }
            return equips;
        }
        set { equips = value; }
    }

    private Base_pet basePet;
    public Base_pet BasePet {
        get { 
            // Stays null while pid is 0, and then the lookup is tried again on each read.
            if(basePet==null && pid!=0){
                basePet = DataPort.pet.SelectFirstBase(pid);
            }
            return basePet; 
        }
    }

    private Property lvProperty;
    /// <summary>
    /// Per-level bonus: base stats are read with the second constructor argument true, scaled by
    /// phaseUp*growUp, then by lv. Example: phaseUp 2, growUp 1.5 and lv 10 scale those stats by 3
    /// and then by 10, which is 30 times.
    /// </summary>
    public Property LvProperty {
        get {
            if (lvProperty == null)
            {
                Property basePetP = new Property(BasePet, true);
                Property property = basePetP * (BGrow.phaseUp * BGrow.growUp);

                lvProperty = property * lv;
            }
            return lvProperty;
        }
    }

    private Property fightLvProperty;
    /// <summary>
    /// Only the player's non-role pets that sit in some formation get the award row for the user's
    /// fight level. Another user's pet gets an empty Property, and the player's role pet or
    /// unplaced pets get null.
    /// </summary>
    public Property FightLvProperty
    {
        get
        {
            if (!IsPlayer)
            {
                if (fightLvProperty == null)
                {
                    fightLvProperty = new Property();
                }
                return fightLvProperty;
            }
            if (fightLvProperty == null)
            {
                if (!IsRole()&&IsFormation())
                {
                    fightLvProperty = new Property();
                    if (DataPort.user != null && DataPort.user.data != null)
                    {
                        // Row chosen by the condition "lv = <fightlv>"; when no row matches, the
                        // Property stays empty.
                        Base_power_award award = Singleton.Instance.DBH.SelectFirstDB<Base_power_award>("base_power_award", "lv = " + DataPort.user.data.fightlv, string.Empty);
                        if (award != null)
                        {
                            fightLvProperty.InitValueFromJson(award.award);
                        }
                    }
                }
            }
            return fightLvProperty;
        }
        set { fightLvProperty = value; }
    }

    private Property baseProperty;
    /// <summary>
    /// Base stats scaled by phaseUp * ((growUp - 1) * ratio + 1), where the ratio comes from game
    /// config. Example: phaseUp 2, growUp 1.5 and ratio 0.4 give 2 * (0.5 * 0.4 + 1) = 2.4; growUp
    /// 1 leaves only phaseUp.
    /// </summary>
    public Property Baseproperty
    {
        get
        {
            if (baseProperty == null)
            {
                Property basePetP = new Property(BasePet);
                float num = BGrow.phaseUp * ((BGrow.growUp - 1) * DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_PET_BASE_PROPERTY) + 1);
                baseProperty = basePetP * num;
            }
            return baseProperty;
        }
    }

    private Property equipProperty;

	/// <summary>
	/// Sum of each piece's Property; with exactly six pieces the equip master bonus for this level
	/// is added too, so the total receives that bonus through this getter.
	/// </summary>
	public Property EquipProperty {
		get {
			if(equipProperty == null){
                equipProperty = new Property();
                List<User_equip> userEquips = Equips;
				for(int i = 0; i < Equips.Count; i++){
					User_equip userEquip = Equips[i];
					equipProperty += userEquip.Property;
				}
                if (Equips.Count == 6)
                {
                    equipProperty += DataPort.equipMaster.GetProperty(userEquips, lv);
                }
			}
			return equipProperty;
		}
	}

    /// <summary>
    /// Artifact list that ArtifactProperty uses for another user's pet; the player's pets use the
    /// manager's queue instead.
    /// </summary>
    public List<User_artifact> Artifacts { get { return artifacts; } set { artifacts = value; } }

    /// <summary>
    /// Fetter state passed to the fetter manager when the pet is not the player's or when fetters
    /// are closed.
    /// </summary>
    public User_fetters UserFetters { get { return userFetters; } set { userFetters = value; } }

    /// <summary>
    /// Maid list that MaidProperty uses for pets that are not the player's.
    /// </summary>
    public List<User_maid> ListMaid { get { return listMaid; } set { listMaid = value; } }


	private Property skillProperty;
	/// <summary>
	/// Adds the flat Property of every skill except passive ones; passive effects reach the total
	/// only through the multiplier built from SkillPassiveProperty.
	/// </summary>
	public Property SkillProperty {
		get {
			if(skillProperty == null){
				skillProperty = new Property();
				List<User_skill> skills = Skills;
				foreach(User_skill us in skills){
                    if (us.BSkill.type != (int)SkillType.PASSIVE)
                    {
                        skillProperty += us.Property;
                    }
				}

			}
			return skillProperty;
		}
	}

    private Property skillPassiveProperty;
    /// <summary>
    /// Built from PassiveSkills: each skill's base property JSON is read, and skills whose
    /// pskillType equals PROPERTY_UP_ADD are left out. Every other passive skill, including one
    /// with no pskillType key, adds its PercentProperty.
    /// </summary>
    public Property SkillPassiveProperty
    {
        get
        {
            if (skillPassiveProperty == null)
            {
                skillPassiveProperty = new Property();
                List<User_skill> skills = PassiveSkills;
                for (int i = 0; i < skills.Count; i++)
                {
                    User_skill us = skills[i];
                    Base_skill bs = us.BSkill;
                    LitJson.JsonData j = LitJson.JsonMapper.ToObject(bs.property);
                    if (((IDictionary)j).Contains("pskillType"))
                    {
                        int pskillType = (int)j["pskillType"];
                        //属性增幅叠加
                        if (pskillType != PassiveSkillType.PROPERTY_UP_ADD)
                        {
                            skillPassiveProperty += us.PercentProperty;
                        }
                    }
                    else
                    {
                        skillPassiveProperty += us.PercentProperty;
                    }
                }

            }
            // Set on each read, after the cache check, so the returned object always carries the
            // rate flag.
            skillPassiveProperty._isUpRate = true;
            return skillPassiveProperty;
        }
    }

    private Property skillPercentProperty;
    /// <summary>
    /// Sum of PercentProperty over all skills, passive or not, flagged as a rate; the print helpers
    /// show it, but Property does not use it.
    /// </summary>
    public Property SkillPercentProperty
    {
        get
        {
            if (skillPercentProperty == null)
            {
                skillPercentProperty = new Property();
                List<User_skill> skills = Skills;
                for (int i = 0; i < skills.Count; i++)
                {
                    User_skill us = skills[i];
                    skillPercentProperty += us.PercentProperty;
                }
            }
            skillPercentProperty._isUpRate = true;
            return skillPercentProperty;
        }
    }

    private Property dressProperty;
    /// <summary>
    /// Not cached for the player: each read takes the permanent dress Property for the role pet and
    /// a fresh empty one for other pets. Another user's pet returns only what the setter stored,
    /// which may be null.
    /// </summary>
    public Property DressProperty
    {
        get
        {
            if (!IsPlayer)
            {
                return dressProperty;
            }
            if (IsRole())
            {
                dressProperty = User_dress.PerminentProperty;
            }
            else
            {
                dressProperty = new Property();
            }
            return dressProperty;
        }
        set { dressProperty = value; }
    }

    private Property rideProperty;
    /// <summary>
    /// For the player, sums the Property of the latest rides from the user's ride list, adds the
    /// permanent ride bonus and caches the result. The same sum applies to every pet of the player,
    /// role or not.
    /// </summary>
    public Property RideProperty {
        get {
            if (!IsPlayer)
            {
                return rideProperty;
            }
            if(rideProperty == null){
                rideProperty = new Property();
                List<User_ride> rides = DataPort.ride.GetLastestUserRides(DataPort.ride.GetUserRides(false));
                for(int i = 0; i < rides.Count; i++){
                    User_ride ur = rides[i];
                    rideProperty += ur.Property;
                }

                rideProperty += User_ride.PerminentProperty;
            }
            return rideProperty;
        }
        set { rideProperty = value; }
    }

    private Property maidProperty;
    /// <summary>
    /// The maid manager returns a pair: index 0 is taken for the role pet and index 1 for the
    /// others. When the maid function is closed the player gets two empty Properties, so the value
    /// is empty but not null; another user's pet uses listMaid.
    /// </summary>
    public Property MaidProperty
    {
        get
        {
            if (maidProperty == null)
            {
                Property[] ps;
                if (IsPlayer)
                {
                    if(OpenFunc.IsOpen(BtnFuncCellType.n女仆))
                    {
                        ps = DataPort.maid.GetMaidProperty(DataPort.maid.getAllUserMaids(), IsPlayer);
                    }
                    else
                    {
                        ps = new Property[]{new Property(),new Property()};
                    }
                }
                else
                {
                    ps = DataPort.maid.GetMaidProperty(listMaid, IsPlayer);
                }
                if (IsRole())
                {
                    maidProperty = ps[0];
                }
                else
                {
                    maidProperty = ps[1];
                }
            }
            return maidProperty;
        }
        set { maidProperty = value; }
    }

    private Property titleProperty;
    /// <summary>
    /// Player only: the user's own title bonus, cached until the title key or a full UpdateData
    /// clears it.
    /// </summary>
    public Property TitleProperty
    {
        get
        {
            if (!IsPlayer)
            {
                return titleProperty;
            }
            if (titleProperty == null)
            {
                titleProperty = DataPort.title.GetOwnUserProperty();
            }
            return titleProperty;
        }
        set { titleProperty = value; }
    }

    /// <summary>The title shown on this pet: the cached title property, rebuilt when cleared.</summary>
    public Property userTitle
    {
        get { return TitleProperty; }
        set { TitleProperty = value; }
    }
	
    private Property godProperty;
    /// <summary>
    /// Built only when god is set. The heart, body, sprite and eye bonuses come from the grade rows
    /// whose lv matches god[0] to god[3], and each gem group in godGem then adds its sum. Each of
    /// the four lookups expects a matching grade row.
    /// </summary>
    public Property GodProperty{
        get{
            if(godProperty == null && god!=null){
                godProperty=new Property();

                Property gp = null;
                Base_god_grade ba = DataPort.pet.ListGodGrade.Find((Base_god_grade d) =>
                {
                    // int.Parse runs inside the predicate, once for each grade row compared.
                    return d.lv == int.Parse(god[0]);
                });
                Property god1=new Property();
                god1.InitValueFromJson(ba.heartPro);
                ba =DataPort.pet.ListGodGrade.Find((Base_god_grade d) => { return d.lv == int.Parse(god[1]); });
                Property god2=new Property();
                god2.InitValueFromJson(ba.bodyPro  );
                ba =DataPort.pet.ListGodGrade.Find((Base_god_grade d) => { return d.lv == int.Parse(god[2]); });
                Property god3=new Property();
                god3.InitValueFromJson(ba.spritePro);
                ba =DataPort.pet.ListGodGrade.Find((Base_god_grade d) => { return d.lv == int.Parse(god[3]); });
                Property god4=new Property();
                god4.InitValueFromJson(ba.eyePro);
                godProperty=god1+god2+god3+god4;

                for (int i = 0, max = godGem.Length; i < max; i++)
                {
                    gp =GetGodGemProperty(i);
                    if (gp != null)
                    {
                        godProperty += gp;
                    }  
                }

            }
            return godProperty;
        }
    }

    /// <summary>
    /// Sums the base gem Property for each id above 0 in one comma group and skips ids of 0 or
    /// below. Example: "101,0,205" adds gems 101 and 205. Returns null when the group holds no
    /// positive id, and GodProperty checks for that.
    /// </summary>
    private Property GetGodGemProperty(int _index = 0)
    {
        string[] gemId = godGem[_index].ToArray(',');
        int leng = gemId.Length;
        Base_gem b = null;
        Property p = null;
        for (int i = 0; i < leng; i++)
        {
            if (int.Parse(gemId[i]) > 0)
            {
                // The lambda captures the loop variable i, but Find runs at once, so it sees the
                // current value.
                b = DataPort.gem.ListBaseGem.Find((Base_gem d) => { return d.id == int.Parse(gemId[i]); });
                if (p == null)
                {
                    p = new Property();
                    p.InitValueFromJson(b.property);
                }
                else
                {
                    Property t = new Property();
                    t.InitValueFromJson(b.property);
                    p += t;
                }
            }
        }
        return p;
    }

    private Property sciencePersonProperty;
    /// <summary>
    /// Player only: the science result for argument 0, cached. Property adds it to the sum, while
    /// SciencePersonPropertyMul, argument 1, goes into the multiplier. Both the getter and the
    /// setter force the rate flag.
    /// </summary>
    public Property SciencePersonProperty
    {
        get {
            if (!IsPlayer)
            {
                return sciencePersonProperty;
            }
            if (sciencePersonProperty == null)
            {
                sciencePersonProperty = DataPort.sciencePerson.GetProperty(DataPort.sciencePerson.UserSciencePerson.ListUserPerson,0);
            }
            sciencePersonProperty._isUpRate = true;
            return sciencePersonProperty; 
        }
        set {
            sciencePersonProperty = value;
            if (sciencePersonProperty != null)
            {
                sciencePersonProperty._isUpRate = true;
            }
        }
    }

    private Property sciencePersonPropertyMul;
    public Property SciencePersonPropertyMul
    {
        get
        {
            if (!IsPlayer)
            {
                return sciencePersonPropertyMul;
            }
            if (sciencePersonPropertyMul == null)
            {
                sciencePersonPropertyMul = DataPort.sciencePerson.GetProperty(DataPort.sciencePerson.UserSciencePerson.ListUserPerson, 1);
            }
            sciencePersonPropertyMul._isUpRate = true;
            return sciencePersonPropertyMul; 
        }
        set {
            sciencePersonPropertyMul = value;
            if (sciencePersonPropertyMul != null)
            {
                sciencePersonPropertyMul._isUpRate = true;
            }
        }
    }

    private Property runProperty;
    /// <summary>
    /// Computed only when the rune function is open and the pet is not the role, from the property
    /// string. Otherwise it stays null, and the next read checks again.
    /// </summary>
    public Property RuneProperty
    {
        get
        {
            if (runProperty == null)
            {
                if (OpenFunc.IsOpen(BtnFuncCellType.y英雄符文))
                {
                    if (!IsRole())
                    {
                        runProperty = DataPort.rune.RuneProperty(property);
                    }
                }
            }
            return runProperty;
        }
        set {
            runProperty = value;
        }
    }

    private Property artifactProperty;
    /// <summary>
    /// Not cached: each read recomputes the artifact pair and takes index 0 for the role pet and
    /// index 1 for the others. The player's pets use the manager's queue, and other pets use the
    /// artifacts list.
    /// </summary>
    public Property ArtifactProperty
    {
        get
        {
            Property[] ps;
            if (IsPlayer)
            {
                ps = DataPort.artifact.GetArtifactPropertyAll(DataPort.artifact.queueNotSort, IsPlayer);
            }
            else
            {
                ps = DataPort.artifact.GetArtifactPropertyAll(artifacts, IsPlayer);
            }
            if (IsRole())
            {
                artifactProperty = ps[0];
            }
            else
            {
                artifactProperty = ps[1];
            }
            return artifactProperty;
        }
        set { artifactProperty = value; }
    }

    private Property mosterProperty;
    /// <summary>
    /// Player only: monster bonuses over all copies, index 0 for the role and index 1 for other
    /// pets, cached until the monster key clears it.
    /// </summary>
    public Property MosterProperty {
        get {
            if (!IsPlayer)
            {
                return mosterProperty;
            }
            {
                if (mosterProperty == null)
                {
                    Property[] ps = DataPort.monsterC.PropertyMonster(DataPort.monsterC.GetCopyAll());
                    mosterProperty = IsRole() ? ps[0] : ps[1];
                }
            }
            return mosterProperty;
        }
        set {
            mosterProperty = value;
        }
    }

    private Property equipMasterProperty;
    /// <summary>
    /// Set only for the player's role pet and null for the player's other pets. The print helpers
    /// show it, while the total receives this bonus through EquipProperty.
    /// </summary>
    public Property EquipMasterProperty
    {
        get {
            if (!IsPlayer)
            {
                return equipMasterProperty;
            }
            if (equipMasterProperty == null)
            {
                if (IsRole())
                {
                    equipMasterProperty = DataPort.equipMaster.GetProperty(Equips, lv);
                }
            }
            return equipMasterProperty; 
        }
        set {
            equipMasterProperty = value;
        }
    }

    private Property _fightProperty;
    /// <summary>
    /// A Property set through the setter takes precedence; otherwise a freshly computed total is
    /// returned each time and not stored. UpdateData clears the set value.
    /// </summary>
    public Property FightProperty
    {
        get
        {
            if (_fightProperty == null)
            {
                return Property;
            }
            return _fightProperty;
        }
        set {
            _fightProperty = value;
        }
    }

    public void SetFightProperty(Property p)
    {

    }

    private User_fetters userFetters = new User_fetters();

    private Property fetterProperty;
    /// <summary>
    /// Recomputed on every read. For the player with fetters open, the manager uses its own fetter
    /// data; otherwise the stored userFetters is passed in. Property multiplies Baseproperty by
    /// this result.
    /// </summary>
    public Property FetterProperty { get 
        {
            if (IsPlayer && OpenFunc.IsOpen(BtnFuncCellType.y英雄羁绊))
            {
                fetterProperty = DataPort.fetter.GetFetterProperty(this, IsPlayer);
            }
            else
            {
                fetterProperty = DataPort.fetter.GetFetterProperty(this, IsPlayer, userFetters);
            }
            
            return fetterProperty;
        } 
        set {
            fetterProperty = value;
        }
    }

    private Property artifactUpgradeProperty;
    /// <summary>
    /// Player only; index 0 is taken for the role and index 1 otherwise. When the manager returns
    /// null, the field stays null and the call is retried on the next read.
    /// </summary>
    public Property ArtifactUpgradeProperty
    {
        get
        {
            if (!IsPlayer)
            {
                return artifactUpgradeProperty;
            }
            if (artifactUpgradeProperty == null)
            {
                Property[] ps = DataPort.artifact.GetUserDiskUpgradeProperty(DataPort.artifact.queueNotSort, IsPlayer);
                if (ps != null)
                {
                    if (IsRole())
                    {
                        artifactUpgradeProperty = ps[0];
                    }
                    else
                    {
                        artifactUpgradeProperty = ps[1];
                    }
                }
            }
            return artifactUpgradeProperty;
        }
        set { artifactUpgradeProperty = value; }
    }

    private Property artifactDiskProperty;
    /// <summary>
    /// Same pattern as ArtifactUpgradeProperty, applied to the disk bonuses.
    /// </summary>
    public Property ArtifactDiskProperty
    {
        get
        {
            if (!IsPlayer)
            {
                return artifactDiskProperty;
            }
            if (artifactDiskProperty == null)
            {
                Property[] ps = DataPort.artifact.GetUserDiskProperty(DataPort.artifact.queueNotSort, IsPlayer);
                if (ps != null)
                {
                    if (IsRole())
                    {
                        artifactDiskProperty = ps[0];
                    }
                    else
                    {
                        artifactDiskProperty = ps[1];
                    }
                }
            }
            return artifactDiskProperty;
        }
        set { artifactDiskProperty = value; }
    }

    private Property totalProperty;

	/// <summary>
	/// Recomputed on every read; the local totalProperty hides the field of that name, so nothing
	/// is stored. The additive part is Baseproperty (times FetterProperty when present) plus level,
	/// equipment, skills, ride and title. Non-role pets add rune, god and fight-level bonuses, the
	/// role adds dress, and then monster, maid, artifact, disk, upgrade and additive science
	/// bonuses follow.
	/// </summary>
	public Property Property {
		get {
            Property totalProperty;

            Property pp_1;

            if (FetterProperty != null)
            {
                pp_1 = Baseproperty * FetterProperty;
            }
            else
            {
                pp_1 = Baseproperty;
            }

            Property totalProperty_2 = pp_1 + LvProperty + EquipProperty + SkillProperty;
            if (RideProperty != null)
            {
                totalProperty_2 += RideProperty;
            }
            if (TitleProperty != null)
            {
                totalProperty_2 += TitleProperty;
            }

            if (!IsRole())
            {
                if (RuneProperty != null)
                {
                    totalProperty_2 += RuneProperty;
                }
                if (GodProperty != null)
                {
                    totalProperty_2 += GodProperty;
                }
                if (FightLvProperty != null)
                {
                    totalProperty_2 += FightLvProperty;
                }
            }
            else
            {
                if (DressProperty != null)
                {
                    totalProperty_2 += DressProperty;
                }
            }
            if (MosterProperty != null)
            {
                totalProperty_2 += MosterProperty;
            }
            if (MaidProperty != null)
            {
                totalProperty_2 += MaidProperty;
            }
            if (ArtifactProperty != null)
            {
                totalProperty_2 += ArtifactProperty;
            }

            if (ArtifactDiskProperty != null)
            {
                totalProperty_2 += ArtifactDiskProperty;
            }
            if (ArtifactUpgradeProperty != null)
            {
                totalProperty_2 += ArtifactUpgradeProperty;
            }
            if (SciencePersonProperty != null)
            {
                SciencePersonProperty._isUpRate = true;
                totalProperty_2 += SciencePersonProperty;
            }
            // The multiplier is built from the passive-skill rates and the multiplicative science
            // rates and flagged as a rate; the additive sum is multiplied by it, and coe scales
            // the result last.
            Property p_4=new Property();
            if (SkillPassiveProperty !=null)
            {
                p_4 += SkillPassiveProperty;
            }
            if (SciencePersonPropertyMul != null)
            {
                SciencePersonPropertyMul._isUpRate = true;
                p_4 += SciencePersonPropertyMul;
            }
            p_4._isUpRate = true;
            totalProperty_2 *= p_4;
            totalProperty = totalProperty_2 * coe;

			return totalProperty;
		}
	}

    /// <summary>
    /// Same formula as Property, but without the fight-level bonus and with equipment added only
    /// for the role pet; FightPowerAtFightLv builds on this value.
    /// </summary>
    public Property PropertyNoFightLv
    {
        get
        {
            Property totalProperty;

            Property pp_1;

            if (FetterProperty != null)
            {
                pp_1 = Baseproperty * FetterProperty;
            }
            else
            {
                pp_1 = Baseproperty;
            }

            Property totalProperty_2 = pp_1 + LvProperty  + SkillProperty;
            if(IsRole())
            {
                totalProperty_2 += EquipProperty;
            }
            if (RideProperty != null)
            {
                totalProperty_2 += RideProperty;
            }
            if (TitleProperty != null)
            {
                totalProperty_2 += TitleProperty;
            }

            if (!IsRole())
            {
                if (RuneProperty != null)
                {
                    totalProperty_2 += RuneProperty;
                }
                if (GodProperty != null)
                {
                    totalProperty_2 += GodProperty;
                }
            }
            else
            {
                if (DressProperty != null)
                {
                    totalProperty_2 += DressProperty;
                }
            }
            if (MosterProperty != null)
            {
                totalProperty_2 += MosterProperty;
            }
            if (MaidProperty != null)
            {
                totalProperty_2 += MaidProperty;
            }
            if (ArtifactProperty != null)
            {
                totalProperty_2 += ArtifactProperty;
            }

            if (ArtifactDiskProperty != null)
            {
                totalProperty_2 += ArtifactDiskProperty;
            }
            if (ArtifactUpgradeProperty != null)
            {
                totalProperty_2 += ArtifactUpgradeProperty;
            }
            if (SciencePersonProperty != null)
            {
                SciencePersonProperty._isUpRate = true;
                totalProperty_2 += SciencePersonProperty;
            }

            Property p_4 = new Property();
            if (SkillPassiveProperty != null)
            {
                p_4 += SkillPassiveProperty;
            }
            if (SciencePersonPropertyMul != null)
            {
                SciencePersonPropertyMul._isUpRate = true;
                p_4 += SciencePersonPropertyMul;
            }
            p_4._isUpRate = true;
            totalProperty_2 *= p_4;
            totalProperty = totalProperty_2 * coe;
            return totalProperty;
        }
    }

    /// <summary>
    /// Debug text listing every non-null part with its label, then the full total; reading the
    /// getters builds and caches those parts as a side effect.
    /// </summary>
    public string PrintData()
	{
		string str = "petID:" + pid+"\nUid=" + uid+"\n";
		if (Baseproperty != null) {
			str+="基础属性 Baseproperty:\n" + Baseproperty.Print()+"\n";
		}
        if (SkillPercentProperty != null)
        {
			str+="技能属性 SkillPercentProperty:\n" + SkillPercentProperty.Print()+"\n";
		}

        if (LvProperty != null)
        {
			str+="等级提升属性 LvProperty:\n" + LvProperty.Print()+"\n";
		}
        if (EquipProperty != null)
        {
			str+="装备属性 EquipProperty:\n" + EquipProperty.Print()+"\n";
		}
        if (SkillProperty != null)
        {
			str+="技能属性 SkillProperty:\n" + SkillProperty.Print()+"\n";
		}
        if (DressProperty != null)
        {
			str+="装扮属性 DressProperty:\n" + DressProperty.Print()+"\n";
		}
        if (RideProperty != null)
        {
			str+="坐骑属性 RideProperty:\n" + RideProperty.Print()+"\n";
		}
        if (TitleProperty != null)
        {
			str+="称号属性 TitleProperty:\n" + TitleProperty.Print()+"\n";
		}
        if (MaidProperty != null)
        {
			str+="女仆属性 MaidProperty:\n" + MaidProperty.Print()+"\n";
		}
        if (RuneProperty != null)
        {
			str+="英雄符文 RuneProperty:\n" + RuneProperty.Print()+"\n";
		}
        if (MosterProperty != null)
        {
			str+="怪物图鉴 MosterProperty:\n" + MosterProperty.Print()+"\n";
		}
        if (GodProperty != null)
        {
			str+="神灵属性 GodProperty:\n" + GodProperty.Print()+"\n";
		}
        if (EquipMasterProperty != null)
        {
			str+="装备大师 EquipMasterProperty:\n" + EquipMasterProperty.Print()+"\n";
		}
        if (SkillPassiveProperty != null)
        {
            str += "被动技能提升属性 SkillPassiveProperty:\n" + SkillPassiveProperty.Print() + "\n";
        }
        if (FightLvProperty != null)
        {
            str += "战力等级提升属性 FightLvProperty:\n" + FightLvProperty.Print() + "\n";
        }
        if (SciencePersonProperty != null)
        {
            str += "个人科技相加属性 SciencePersonProperty:\n" + SciencePersonProperty.Print() + "\n";
        }
        if (SciencePersonPropertyMul != null)
        {
            str += "个人科技想乘属性 SciencePersonPropertyMul:\n" + SciencePersonPropertyMul.Print() + "\n";
        }
        if (ArtifactProperty != null)
        {
            str += "神器属性 ArtifactProperty:\n" + ArtifactProperty.Print() + "\n";
        }
        if (FetterProperty != null)
        {
            str += "羁绊属性 FetterProperty:\n" + FetterProperty.Print() + "\n";
        }

        str += "总属性 totalProperty:" + Property.Print() + "\n";

		return str;
    }

    /// <summary>
    /// Same layout as PrintData, but each part shows its FightPower; the last line uses this pet's
    /// cached FightPower, which includes the skill power and the fixed offset.
    /// </summary>
    public string PrintFightPower()
    {
        string str = "petID:" + pid + "\nUid=" + uid + "\n";
        if (Baseproperty != null)
        {
            str += "基础属性 Baseproperty:\n" + Baseproperty.FightPower + "\n";
        }
        if (SkillPercentProperty != null)
        {
            str += "技能属性 SkillPercentProperty:\n" + SkillPercentProperty.FightPower + "\n";
        }

        if (LvProperty != null)
        {
            str += "等级提升属性 LvProperty:\n" + LvProperty.FightPower + "\n";
        }
        if (EquipProperty != null)
        {
            str += "装备属性 EquipProperty:\n" + EquipProperty.FightPower + "\n";
        }
        if (SkillProperty != null)
        {
            str += "技能属性 SkillProperty:\n" + SkillProperty.FightPower + "\n";
        }
        if (DressProperty != null)
        {
            str += "装扮属性 DressProperty:\n" + DressProperty.FightPower + "\n";
        }
        if (RideProperty != null)
        {
            str += "坐骑属性 RideProperty:\n" + RideProperty.FightPower + "\n";
        }
        if (TitleProperty != null)
        {
            str += "称号属性 TitleProperty:\n" + TitleProperty.FightPower + "\n";
        }
        if (MaidProperty != null)
        {
            str += "女仆属性 MaidProperty:\n" + MaidProperty.FightPower + "\n";
        }
        if (RuneProperty != null)
        {
            str += "英雄符文 RuneProperty:\n" + RuneProperty.FightPower + "\n";
        }
        if (MosterProperty != null)
        {
            str += "怪物图鉴 MosterProperty:\n" + MosterProperty.FightPower + "\n";
        }
        if (GodProperty != null)
        {
            str += "神灵属性 GodProperty:\n" + GodProperty.FightPower + "\n";
        }
        if (EquipMasterProperty != null)
        {
            str += "装备大师 EquipMasterProperty:\n" + EquipMasterProperty.FightPower + "\n";
        }
        if (SkillPassiveProperty != null)
        {
            str += "被动技能提升属性 SkillPassiveProperty:\n" + SkillPassiveProperty.FightPower + "\n";
        }
        if (FightLvProperty != null)
        {
            str += "战力等级提升属性 FightLvProperty:\n" + FightLvProperty.FightPower + "\n";
        }


        if (SciencePersonProperty != null)
        {
            str += "个人科技相加属性 SciencePersonProperty:\n" + SciencePersonProperty.FightPower + "\n";
        }
        if (SciencePersonPropertyMul != null)
        {
            str += "个人科技相乘属性 SciencePersonPropertyMul:\n" + SciencePersonPropertyMul.FightPower + "\n";
        }
        if (ArtifactProperty != null)
        {
            str += "神器属性 ArtifactProperty:\n" + ArtifactProperty.FightPower + "\n";
        }
        if (FetterProperty != null)
        {
            str += "羁绊属性 FetterProperty:\n" + FetterProperty.FightPower + "\n";
        }

        str += "总属性 TotalFightPower" + FightPower + "\n";

        return str;
    }

    /// <summary>
    /// Writes the parts to Debug.Log; the total is computed only when printTotalProperty is true.
    /// Unlike PrintData, it leaves out FetterProperty.
    /// </summary>
    public void Print(bool printTotalProperty = false)
    {
        string str = "petID:" + pid+"\nUid=" + uid+"\n";
        if (Baseproperty != null)
        {
            str+="Baseproperty:\n" + Baseproperty.Print()+"\n";
        }
        if (SkillPercentProperty != null)
        {
            str+="SkillPercentProperty:\n" + SkillPercentProperty.Print()+"\n";
        }
        if (LvProperty != null)
        {
            str+="LvProperty:\n" + LvProperty.Print()+"\n";
        }
        if (EquipProperty != null)
        {
            str+="EquipProperty:\n" + EquipProperty.Print()+"\n";
        }
        if (SkillProperty != null)
        {
            str+="SkillProperty:\n" + SkillProperty.Print()+"\n";
        }
        if (DressProperty != null)
        {
            str+="DressProperty:\n" + DressProperty.Print()+"\n";
        }
        if (RideProperty != null)
        {
            str+="RideProperty:\n" + RideProperty.Print()+"\n";
        }
        if (TitleProperty != null)
        {
            str+="TitleProperty:\n" + TitleProperty.Print()+"\n";
        }
        if (MaidProperty != null)
        {
            str+="MaidProperty:\n" + MaidProperty.Print()+"\n";
        }
        if (RuneProperty != null)
        {
            str+="RuneProperty:\n" + RuneProperty.Print()+"\n";
        }
        if (MosterProperty != null)
        {
            str+="MosterProperty:\n" + MosterProperty.Print()+"\n";
        }
        if (GodProperty != null)
        {
            str+="GodProperty:\n" + GodProperty.Print()+"\n";
        }
        if (EquipMasterProperty != null)
        {
            str+="EquipMasterProperty:\n" + EquipMasterProperty.Print()+"\n";
        }
        if (SkillPassiveProperty != null)
        {
            str += "SkillPassiveProperty:\n" + SkillPassiveProperty.Print() + "\n";
        }
        if (FightLvProperty != null)
        {
            str += "FightLvProperty:\n" + FightLvProperty.Print() + "\n";
        }
        if (SciencePersonProperty != null)
        {
            str += "SciencePersonProperty:\n" + SciencePersonProperty.Print() + "\n";
        }
        if (SciencePersonPropertyMul != null)
        {
            str += "SciencePersonPropertyMul:\n" + SciencePersonPropertyMul.Print() + "\n";
        }
        if (ArtifactProperty != null)
        {
            str += "ArtifactProperty:\n" + ArtifactProperty.Print() + "\n";
        }
        if (printTotalProperty)
        {
			str+="Property:\n" + Property.Print()+"\n";
		}

        
        Debug.Log(str);
    }
	
    /// <summary>
    /// True when any of the five team slots is above 0; FightLvProperty uses it to give the
    /// fight-level bonus only to placed pets.
    /// </summary>
    public bool IsFormation()
    {
        if (position > 0)
        {
            return true;
        }
        else
            if (positionLadder > 0)
            {
                return true;
            }
            else
                if (positionMaid > 0)
                {
                    return true;
                }
                else
                    if (positionPig > 0)
                    {
                        return true;
                    }
                    else
                        if (positionTower > 0)
                        {
                            return true;
                        }
        return false;
    }

    private int _fightPower=-1;
    /// <summary>
    /// Cached, with -1 meaning stale. The skill part runs over EquipedSkills minus the strengthen
    /// and passive types. Rate is the two-argument config read for ATK skills and the one-argument
    /// read otherwise. Each skill adds a * 100^((lv - 1) * b + 1) * rate, where a and b are the
    /// one- and two-argument reads of RATIO_SKILL_FIGHTPOWER, or of its HERO variant when roleType
    /// is not 0. Example: a 2, b 0.5, lv 3 and rate 1 give 2 * 100^2 = 20000.
    /// </summary>
    public int FightPower { 
        get {
            if (_fightPower == -1)
            {
                float skillFightPower = 0;
                List<User_skill> skills = EquipedSkills;
                for (int i = 0; i < skills.Count; i++)
                {
                    User_skill us = skills[i];
                    if (us.BSkill.type == (int)SkillType.INFORCE || us.BSkill.type == (int)SkillType.PASSIVE)//强化不算
                    {
                        continue;
                    }
                    float rate = us.BSkill.type == (int)SkillType.ATK ? DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_FIGHTPOWER_SKILL, 1) : DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_FIGHTPOWER_SKILL);
                    if (us.BSkill.roleType == 0)
                    {
                        skillFightPower += DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_SKILL_FIGHTPOWER) * Mathf.Pow(100, ((us.lv - 1) * DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_SKILL_FIGHTPOWER, 1) + 1)) * rate;
                    }else{
						skillFightPower += DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_SKILL_FIGHTPOWER_HERO) * Mathf.Pow(100, ((us.lv - 1) * DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_SKILL_FIGHTPOWER_HERO, 1) + 1)) * rate;
					}
                }
                // Adds the attribute total's own FightPower to the skill part, truncates to int,
                // then lowers the result by a fixed 1000.
                _fightPower = (int)(Property.FightPower + skillFightPower);

                _fightPower -= 1000;
            }
            return _fightPower;
        }
    }

    private int _fightPowerAtFightLv = -1;
    private int _curFightLv = -1;
    /// <summary>
    /// Uses the same skill formula as FightPower, with both rates read once before the loop, but
    /// applies it to PropertyNoFightLv. _curFightLv records the fight level at build time; the
    /// value is rebuilt only after UpdateData resets _fightPowerAtFightLv.
    /// </summary>
    public int FightPowerAtFightLv
    {
        get
        {
            if (_fightPowerAtFightLv == -1 || _curFightLv == -1)
            {
				float skillFightPower = 0;//技能战力
                // Reads user data without a null check, so user data must be loaded before this
                // getter runs.
                _curFightLv = DataPort.user.data.fightlv;
				List<User_skill> skills = EquipedSkills;
                float rate_atk = DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_FIGHTPOWER_SKILL, 1);
                float rate_super = DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_FIGHTPOWER_SKILL);
                for (int i = 0; i < skills.Count; i++)
                {
                    User_skill us = skills[i];
                    if (us.BSkill.type == (int)SkillType.INFORCE || us.BSkill.type == (int)SkillType.PASSIVE)//强化不算
                    {
                        continue;
                    }
                    float rate = us.BSkill.type == (int)SkillType.ATK ? rate_atk : rate_super;
                    if (us.BSkill.roleType == 0)
                    {
                        skillFightPower += DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_SKILL_FIGHTPOWER) * Mathf.Pow(100, ((us.lv - 1) * DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_SKILL_FIGHTPOWER, 1) + 1)) * rate;
                    }else{
						skillFightPower += DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_SKILL_FIGHTPOWER_HERO) * Mathf.Pow(100, ((us.lv - 1) * DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_SKILL_FIGHTPOWER_HERO, 1) + 1)) * rate;
					}
                }
                _fightPowerAtFightLv = (int)(PropertyNoFightLv.FightPower + skillFightPower);

                _fightPowerAtFightLv -= 1000;
            }
            return _fightPowerAtFightLv;
        }
    }

    private List<HeroPetFetterData> fetterData;
    /// <summary>
    /// Builds one entry for each fetter id in the base pet's fettersid list and caches the list; it
    /// stays null while the fetter function is closed. Entries with a level above 0 get status 1
    /// and sortId 0, so they sort ahead of locked ones.
    /// </summary>
    public List<HeroPetFetterData> FetterData
    {
        get
        {
            if (fetterData == null)
            {
                if (OpenFunc.IsOpen(BtnFuncCellType.y英雄羁绊))
                {
                    fetterData = new List<HeroPetFetterData>();
                    List<Base_fetters> f = new List<Base_fetters>();
                    string[] arr = BasePet.fettersid.ToArray(',');
                    int max = arr.Length;
                    for (int i = 0; i < max; i++)
                    {
                        f.Add(DataPort.fetter.ListFetters.Find((Base_fetters d) => { return d.id == int.Parse(arr[i]); }));
                    }
                    max = f.Count;
                    for (int i = 0; i < max; i++)
                    {
                        HeroPetFetterData pdata = new HeroPetFetterData();
                        pdata.baseFetters = f[i];
                        pdata.type = 0;
                        pdata.name = f[i].name;
                        pdata.heros = f[i].hero;
                        pdata.lvup = f[i].lvup;
                        pdata.fetterId = f[i].id;
                        pdata.lv = DataPort.fetter.GetUserFetterLv(f[i].id);
                        if (pdata.lv > 0)
                        {
                            pdata.status = 1;
                            pdata.sortId = 0;
                        }
                        else
                        {
                            pdata.status = 0;
                            pdata.sortId = 1;
                        }
                        Property p1 = new Property();
                        p1.InitValueFromJson(f[i].prop, "%", true);
                        Property p2 = new Property();
                        p2.InitValueFromJson(f[i].prop_up, "%", true);
                        // The current bonus is prop plus prop_up for each level past the first;
                        // the next-level bonus is set only while lv is below the number of lvup
                        // entries. Example: lv 3 with five lvup entries gives p1 + 2*p2 now and p1
                        // + 3*p2 next; lv 0 gives p1 for both.
                        int lvTemp = pdata.lv - 1 > 0 ? pdata.lv - 1 : 0;
                        pdata.property = p1 + p2 * lvTemp;
                        pdata.propertyNext = null;
                        string[] lvup = pdata.lvup.ToArray(',');
                        if (pdata.lv < lvup.Length)
                        {
                            pdata.propertyNext = p1 + p2 * pdata.lv;
                        }
                        fetterData.Add(pdata);
                    }

                }
            }
            return fetterData;
        }
    }

    private HeroPetFetterData fetterRestraintData;
    /// <summary>
    /// A single entry (type 1, sortId 2) from the restraint row named by the base pet's
    /// restraintid; it carries only the base prop, with no level and no next-level bonus.
    /// </summary>
    public HeroPetFetterData FetterRestraintData
    {
        get
        {
            if (fetterRestraintData == null)
            {
                if (OpenFunc.IsOpen(BtnFuncCellType.y英雄羁绊))
                {
                    Base_fetters_restraint d = DataPort.fetter.ListFettersRestraint.Find((Base_fetters_restraint d1) => { return d1.id == int.Parse(BasePet.restraintid); });
                    fetterRestraintData = new HeroPetFetterData();
                    fetterRestraintData.type = 1;
                    fetterRestraintData.name = d.name;
                    fetterRestraintData.heros = d.pid;
                    fetterRestraintData.lvup = string.Empty;
                    fetterRestraintData.fetterId = d.id;
                    fetterRestraintData.status = 0;
                    fetterRestraintData.lv = 0;
                    fetterRestraintData.info = d.info;
                    fetterRestraintData.sortId = 2;
                    Property p1 = new Property();
                    p1.InitValueFromJson(d.prop, "%", true);
                    fetterRestraintData.property = p1;
                    fetterRestraintData.propertyNext = null;
                }
            }
            return fetterRestraintData;
        }
    }

    /// <summary>
    /// True only when user data is loaded and its uid equals this record's uid, so it is false
    /// before login data exists.
    /// </summary>
    private bool IsPlayer
    {
        get {
            return DataPort.user != null && DataPort.user.data != null && DataPort.user.data.uid == uid;
        }
    }

    /// <summary>
    /// The role pet is marked by a skill string in the bar form or by a base pet with lead 1; with
    /// no skill string, only lead decides.
    /// </summary>
    public bool IsRole()
    {
        if (skill != null)
        {
            return skill.Contains("|") || BasePet.lead == 1;
        }
        else
        {
            return BasePet.lead == 1;
        }
    }

	/// <summary>
	/// Keys are read with direct casts, so each key read here must be present with a matching JSON
	/// type. blood goes through ToString and int.Parse, so it may arrive as a number or as a digit
	/// string.
	/// </summary>
	public void SetData (JsonData data)
	{
		id = (int)data["id"];
		// uid is set before any IsPlayer check below, so those checks see the new owner.
		uid = (int)data["uid"];
		pid = (int)data["pid"];
		lv = (int)data["lv"];
		grow = (int)data["grow"];
		upgrade = (int)data["upgrade"];
        blood = int.Parse(data["blood"].ToString());
        rune = ((string)data["rune"]).ToArray(',');
        god = ((string)data["god"]).ToArray(',');
        godRate = ((string)data["godRate"]).ToArray(',');
        godGem = ((string)data["godGem"]).ToArray('|');
		card = (int)data["card"];
		// Compared before skill is overwritten: a changed skill string on the player's pet
		// registers the "skill"+pid key with the pet manager. On a first load skill is still null,
		// so any non-null string counts as changed.
		if(skill!=(string)data["skill"] && IsPlayer)
        {
            DataPort.pet.AddKeyWord("skill"+pid,1);
		}
		skill = (string)data["skill"];
		position = (int)data["position"];
		positionTower = (int)data["positionTower"];
        positionPig = (int)data["positionPig"];
        userFightPowerBoar = -1;
        positionMaid = (int)data["positionMaid"];
        positionLadder = (int)data["positionLadder"];
        addBloodNum = (int)data["addBloodNum"];
        revival = (int)data["revival"];
		exp = (int)data["exp"];
		property = (string)data["property"];
		// Another user's pet carries its skills, equipment, ride and dresses in the payload;
		// filling the caches here stops the lazy getters from building them from the skill string
		// or from manager data.
		if(!IsPlayer)
        {
			if(data.Keys.Contains("skills"))
            {
                skills = new List<User_skill>();
                JsonData jd = data["skills"];
                foreach (JsonData j in jd)
                {
                    skills.Add(new User_skill(j));
                }
            }
            if (data.Keys.Contains("equips"))
            {
				equips = new List<User_equip>();
                JsonData jd = data["equips"];
                foreach (JsonData j in jd)
                {
                    equips.Add(new User_equip(j));
                }

            }
            if (data.Keys.Contains("rides"))
            {
                uRide = new User_ride(data["rides"]);
            }
            if (data.Keys.Contains("dresses"))
            {
                uDresses = new List<User_dress>();
                JsonData jd = data["dresses"];
                foreach (JsonData j in jd)
                {
                    uDresses.Add(new User_dress(j));
                }
            }
		}
        // Reads DataPort.user.data without a null check, so user data must exist before SetData
        // runs. For the player's role pet, it stores a model id built from the base pet url and
        // the growth phase.
        if (DataPort.user.data.roleId == pid && IsPlayer)
        {
			DataPort.user.data.pet = PersonModel.getRoleId(BasePet.urlSwf+"_"+BGrow.phase).ToString();
		}
	}

    /// <summary>
    /// Each key present in the map clears the caches built from that source: "pet"+pid and
    /// "skill"+pid apply to this pet, and shared names apply to the rest; the map values are never
    /// read. Every call also clears the fight powers, the fetter entries, the set FightProperty and
    /// the exp fields, and for non-role pets the fight-level bonus.
    /// </summary>
    public void UpdateData(Dictionary<string, int> dic)
    {
        if (dic.ContainsKey("pet"+pid))
        {
            baseProperty = null;
            lvProperty = null;
            bGrow = null;
			godProperty = null;
			// The rune bonus is only ever built for non-role pets, so only they drop it.
			if(!IsRole()){
				runProperty = null;
			}
        }
        if (dic.ContainsKey("dress"))
        {
            uDresses = null;
            dressProperty = null;
        }
        if (dic.ContainsKey("equip"))
        {
			equips = null;
			equipProperty = null;
            equipMasterProperty = null;
        }
        if (dic.ContainsKey("title"))
        {
            titleProperty = null;
        }
        if (dic.ContainsKey("ride"))
        {
            uRide = null;
            rideProperty = null;
        }
        if (dic.ContainsKey("maid"))
        {
            maidProperty = null;
        }
        // Each current skill refreshes itself before the list is dropped, so Skills may be built
        // here only to be discarded; the next read rebuilds it from the skill string.
        if (dic.ContainsKey("skill" + pid))
        {
            List<User_skill> skills = Skills;
            foreach (User_skill u in skills)
            {
                u.UpdateData();
            }
            equipedSkills = null;
            passiveSkills = null;
            this.skills = null;
            skillProperty = null;
            skillPercentProperty = null;
            skillPassiveProperty = null;
        }
        if (dic.ContainsKey("monster"))
        {
            mosterProperty = null;
        }
        if (dic.ContainsKey("sciencePerson"))
        {
            sciencePersonPropertyMul = null;
            sciencePersonProperty = null;
        }
        if (dic.ContainsKey("artifact"))
        {
            artifactProperty = null;
            artifactUpgradeProperty = null;
            artifactDiskProperty = null;
        }
        fetterData = null;
        _fightPower = -1;
        userFightPowerBoar = -1;
        _fightPowerAtFightLv = -1;
        _fightProperty = null;
        // FightLvProperty only computes an award bonus for non-role pets, so only their cache is
        // cleared.
        if (!IsRole())
        {
            fightLvProperty = null;
        }
        lvExp = -1;
        lvExpMax = -1;
    }

    //更新模型数
	public void UpdateData(){
        if (!IsPlayer)
        {
            return;
        }
        List<User_skill> skills = Skills;
        foreach (User_skill u in skills)
        {
            u.UpdateData();
        }

        equipedSkills = null;
        passiveSkills = null;

        this.skills = null;
        equips = null;
        bGrow = null;

        baseProperty = null;
        lvProperty = null;
        equipProperty = null;
        skillProperty = null;
        skillPercentProperty = null;
        equipMasterProperty = null;
        skillPassiveProperty = null;
        rideProperty = null;
        maidProperty = null;
        mosterProperty = null;
        titleProperty = null;
        fightLvProperty = null;
        godProperty = null;
        uDresses = null;
        dressProperty = null;
        uRide = null;
        runProperty = null;
        artifactProperty = null;
        sciencePersonPropertyMul = null;
        sciencePersonProperty = null;
        fetterProperty = null;

        lvExp = -1;
        lvExpMax = -1;
        _fightPower = -1;
        _fightPowerAtFightLv = -1;
        _fightProperty = null;
        fetterData = null;
        userFightPowerBoar = -1;
	}

	/// <summary>
	/// Copies the identity, level, growth, card, main position, exp, skill, god, gem, rune, coe and
	/// property fields. The arrays are shared by reference, and every cache starts empty, so the
	/// copy rebuilds its Properties on demand. The other positions, upgrade, blood and godRate stay
	/// at their defaults.
	/// </summary>
	public User_pet Copy(){
        User_pet pet = new User_pet();
		pet.id = id;
		pet.uid = uid;
		pet.pid = pid;
		pet.lv = lv;
		pet.grow = grow;
		pet.card = card;
		pet.position = position;
		pet.exp = exp;
        pet.skill = skill;
        pet.god = god;
        pet.godGem = godGem;
        pet.rune = rune;
        pet.coe = coe;

        pet.property = property;

		return pet;
	}




    /// <summary>
    /// Static team totals cached across all pets, with -1 meaning stale. Only pets within
    /// FORMATION_NUM slots are summed. The matching Update method must be called after any team
    /// change, because the per-pet UpdateData resets only the boar total.
    /// </summary>
    private static XorInt userLadderPower = -1;

    /// <summary>
    /// Sums FightPower over the ladder-team pets whose ladder slot is at most FORMATION_NUM; each
    /// pet's FightPower comes from that pet's own cache.
    /// </summary>
    public static int UserLadderPower
    {
        get {
            if(userLadderPower == -1){
                List<User_pet> l = DataPort.pet.GetUserPetsInPosition(FormationType.LADDER).FindAll((User_pet d) =>
                {
                    return d.positionLadder <= DataPort.gameConfig.GetIntValue(GameConfigName.FORMATION_NUM);  
                });
                userLadderPower = 0;
                for (int i = 0; i < l.Count; i++)
                {
                    User_pet pet = l[i];
                    {
                        int rank = pet.FightPower;
                        userLadderPower += rank;
                    }
                }
            }
            return userLadderPower;
        }

    }

    private static XorInt userFightPower = -1;

    /// <summary>
    /// Same sum over the normal team, filtered by position.
    /// </summary>
    public static int UserFightPower
    {
        get { 
            if(userFightPower==-1){
                List<User_pet> l = DataPort.pet.GetUserPetsInPosition(FormationType.NORMAL).FindAll((User_pet d) =>
                {
                    return d.position <= DataPort.gameConfig.GetIntValue(GameConfigName.FORMATION_NUM);  
                });
                userFightPower = 0;
                for (int i = 0; i < l.Count; i++)
                {
                    User_pet pet = l[i];
                    {
                        int rank = pet.FightPower;
                        userFightPower += rank;
                    }
                }
            }
            return userFightPower;
        }        
    }

    /// <summary>
    /// The boar team total is reset whenever a pet's data is set or its caches are refreshed.
    /// </summary>
    public static int UserFightPowerBoar
    {
        get
        {
            // Sums FightPower over the pig team, filtered by positionPig; unlike the two XorInt
            // totals, this total is stored as a plain int.
            if (userFightPowerBoar == -1)
            {
                userFightPowerBoar = 0;
                List<User_pet> l = DataPort.pet.GetUserPetsInPosition(FormationType.PIG).FindAll((User_pet d) =>
                {
                    return d.positionPig <= DataPort.gameConfig.GetIntValue(GameConfigName.FORMATION_NUM);
                });

                foreach (User_pet pet in l)
                {
                    userFightPowerBoar += pet.FightPower;
                }
            }
            return userFightPowerBoar;
        }
    }

	/// <summary>
	/// Marks the ladder total stale, so the next UserLadderPower read sums it again.
	/// </summary>
	public static void UpdateLadderFightPower(){
        userLadderPower = -1;
	}

    /// <summary>
    /// Marks the normal team total stale for the next UserFightPower read.
    /// </summary>
    public static void UpdateUserFightPower()
    {
        userFightPower = -1;
    }

    private static int userFightPowerBoar = -1;


    /// <summary>
    /// Starts empty, so ArtifactProperty works for another user's pet before any list has been set.
    /// </summary>
    private List<User_artifact> artifacts = new List<User_artifact>();

    private List<User_maid> listMaid = new List<User_maid>();

    public bool forceFirstControlRole;

}
