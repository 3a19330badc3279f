/*
 * Holds the player's pets twice, keyed by pid and in arrival order, and caches pet-related static
 * tables from the DBH database on first use. It answers UI questions about those pets: whether one
 * can be called up, rise a star, learn or raise skills, take runes and gems, or raise god grades.
 * Server JSON enters through Load, which hands each object to AddUserPet; that method marks
 * "pet"+pid in UpdateKeyWord. UpdateRolePet and UpdateFightlv recalculate pets, then the static
 * fight-power totals, then raise events. GetUserPetsFromJson is static and builds a separate,
 * fully equipped team from JSON without touching the stored pets. The ladder helpers join
 * formation pids into comma strings and match them against restraint rows to give per-side
 * property bonuses and head-picture lists.
 */
using System;
using System.Collections.Generic;

public class PetPort
{
    /// <summary>
    /// Pets in the order AddUserPet first saw them. AddUserPet fills this list and queue together
    /// with the same objects, so the list queries below iterate this one.
    /// </summary>
    private List<User_pet> queueNotSort = new List<User_pet>();
    /// <summary>
    /// The same pets keyed by pid. GetUserPetPID and AddUserPet use it for direct lookup, and it
    /// keeps a pid from getting a second entry.
    /// </summary>
    private Dictionary<int, User_pet> queue = new Dictionary<int, User_pet>();

    /// <summary>
    /// Static table caches. Each property below fills its field on first access, and OnDestroy sets
    /// the field back to null so the next access queries again.
    /// </summary>
    private List<Base_pet> listBase;
    private List<Base_god> listBaseGod;
    private List<Base_skill_lv> listBaseSkillLv;
    private List<Base_grow> listBaseGrow;
    private List<Base_god_grade> listGodGrade;

    private List<Base_skill_lvup> listBaseSkillLvUp;
    private List<Base_exp> listBaseExp;

    /// <summary>
    /// Raised once per pet inside UpdateRolePet, right after that pet recalculates.
    /// </summary>
    public event Action<User_pet> onValueChanged;
    /// <summary>
    /// Raised after the static user and ladder fight powers have been recomputed.
    /// </summary>
    public event Action onUpdateUserFightPower;
    /// <summary>
    /// Raised only when AddUserPet creates an entry for a pid it did not hold yet.
    /// </summary>
    public event Action onPetNewChanged;

    /// <summary>
    /// Snapshot of the main role's Property, taken before a level-raising SetData.
    /// OldMainRolerProperty exposes it so callers can compare the stats from before and after the
    /// level-up.
    /// </summary>
    private Property _oldMainRoleProperty;
    private Dictionary<String, int> dicM = new Dictionary<string, int>();

    /// <summary>
    /// 需要刷新的标记，ed: [Base_pet]pet+id:1
    /// </summary>
    public Dictionary<string, int> UpdateKeyWord = new Dictionary<string, int>();

    ~PetPort()
    {
        onValueChanged = null;
        onPetNewChanged = null;
        onUpdateUserFightPower = null;
    }

    /// <summary>
    /// Cached base_exp rows; the "1" condition selects every row. The exp and exp2 columns serve
    /// the role, and the pexp and pexp2 columns serve other pets, as the exp helpers below choose.
    /// </summary>
    public List<Base_exp> ListBaseExp
    {
        get
        {
            if (listBaseExp == null)
            {
                listBaseExp = Singleton.Instance.DBH.SelectDB<Base_exp>("base_exp", "1", string.Empty);
            }
            return listBaseExp;
        }
    }

    public List<Base_skill_lvup> ListBaseSkillLvUp
    {
        get
        {
            if (listBaseSkillLvUp == null)
            {
                listBaseSkillLvUp = Singleton.Instance.DBH.SelectDB<Base_skill_lvup>("base_skill_lvup", "1", string.Empty);
            }
            return listBaseSkillLvUp;
        }
    }

    public List<Base_grow> ListBaseGrow
    {
        get
        {
            if (listBaseGrow == null)
            {
                listBaseGrow = Singleton.Instance.DBH.SelectDB<Base_grow>("base_grow", "1", string.Empty);
            }
            return listBaseGrow;
        }
    }

    public List<Base_god_grade> ListGodGrade
    {
        get
        {
            if (listGodGrade == null)
            {
                listGodGrade = Singleton.Instance.DBH.SelectDB<Base_god_grade>("base_god_grade", "1", string.Empty);
            }
            return listGodGrade;
        }
    }

    /// <summary>
    /// Only rows with isshow = 1 load here, unlike the other tables. A pid without such a row
    /// counts as unknown: AddUserPet drops it and SelectFirstBase returns null.
    /// </summary>
    public List<Base_pet> ListBase
    {
        get
        {
            if (listBase == null)
            {
                listBase = Singleton.Instance.DBH.SelectDB<Base_pet>("base_pet", "isshow = 1", string.Empty);
            }
            return listBase;
        }
    }

    /// <summary>
    /// Linear search of ListBase; gives null when no row has that id.
    /// </summary>
    public Base_pet SelectFirstBase(int id)
    {
        return ListBase.Find((Base_pet p) =>
        {
            return p.id == id;
        });
    }

    /// <summary>
    /// The same search keyed by urlSwf; if several rows share a value, the first one in table order
    /// wins.
    /// </summary>
    public Base_pet SelectFirstBase(string urlSwf)
    {
        return ListBase.Find((Base_pet p) =>
        {
            return p.urlSwf == urlSwf;
        });
    }

    public List<Base_skill_lv> ListBaseSkillLv
    {
        get
        {
            if (listBaseSkillLv == null)
            {
                listBaseSkillLv = Singleton.Instance.DBH.SelectDB<Base_skill_lv>("base_skill_lv", "1", string.Empty);
            }
            return listBaseSkillLv;
        }
    }

    public List<Base_god> ListBaseGod
    {
        get
        {
            if (listBaseGod == null)
            {
                listBaseGod = Singleton.Instance.DBH.SelectDB<Base_god>("base_god", "1", string.Empty);
            }
            return listBaseGod;
        }
    }

    public Base_god SelectFirstBaseGod(int id)
    {
        return ListBaseGod.Find((Base_god p) =>
        {
            return p.id == id;
        });
    }

    /// <summary>
    /// Drops every cached table, including listBso. The properties reload lazily, so after this
    /// call the next access runs a new query.
    /// </summary>
    void OnDestroy()
    {
        listBaseSkillLv = null;
        listBase = null;
        listBaseGod = null;
        listBso = null;
        listBaseGrow = null;
        listGodGrade = null;
        listBaseExp = null;

        listBaseSkillLvUp = null;
    }

    /// <summary>
    /// Takes either a JSON array of pet objects or one pet object. Each object must carry "pid",
    /// and also "lv" when the pet is already held, because AddUserPet reads both.
    /// </summary>
    public void Load(LitJson.JsonData jsonData)
    {
        if (jsonData.IsArray)
        {
            for (int i = 0; i < jsonData.Count; ++i)
            {
                AddUserPet(jsonData[i]);
            }
        }
        else
        {
            AddUserPet(jsonData);
        }
    }

    // 刷新部分用户精灵属性
    public void UpdateRolePet(Dictionary<string, int> updateType)
    {
        // Each held pet recalculates only the parts named in updateType, and listeners hear about
        // that pet before the fight-power totals change.
        for (int i = 0; i < queueNotSort.Count; ++i)
        {
            User_pet up = queueNotSort[i];
            up.UpdateData(updateType);
            if (onValueChanged != null)
            {
                onValueChanged(up);
            }

        }
        // The totals are recomputed once after the loop, not per pet, so they see every pet's new
        // data.
        User_pet.UpdateUserFightPower();
        User_pet.UpdateLadderFightPower();
        if (onUpdateUserFightPower != null)
        {
            onUpdateUserFightPower();
        }
    }

    /// <summary>
    /// Selects pets placed in the normal formation, where position is above zero.
    /// </summary>
    private static Predicate<User_pet> isInPosition = (User_pet p) =>
    {
        return p.position > 0;
    };
    /// <summary>
    /// Puts the main role first. bool.CompareTo places false before true, so comparing the second
    /// pet against the first reverses that order and a role pet sorts ahead of the others.
    /// </summary>
    private static Comparison<User_pet> roleFirst = (user_Pet, user_Pet2) =>
    {
        return user_Pet2.IsRole().CompareTo(user_Pet.IsRole());
    };
    /// <summary>
    /// equip above zero marks the dress being worn; GetUserPetsFromJson keeps only those for the
    /// role.
    /// </summary>
    private static Predicate<User_dress> isDressEquipped = (d) =>
    {
        return d.equip > 0;
    };
    /// <summary>
    /// Same rule for rides; GetUserPetsFromJson takes the first ride that passes it.
    /// </summary>
    private static Predicate<User_ride> isRideEquipped = (d) =>
    {
        return d.equip > 0;
    };
    /// <summary>
    /// Base rows with lead 0. GetPetSort uses it to leave lead rows out of the pet book.
    /// </summary>
    private static Predicate<Base_pet> isNotLead = (Base_pet d) =>
    {
        return d.lead == 0;
    };
    /// <summary>
    /// Orders by ascending sortId, then by descending quality, then by ascending base id. For
    /// example, sortId 1 beats sortId 2 whatever the quality, and with two sortId 3 cards of
    /// quality 5 and 4, the quality 5 card comes first.
    /// </summary>
    private static Comparison<HeroPetCardSort> petCardSortComparison = (x, y) =>
    {
        if (x.sortId == y.sortId)
        {
            if (x.sortQuality == y.sortQuality)
            {
                return (x.sortBaseId.CompareTo(y.sortBaseId));
            }
            else
            {
                return -(x.sortQuality.CompareTo(y.sortQuality));
            }
        }
        else
        {
            return x.sortId.CompareTo(y.sortId);
        }
    };

    public void UpdateAllUserPet(int pid = 0)
    {
    }

    /// <summary>
    /// Unlike UpdateRolePet, this covers only normal-formation pets, runs the full UpdateData, and
    /// raises no onValueChanged.
    /// </summary>
    public void UpdateFightlv()
    {
        List<User_pet> listTmp = DataPort.pet.GetUserPetsInPosition();
        for (int i = 0; i < listTmp.Count; ++i)
        {
            listTmp[i].UpdateData();
        }
        User_pet.UpdateUserFightPower();
        User_pet.UpdateLadderFightPower();
        if (onUpdateUserFightPower != null)
        {
            onUpdateUserFightPower();
        }
    }

    /// <summary>
    /// Merges one server pet object into the stored pets; "pid" must be present.
    /// </summary>
    private void AddUserPet(LitJson.JsonData jsonData)
    {
        int pid = (int)jsonData["pid"];

        // A pid with no shown base_pet row is ignored completely: no entry is made and no keyword
        // is marked.
        if (DataPort.pet.SelectFirstBase(pid) == null)
        {
            return;
        }

        if (queue.ContainsKey(pid))
        {
            User_pet up = queue[pid];
            // The snapshot is taken only for the main role and only when the incoming lv is
            // higher, before SetData overwrites the stats. For example, a stored lv 10 and an
            // incoming lv 11 copy the lv-10 property.
            if (up.lv < (int)jsonData["lv"] && up.IsRole())
            {
                _oldMainRoleProperty = up.Property.Copy();
            }
            up.SetData(jsonData);
        }
        else
        {
            // A new pid goes into both collections so that queue and queueNotSort stay in step.
            User_pet up = new User_pet(jsonData);

            queue.Add(pid, up);
            queueNotSort.Add(up);
            if (onPetNewChanged != null)
                onPetNewChanged();
        }
        // Marks the pet for refresh for new and existing pids alike. AddKeyWord keeps the first
        // value, so repeated loads leave the key unchanged until KeyWordClear runs.
        DataPort.pet.AddKeyWord("pet" + pid, 1);

    }

    public Property OldMainRolerProperty
    {
        get { return _oldMainRoleProperty; }
    }

    /// <summary>
    /// Returns the live list, not a copy. Adding to it or removing from it would bypass queue.
    /// </summary>
    public List<User_pet> GetAllUserPet()
    {
        return queueNotSort;
    }

    /// <summary>
    /// lv 0 marks a pet the user holds only cards for; owned pets have lv above zero.
    /// </summary>
    public bool IsPetUserHave(User_pet up)
    {
        return (up.lv > 0);
    }

    /// <summary>
    /// Matches on BasePet.quality and keeps arrival order.
    /// </summary>
    public List<User_pet> GetUserPetsWithQuality(int quality)
    {
        return queueNotSort.FindAll((p) =>
        {
            return p.BasePet.quality == quality;
        });
    }

    public List<User_pet> GetUserPetsForFight()
    {
        return GetUserPetsForFight(queueNotSort);
    }

    /// <summary>
    /// With position0 false, the same list instance that was passed in comes back, not a copy.
    /// </summary>
    public List<User_pet> GetUserPetsForFight(List<User_pet> pets, bool position0 = true)
    {
        List<User_pet> tmp;

        if (position0)
        {
            tmp = pets.FindAll(isInPosition);
        }
        else
        {
            tmp = pets;
        }
        return tmp;
    }

    /// <summary>
    /// formationType picks which position field must be above zero. NORMAL, and any value not
    /// listed, reads position.
    /// </summary>
    public List<User_pet> GetUserPetsInPosition(FormationType formationType = FormationType.NORMAL)
    {
        List<User_pet> listTmp = queueNotSort.FindAll((p) =>
        {
            switch (formationType)
            {
                case FormationType.PIG:
                    return p.positionPig > 0;
                case FormationType.MAID:
                    return p.positionMaid > 0;
                case FormationType.LADDER:
                    return p.positionLadder > 0;
                default:
                    return p.position > 0;
            }
        });

        //将主角排序为第一个
        listTmp.Sort(roleFirst);

        // List.Sort is not stable, so apart from the role coming first, the order can differ from
        // queueNotSort.
        return listTmp;
    }

    /// <summary>
    /// Returns the first pet whose normal position equals the argument. Passing 0 gives the first
    /// pet not placed in the formation, if there is one.
    /// </summary>
    public User_pet GetUserPetInPosition(int position)
    {
        return queueNotSort.Find((p) =>
        {
            return p.position == position;
        });
    }

    /// <summary>
    /// Pets with at least one card, in arrival order, including pets that are not owned yet.
    /// </summary>
    public List<User_pet> GetUserPetStone()
    {
        List<User_pet> listTmp = new List<User_pet>();
        for (int i = 0; i < queueNotSort.Count; i++)
        {
            if (queueNotSort[i].card > 0)
            {
                listTmp.Add(queueNotSort[i]);
            }
        }
        return listTmp;
    }

    /// <summary>
    /// Gives null when the pid is not held.
    /// </summary>
    public User_pet GetUserPetPID(int pid)
    {
        if (queue.ContainsKey(pid))
            return queue[pid];
        return null;
    }

    /// <summary>
    /// When listPets is given, that list is searched instead of the stored pets, so teams built by
    /// GetUserPetsFromJson work too. A pid that is not found gives false.
    /// </summary>
    public bool IsUserPetCanCallUp(int pid, List<User_pet> listPets = null)
    {
        User_pet upTmp = null;
        if (listPets == null)
        {
            upTmp = GetUserPetPID(pid);
        }
        else
        {
            upTmp = listPets.Find((d) =>
            {
                return d.pid == pid;
            });
        }

        bool isCanCallup = false;

        if (upTmp != null)
        {
            isCanCallup = IsPetCanCallUp(upTmp);
        }
        return isCanCallup;
    }

    /// <summary>
    /// The first pet in arrival order whose IsRole is true, or null if there is none.
    /// </summary>
    public User_pet GetRoleMain()
    {
        return GetMainRoleByList(GetAllUserPet());
    }

    /// <summary>The user's pet of that pet id (the main role's, by User.role_tid).</summary>
    public User_pet GetUserPetNoContainTid(int pid)
    {
        // A plain pid lookup in queue, with null when the pid is absent.
        return GetUserPetPID(pid);
    }

    /// <summary>Whether the pet still shows a title: the player wears a special title.</summary>
    public bool IsPetHaveTitle(User_pet up)
    {
        // A null pet yields true without asking the title port. For any other pet the answer comes
        // from the title port alone, so it is the same for every pet.
        return up == null || DataPort.title.isEquipUserSpecialEquipTitle();
    }


    /// <summary>
    /// Scans the given list, which need not be the stored pets, and returns the first role or null.
    /// </summary>
    public User_pet GetMainRoleByList(List<User_pet> listpet)
    {
        for (int i = 0; i < listpet.Count; i++)
        {
            if (listpet[i].IsRole())
                return listpet[i];
        }
        return null;
    }

    /// <summary>
    /// Builds a standalone team from JSON with its own equips, dresses, rides, titles, artifacts,
    /// maids, fetters and science data. Every argument but pets may be null; a null argument then
    /// adds an empty Property or list. fightLv chooses the power-award row for non-role pets, and
    /// coe is copied onto each pet.
    /// </summary>
    public static List<User_pet> GetUserPetsFromJson(LitJson.JsonData pets,
                LitJson.JsonData equips = null, LitJson.JsonData dresses = null,
                LitJson.JsonData rides = null, LitJson.JsonData titles = null,
                LitJson.JsonData maids = null, int fightLv = 0, float coe = 1,
                LitJson.JsonData plv = null, LitJson.JsonData monster = null, LitJson.JsonData artifact = null,
                LitJson.JsonData userFetter = null)
    {
        int i;
        // The role's level, used for the equip-master check. It stays -1 if pets holds no role,
        // and if several role pets appear, the last one wins.
        int roleLv = -1;
        List<User_pet> listUp = new List<User_pet>();
        for (i = 0; i < pets.Count; i++)
        {
            User_pet up = new User_pet(pets[i]);
            if (up.IsRole())
            {
                roleLv = up.lv;
            }

            listUp.Add(up);


        }
        List<User_equip> listUserEquip = new List<User_equip>();
        if (equips != null)
        {
            for (i = 0; i < equips.Count; i++)
            {
                listUserEquip.Add(new User_equip(equips[i]));
            }
        }

        Property proDressUp = new Property();
        List<User_dress> listUserDress = new List<User_dress>();
        if (dresses != null)
        {
            // Dresses are grouped by their base row's suitId, each suit's properties are summed,
            // and the suit totals go into proDressUp. A dress with no base row stays in the list
            // but adds nothing.
            Dictionary<int, User_dress_suit> dicUserSuit = new Dictionary<int, User_dress_suit>();
            for (i = 0; i < dresses.Count; i++)
            {
                User_dress ud = new User_dress(dresses[i]);
                listUserDress.Add(ud);
                Base_dress d = ud.BaseDress;
                if (d != null)
                {
                    int suitId = d.suitId;
                    if (dicUserSuit.ContainsKey(suitId))
                    {
                        User_dress_suit uSuit = dicUserSuit[suitId];
                        uSuit.dresses.Add(ud);
                    }
                    else
                    {
                        User_dress_suit uSuit = new User_dress_suit(ud.uid, suitId);
                        uSuit.dresses.Add(ud);
                        dicUserSuit.Add(suitId, uSuit);
                    }

                }

            }
            foreach (int key in dicUserSuit.Keys)
            {
                List<User_dress> listDressInSuit = dicUserSuit[key].dresses;//同套装
                Property p = new Property();
                foreach (User_dress userDress in listDressInSuit)
                {
                    p += userDress.Property;
                }
                proDressUp += p;
            }
        }

        List<User_ride> listUserRide = new List<User_ride>();
        Property proRideUp = new Property();
        Property proCurRide = new Property();
        if (rides != null)
        {
            for (i = 0; i < rides.Count; i++)
            {
                listUserRide.Add(new User_ride(rides[i]));
            }

            // Only the rides returned by GetLastestUserRides count. Each one adds both PropertyUp
            // and Property, and the sum later becomes RideProperty for every pet.
            List<User_ride> listLastRide = DataPort.ride.GetLastestUserRides(listUserRide);

            foreach (User_ride ur in listLastRide)
            {
                proRideUp += ur.PropertyUp;
                proCurRide += ur.Property;
            }
        }

        //解析怪物ID
        Property[] propertys = null;
        // The monster properties are computed between LoadFriendCopy and clearFriendCopy on the
        // shared monsterC port. Index 0 goes to the role and index 1 to every other pet.
        if (null != monster)
        {
            //首先获取玩家助阵怪物数据
            var listM = DataPort.monsterC.LoadFriendCopy(monster);

            propertys = DataPort.monsterC.PropertyMonster(listM);

            DataPort.monsterC.clearFriendCopy();
        }

        Property proTitle = null;
        // When titles is absent, an empty Property is used so that TitleProperty is not null.
        if (titles != null)
        {
            //获得称号额外属性改为服务器计算传过来
            proTitle = DataPort.title.GetPropertyTitleFromJsonData(titles);
        }
        else
        {
            proTitle = new Property();
        }

        //加载圣器
        List<User_artifact> UARtifacts = new List<User_artifact>();
        if (artifact != null)
        {
            foreach (LitJson.JsonData j in artifact)
            {
                UARtifacts.Add(new User_artifact(j));
            }
        }

        //加载女神
        List<User_maid> UMaids = new List<User_maid>();
        if (maids != null)
        {
            foreach (LitJson.JsonData j in maids)
            {
                UMaids.Add(new User_maid(j));
            }
        }

        //加载羁绊
        User_fetters UFetters = null;
        if (userFetter != null)
        {
            UFetters = new User_fetters(userFetter);
        }

        //加载科技
        Property proPersonLv = null;
        Property proPersonMul = null;       // 百分比属性
        // plv is cast to string before SetData, so it must be a JSON string value. Without it,
        // both science properties start empty.
        if (plv != null)
        {
            User_sciencePerson userSP = new User_sciencePerson();
            userSP.SetData((string)plv);
            proPersonLv = DataPort.sciencePerson.GetProperty(userSP.ListUserPerson);
            proPersonMul = DataPort.sciencePerson.GetProperty(userSP.ListUserPerson, 1);
        }
        else
        {
            proPersonLv = new Property();
            proPersonMul = new Property();
        }
        // Both science properties are flagged _isUpRate whichever branch ran.
        proPersonLv._isUpRate = true;
        proPersonMul._isUpRate = true;

        // fightLv selects a base_power_award row by exact lv. With no such row, pAddFight stays
        // empty; only non-role pets receive it.
        Base_power_award basePowAward = Singleton.Instance.DBH.SelectFirstDB<Base_power_award>("base_power_award", "lv = " + fightLv, string.Empty);
        Property pAddFight = new Property();
        if (basePowAward != null)
        {
            pAddFight.InitValueFromJson(basePowAward.award, string.Empty, false, false);
        }

        // When these arrays are not null, they are indexed 0 for the role and 1 for other pets,
        // the same way as the monster properties.
        Property[] ProMoney = DataPort.artifact.GetUserDiskProperty(UARtifacts, false);
        Property[] ProMoneyUpgrade = DataPort.artifact.GetUserDiskUpgradeProperty(UARtifacts, false);
        // The role gets its gear first, then every pet receives the shared data. The artifact
        // list, maid list, title and science properties assigned here are the same instances for
        // every pet.
        foreach (User_pet up in listUp)
        {
            if (up.IsRole())
            {
                // The role gets every equip, only worn dresses, and the first worn ride; Find
                // gives null when no ride is worn.
                up.Equips = listUserEquip;
                List<User_dress> lDress = listUserDress.FindAll(isDressEquipped);
                up.UserDresses = lDress;

                User_ride ur = listUserRide.Find(isRideEquipped);
                up.UserRide = ur;
                up.DressProperty = proDressUp;
                // EquipMasterProperty is set only when equipMaster reports that roleLv is open;
                // otherwise it is left as it was.
                if (DataPort.equipMaster.IsLvOpen(roleLv))
                {
                    up.EquipMasterProperty = DataPort.equipMaster.GetProperty(up.Equips, roleLv);
                }
            }
            else
            {
                up.FightLvProperty = pAddFight;
            }

            up.Artifacts = UARtifacts;
            //装备猎魂属性
            if (ProMoney != null)
                up.ArtifactDiskProperty = ProMoney[up.IsRole() ? 0 : 1];

            //装备猎魂强化属性
            if (ProMoneyUpgrade != null)
                up.ArtifactUpgradeProperty = ProMoneyUpgrade[up.IsRole() ? 0 : 1];
            //羁绊
            if (UFetters != null)
                up.UserFetters = UFetters;

            //怪物
            if (propertys != null)
            {
                up.MosterProperty = up.IsRole() ? propertys[0] : propertys[1];
            }
            //装备女神
            up.ListMaid = UMaids;
            up.RideProperty = proCurRide + proRideUp;
            up.TitleProperty = proTitle;
            up.SciencePersonProperty = proPersonLv;
            up.SciencePersonPropertyMul = proPersonMul;
            up.coe = coe;

            // Logs each pet's Property after all of its parts have been assigned.
            UnityEngine.Debug.Log("petID:" + up.pid + "      血量:" + up.Property.hp + "      攻击:" + up.Property.attack
                + "      物防:" + up.Property.pDef + "      魔防:" + up.Property.mDef + "      系数：" + coe);

        }
        return listUp;
    }

    /// <summary>
    /// Tests for an untouched pet: exp 0, lv 1, grow 0, and every skill level in the comma list at
    /// its starting value or lower. The first skill may be 1 and each later skill must be 0. For
    /// example, "1,0,0" gives true, while "1,1,0" and "2" give false.
    /// </summary>
    public bool IsPetInit(User_pet pet)
    {
        if (pet.exp == 0 && pet.lv == 1 && pet.grow == 0)
        {
            string[] astrSkill = pet.skill.Split(',');
            for (int i = 0; i < astrSkill.Length; ++i)
            {
                string strSkill = astrSkill[i];
                int lv = System.Convert.ToInt32(strSkill);
                int num;
                if (i == 0)
                    num = 1;
                else
                    num = 0;
                if (lv > num)
                    return false;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Turns a running exp total into level, progress and span. The query takes the lowest-lv row
    /// whose exp2 (or pexp2 for non-role) is above cur, and if no row qualifies, it retries with
    /// &gt;=. Example with rows lv2 exp2=100 and lv3 exp2=250 and cur=120: the lv3 row matches,
    /// lv=2, max is lv3's exp, and exp=120-100=20.
    /// </summary>
    public ExpInfo GetExpInfo(int cur, bool role = true)
    {
        ExpInfo expInfo = new ExpInfo();
        //lv满级+1 exp满经验+1 
        Base_exp basetmp = Singleton.Instance.DBH.SelectFirstDB<Base_exp>("base_exp", role ? "exp2>" + cur : "pexp2>" + cur, " lv ASC");
        if (basetmp == null)
            basetmp = Singleton.Instance.DBH.SelectFirstDB<Base_exp>("base_exp", role ? "exp2>=" + cur : "pexp2>=" + cur, " lv ASC");
        // Past PET_LV_MAX + 1 the level is pinned to the maximum and exp is set equal to max, so
        // the progress reads as full.
        if (basetmp.lv <= GameConfig.PET_LV_MAX + 1)
        {
            expInfo.lv = basetmp.lv - 1;
            expInfo.max = role ? basetmp.exp : basetmp.pexp;
            basetmp = ListBaseExp.Find((d) =>
            {
                return d.lv == expInfo.lv;
            });
            expInfo.exp = cur - (role ? basetmp.exp2 : basetmp.pexp2);
        }
        else
        {
            expInfo.lv = GameConfig.PET_LV_MAX;//显示满级
            basetmp = ListBaseExp.Find((d) =>
            {
                return d.lv == expInfo.lv + 1;
            });
            expInfo.exp = expInfo.max = role ? basetmp.exp : basetmp.pexp;
        }

        return expInfo;
    }

    /// <summary>
    /// Returns {pet.exp, exp of a target level}, using the exp column for the role and pexp for
    /// others. The target level is always capped at PET_LV_MAX.
    /// </summary>
    public int[] GetFormatPetExp(User_pet pet, int limitLv = -1)
    {
        bool isRole = pet.IsRole();
        int curExp = pet.exp;
        int curLv = pet.lv;
        int maxLevel = GameConfig.PET_LV_MAX;


        // The row for PET_LV_MAX; its lv caps nextLv, so a pet at the cap reads the cap row's own
        // exp.
        Base_exp maxLevelData = ListBaseExp.Find((d) =>
                                    {
                                        return d.lv == maxLevel;
                                    });

        // limitLv -1 means no limit, so the target is simply the next level.
        if (limitLv == -1) //if not limit,get next lv up exp
        {
            int nextLv = curLv + 1;
            maxLevel = maxLevelData.lv;
            nextLv = nextLv > maxLevel ? maxLevel : nextLv;
            Base_exp nextLevel = ListBaseExp.Find((d) =>
                {
                    return d.lv == nextLv;
                });
            int cur = curExp;
            int max = isRole ? nextLevel.exp : nextLevel.pexp;
            return new int[] { cur, max };
        }
        else
        {
            // Above the limit the target is limitLv+1, so with limit 50 and lv 55 the lv-51 row is
            // read. At the limit this matches curLv+1, and below it the target is curLv+1. The
            // three comparisons cover every case.
            if (curLv > limitLv)
            {
                int nextLv = limitLv + 1;
                maxLevel = maxLevelData.lv;
                nextLv = nextLv > maxLevel ? maxLevel : nextLv;
                Base_exp nextLevel = ListBaseExp.Find((d) =>
                    {
                        return d.lv == nextLv;
                    });
                int cur = curExp;
                int max = isRole ? nextLevel.exp : nextLevel.pexp;
                return new int[] { cur, max };
            }
            else if (curLv == limitLv)
            {
                int nextLv = limitLv + 1;
                maxLevel = maxLevelData.lv;
                nextLv = nextLv > maxLevel ? maxLevel : nextLv;
                Base_exp nextLevel = ListBaseExp.Find((d) =>
                    {
                        return d.lv == nextLv;
                    });
                int cur = curExp;
                int max = isRole ? nextLevel.exp : nextLevel.pexp;
                return new int[] { cur, max };
            }
            else if (curLv < limitLv)
            {
                int nextLv = curLv + 1;
                maxLevel = maxLevelData.lv;
                nextLv = nextLv > maxLevel ? maxLevel : nextLv;
                Base_exp nextLevel = ListBaseExp.Find((d) =>
                    {
                        return d.lv == nextLv;
                    });
                int cur = curExp;
                int max = isRole ? nextLevel.exp : nextLevel.pexp;
                return new int[] { cur, max };
            }
        }

        return null;
    }

    /// <summary>
    /// The exp2 or pexp2 value stored for that level, or 0 when there is no row for it.
    /// </summary>
    public int GetAchieveLvExp(int lv, bool isRole)
    {
        Base_exp basetmp = Singleton.Instance.DBH.SelectFirstDB<Base_exp>("base_exp", "lv = " + lv, string.Empty);
        if (basetmp != null)
            return isRole ? basetmp.exp2 : basetmp.pexp2;
        return 0;
    }

    private List<Base_skill_open> listBso;

    /// <summary>
    /// Loaded with an empty condition, unlike the "1" the other tables use. OnDestroy also clears
    /// it.
    /// </summary>
    public List<Base_skill_open> ListBaseSkillOpen
    {
        get
        {
            if (listBso == null)
            {
                listBso = Singleton.Instance.DBH.SelectDB<Base_skill_open>("base_skill_open", string.Empty, string.Empty);
            }
            return listBso;
        }
    }

    /// <summary>
    /// The role branch needs spare skill points (skillNum) and a next-level row the user's level
    /// reaches. The other branch needs the skill's open grow and, when gold is not -1, enough gold
    /// for one skill's next level. The first skill that qualifies ends the search.
    /// </summary>
    public bool IsPetCanUpgradeSkills(User_pet up, long gold = -1)
    {
        List<User_skill> lSkills = up.Skills;
        bool isRole = up.IsRole();
        bool isCanUpgrade = false;
        User_skill uss;
        Base_skill bs;
        int count = lSkills.Count;
        int lv = up.lv;

        if (isRole)
        {
            if (DataPort.user.GetUser().skillNum > 0)
            {
                for (int i = 0; i < count; i++)
                {
                    uss = lSkills[i];
                    // The skill level cap comes from SKILL_LV_DATA with default 0 here. The skill
                    // must be learned (lv above 0) and its next level must fit under the cap.
                    if (uss.lv > 0
                        && uss.lv + 1 <= DataPort.gameConfig.GetIntValue(GameConfigName.SKILL_LV_DATA, 0))
                    {
                        // Finds the row for the same skill sort at lv+1; its roleLv must not
                        // exceed the user's level.
                        Base_skill_lv bsl = ListBaseSkillLv.Find((d) =>
                        {
                            return uss.BSkill.sort == d.sort && d.lv == uss.lv + 1;
                        });

                        if (bsl != null && bsl.roleLv <= DataPort.user.GetUser().lv)
                        {
                            isCanUpgrade = true;
                            break;
                        }
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < count; i++)
            {
                uss = lSkills[i];
                bs = uss.BSkill;

                // The type 1 open row for this skill sort gives the grow the pet must reach before
                // the skill can level.
                Base_skill_open bso = ListBaseSkillOpen.Find((d) =>
                {
                    return d.sort == bs.sort && d.type == 1;
                });
                // Here the cap default is 1 and the comparison is strict, so a skill already at
                // the cap fails.
                if (uss.lv > 0 && up.grow >= bso.lv
                      && uss.lv < DataPort.gameConfig.GetIntValue(GameConfigName.SKILL_LV_DATA, 1))
                {
                    // gold -1 skips the cost check, and the first eligible skill answers true.
                    if (gold == -1)
                    {
                        return true;
                    }
                    else
                    {
                        Base_skill_lvup bst = ListBaseSkillLvUp.Find((d) =>
                        {
                            return d.lv == (uss.lv + 1);
                        });

                        // skillCost is a comma list indexed by sort - 1. For example,
                        // "100,200,300" with sort 2 needs 200 gold.
                        string[] strNums = StringExtensions.ToArray(bst.skillCost, ',');


                        string strTemp = strNums[bs.sort - 1];
                        int need = int.Parse(strTemp);

                        if (gold >= need)
                        {
                            isCanUpgrade = true;
                            break;
                        }
                    }
                }
            }
        }
        return isCanUpgrade;
    }

    /// <summary>
    /// Sums FightPowerAtFightLv over owned pets that are not the role.
    /// </summary>
    public int GetAllHeroPetFight()
    {
        int fight = 0;
        for (int i = 0; i < queueNotSort.Count; ++i)
        {
            if (queueNotSort[i].lv > 0 && !queueNotSort[i].IsRole())
            {
                fight += queueNotSort[i].FightPowerAtFightLv;
            }
        }
        return fight;
    }

    /// <summary>
    /// Only the role learns skills. It needs spare skill points and an unlearned skill (lv 0) whose
    /// level-1 row asks for no more than the user's level.
    /// </summary>
    public bool IsPetCanStudySkill(User_pet pet, long money = -1)
    {
        if (!pet.IsRole())
        {
            return false;
        }
        int lv = pet.lv;
        bool isCanStudySkill = false;

        if (DataPort.user.GetUser().skillNum > 0)
        {
            for (int i = 0; i < pet.Skills.Count; i++)
            {
                User_skill uss = pet.Skills[i];
                Base_skill bs = uss.BSkill;
                if (uss.lv == 0)
                {
                    Base_skill_lv bsl = ListBaseSkillLv.Find((d) =>
                    {
                        return d.sort == bs.sort && d.lv == uss.lv + 1;
                    });
                    if (DataPort.user.GetUser().lv >= bsl.roleLv)
                    {
                        isCanStudySkill = true;
                        break;
                    }
                }
            }
        }
        else
        {
            isCanStudySkill = false;
        }



        return isCanStudySkill;
    }

    /// <summary>
    /// Only owned non-role pets qualify, and only while below the user's level. For example, with
    /// the user at 30, a pet at 29 gives true and a pet at 30 gives false.
    /// </summary>
    public bool IsPetCanUpgrade(User_pet pet)
    {
        bool isCanUpgrade = false;
        if (pet.IsRole())
        {
            return false;
        }
        if (pet.lv > 0 && pet.lv < DataPort.user.GetUser().lv)
        {
            isCanUpgrade = true;
        }
        return isCanUpgrade;
    }

    /// <summary>
    /// True when any stored pet could be called up now.
    /// </summary>
    public bool IsHasCanCallHero()
    {
        int pos = queueNotSort.FindIndex((d) =>
        {
            return IsPetCanCallUp(d);
        });

        return pos != -1;
    }

    /// <summary>
    /// Call-up means the pet is not owned yet (lv 0) and holds at least the base row's need of
    /// cards.
    /// </summary>
    public bool IsPetCanCallUp(User_pet up)
    {
        return (up.lv == 0 && up.card >= up.BasePet.need);
    }

    /// <summary>
    /// Passing lv other than -1 skips the feature-open check. With -1, the role and other pets each
    /// check their own star feature.
    /// </summary>
    public bool IsPetCanRiseUp(User_pet up, int lv = -1)
    {

        //是否开放
        bool isOpen = true;
        if (lv == -1)
        {
            bool isRole = true;
            if (up.IsRole())
            {
                isRole = OpenFunc.IsOpen(BtnFuncCellType.z主角升星);
            }
            else
            {
                isRole = OpenFunc.IsOpen(BtnFuncCellType.y英雄升星);
            }
            if (isRole)
            {
                isOpen = true;
            }
            else
            {
                isOpen = false;
            }
        }


        if (!isOpen)
        {
            return false;
        }
        bool isCanRiseUp = false;
        // Works on a copy with grow raised by one, so BGrow gives the next star's row without
        // changing the real pet.
        User_pet cloneUp = up.Copy();
        cloneUp.grow++;
        Base_grow bg = cloneUp.BGrow;

        // With no next row, or a pet level below that row's lvLimit, the answer is false before
        // any costs are read.
        if (bg != null)
            if (up.lv >= bg.lvLimit)//升矮人级别必须大于等级
            {
                //符合上述条件才去判断消耗够不够
                int need_gold = 0;
                int need_petCard = 0;
                int need_itemCard = 0;
                int itemSid = 0;
                int itemNum = 0;

                // material is a list of "key:num" pairs. For example, "gold:500,pf:10" needs 500
                // gold and 10 pet cards and no item. Keys that are not recognised are skipped.
                string[] array = StringExtensions.ToArray(bg.material, ',');


                dicM.Clear();
                for (int i = 0; i < array.Length; ++i)
                {
                    string[] keyValueArray = StringExtensions.ToArray(array[i], ':');
                    string key = keyValueArray[0];
                    int num = System.Convert.ToInt32(keyValueArray[1]);
                    if (key == "gold")
                    {
                        need_gold += num;
                    }
                    else if (key == "pf")
                    {
                        need_petCard += num;
                    }
                    else if (key == "i_1010")
                    {
                        need_itemCard += num;
                        // The item id is the key text after its first two characters.
                        itemSid = System.Convert.ToInt32(key.Substring(2));
                    }
                }

                // Without an item key, itemSid stays 0 and itemNum 0 meets a need of 0. A missing
                // bag entry also counts as 0.
                if (itemSid != 0)
                {
                    User_item ui = DataPort.item.GetUserBag(itemSid);
                    if (ui != null)
                        itemNum += ui.num;
                }

                // Gold, the pet's own cards, and bag items must all cover their needs at the same
                // time.
                if (DataPort.user.GetUser().gold >= need_gold && up.card >= need_petCard && itemNum >= need_itemCard)
                {
                    isCanRiseUp = true;
                }
                else
                {
                    isCanRiseUp = false;
                }
            }
            else
            {
                isCanRiseUp = false;
            }
        return isCanRiseUp;
    }

    /// <summary>
    /// Compares the day's used skill count against the skillMaxTime of the user's VIP row.
    /// </summary>
    public bool IsRoleMainSkillFull()
    {
        Base_vip baseVip = DataPort.vip.SelectFirstBase(DataPort.user.GetUser().vip);
        if (DataPort.user.data.skillCount >= baseVip.skillMaxTime)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Reads the rune table for the next upgrade step (upgrade+1) and the pet's type across six
    /// slots. It is true when an owned pet has an empty slot ("0") whose rune is held in the needed
    /// count and whose rune lv the pet has reached.
    /// </summary>
    public bool IsCanEquipRune(User_pet up)
    {

        Base_runeUpgrade curRU = DataPort.rune.SelectFirstBaseRuneUpgrade(up.upgrade + 1, up.BasePet.type);

        int length = 6;

        int i;
        User_rune ur = null;
        Base_rune b = null;
        int needRuneNum = 0;

        for (i = 0; i < length; i++)
        {
            if (up.rune[i].Equals("0") && up.lv > 0)
            {
                ur = DataPort.rune.getUserRune(curRU.runeIdList[i]);

                needRuneNum = DataPort.rune.GetNeedRuneNum(i, up);
                b = DataPort.rune.SelectFirstBase(curRU.runeIdList[i]);

                if (b != null && ur != null && needRuneNum <= ur.num && up.lv >= b.lv)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// The same test as IsCanEquipRune, for the one slot at index.
    /// </summary>
    public bool IsSlotCanEquipRun(User_pet up, int index)
    {
        Base_runeUpgrade curRU = DataPort.rune.SelectFirstBaseRuneUpgrade(up.upgrade + 1, up.BasePet.type);

        User_rune ur = null;
        Base_rune b = null;
        int needRuneNum = 0;

        if (up.rune[index].Equals("0") && up.lv > 0)
        {
            ur = DataPort.rune.getUserRune(curRU.runeIdList[index]);

            needRuneNum = DataPort.rune.GetNeedRuneNum(index, up);
            b = DataPort.rune.SelectFirstBase(curRU.runeIdList[index]);

            if (b != null && ur != null && needRuneNum <= ur.num && up.lv >= b.lv)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Only pets in a formation are checked. Each god slot string is a comma list of gem ids, and
    /// the first slot that can take a gem ends the loop.
    /// </summary>
    public bool IsPetCanEquipGem(User_pet up)
    {
        if (!up.IsFormation())
        {
            return false;
        }
        string[] strGods = up.godGem;

        bool isCan = false;

        for (int i = 0; i < strGods.Length; i++)
        {
            //需要升的Gem
            string[] curGod = StringExtensions.ToArray(strGods[i], ',');

            isCan = IsCanEquipGem(up, curGod, i);

            if (isCan)
            {
                break;
            }
        }

        return isCan;
    }

    /// <summary>
    /// God slot index maps to Base_god id index+1. A socket counts when it is empty (0), its
    /// OpenNeed entry is no higher than the pet's upgrade, and the user holds any gem of bg.gem.
    /// For example, OpenNeed "0,2,4" with upgrade 2 opens sockets 0 and 1.
    /// </summary>
    public bool IsCanEquipGem(User_pet up, string[] curGod, int index)
    {
        int totalIndex = curGod.Length;

        Base_god bg = DataPort.pet.SelectFirstBaseGod(index + 1);

        for (int i = 0; i < totalIndex; i++)
        {
            if (int.Parse(curGod[i]) == 0 && int.Parse(bg.OpenNeed[i]) <= up.upgrade)
            {
                List<User_gem> listUg = DataPort.gem.GetTypeUserGem(bg.gem);
                if (listUg.Count > 0)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// The same socket test, reading the slot from the pet itself, with the formation and null-row
    /// checks added.
    /// </summary>
    public bool IsCanEquipGem(User_pet up, int indexGod)
    {
        if (!up.IsFormation())
        {
            return false;
        }
        string[] curGod = StringExtensions.ToArray(up.godGem[indexGod], ',');

        int totalIndex = curGod.Length;

        Base_god bg = DataPort.pet.SelectFirstBaseGod(indexGod + 1);

        for (int i = 0; i < totalIndex; i++)
        {
            if (bg != null && int.Parse(curGod[i]) == 0 && int.Parse(bg.OpenNeed[i]) <= up.upgrade)
            {
                List<User_gem> listUg = DataPort.gem.GetTypeUserGem(bg.gem);
                if (listUg.Count > 0)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Tries sockets 0, 1 and 2 of the slot and stops at the first that can level up.
    /// </summary>
    public bool IsCanGemUpLv(User_pet up, int indexGod)
    {
        for (int i = 0; i < 3; i++)
        {
            if (IsCanGemUpLv(up, indexGod, i))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A socket can level up when its equipped gem has a nextStoneID and the user holds one of
    /// these: a gem of the same type with higher quality, two or more of the same gem, or the next
    /// stone itself.
    /// </summary>
    public bool IsCanGemUpLv(User_pet up, int indexGod, int indexGem)
    {
        if (!up.IsFormation())
        {
            return false;
        }
        string[] curGod = StringExtensions.ToArray(up.godGem[indexGod], ',');


        int gid = int.Parse(curGod[indexGem]);
        if (gid > 0)
        {
            // GetNewUserGem builds a gem view for gid so its base row can be read; nextStoneID 0
            // means the gem cannot go further.
            User_gem equipGem = DataPort.gem.GetNewUserGem(gid, 1);
            if (equipGem.BaseGem.nextStoneID == 0)
            {
                return false;
            }
            else
            {
                // Any held gem of the same type with higher quality and a count above zero is
                // enough.
                List<User_gem> listGem = DataPort.gem.GetAllUserGem().FindAll((d) =>
                {
                    return d.num > 0 && d.BaseGem.quality > equipGem.BaseGem.quality && d.BaseGem.type == equipGem.BaseGem.type;
                });
                if (listGem.Count > 0)
                {
                    return true;
                }
                else
                {
                    // Otherwise the user's own copies of this gem are checked: two or more of
                    // them, or a held next stone, count as a way up.
                    User_gem ug = DataPort.gem.GetUserGemByGid(gid);
                    if (ug != null)
                    {
                        if (ug.num >= 2 && ug.BaseGem.nextStoneID != 0)
                        {
                            return true;
                        }
                        else if (ug.BaseGem.nextStoneID != 0)
                        {
                            ug = DataPort.gem.GetUserGemByGid(ug.BaseGem.nextStoneID);
                            if (ug != null)
                            {
                                return true;
                            }
                        }
                    }


                }
            }
        }

        return false;
    }

    /// <summary>
    /// Runs the per-socket test over every slot and socket, but the first equipped gem with no next
    /// stone ends the whole scan with false.
    /// </summary>
    public bool IsPetGemUpLv(User_pet up)
    {
        if (!up.IsFormation())
        {
            return false;
        }
        string[] strGods = up.godGem;

        for (int i = 0; i < strGods.Length; i++)
        {
            //需要升的Gem
            string[] curGod = StringExtensions.ToArray(strGods[i], ',');

            for (int j = 0; j < curGod.Length; j++)
            {
                int gid = int.Parse(curGod[j]);

                if (gid > 0)
                {
                    User_gem equipGem = DataPort.gem.GetNewUserGem(gid, 1);
                    if (equipGem.BaseGem.nextStoneID == 0)
                    {
                        return false;
                    }
                    else
                    {
                        List<User_gem> listGem = DataPort.gem.GetAllUserGem().FindAll((d) =>
                        {
                            return d.num > 0 && d.BaseGem.quality > equipGem.BaseGem.quality && d.BaseGem.type == equipGem.BaseGem.type;
                        });
                        if (listGem.Count > 0)
                        {
                            return true;
                        }
                        else
                        {
                            User_gem ug = DataPort.gem.GetUserGemByGid(gid);
                            if (ug != null)
                            {
                                if (ug.num >= 2 && ug.BaseGem.nextStoneID != 0)
                                {
                                    return true;
                                }
                                else if (ug.BaseGem.nextStoneID != 0)
                                {
                                    ug = DataPort.gem.GetUserGemByGid(ug.BaseGem.nextStoneID);
                                    if (ug != null)
                                    {
                                        return true;
                                    }
                                }
                            }


                        }
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Loops over every entry of god and returns true as soon as one entry can take a grade item.
    /// </summary>
    public bool IsGodCanUpgrade(User_pet _up)
    {
        if (!_up.IsFormation())
        {
            return false;
        }
        int length = _up.god.Length;
        for (int i = 0; i < length; i++)
        {
            if (IsGodCanUpgrade(_up, i))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Applies only to grade points: value above 0 whose last decimal digit is 0. For example, 20
    /// qualifies and 23 does not.
    /// </summary>
    public bool IsGodCanUpgrade(User_pet _up, int _index)
    {
        if (!_up.IsFormation())
        {
            return false;
        }
        int value = int.Parse(_up.god[_index]);
        int hundredBit = value % 10;
        if (value > 0 && hundredBit == 0)
        {
            // Needs both the current and the next grade rows; the current row's upGradeItem names
            // the item and count, and its petLv bounds the pet level.
            Base_god_grade bg = ListGodGrade.Find(d =>
            {
                return d.lv == int.Parse(_up.god[_index]);
            });
            Base_god_grade nextBg = ListGodGrade.Find(d =>
            {
                return d.lv == int.Parse(_up.god[_index]) + 1;
            });

            if (nextBg == null)
            {
                return false;
            }

            // upGradeItem is parsed into an item id and count and then compared with the bag.
            CommonCellData data = new CommonCellData(bg.upGradeItem);
            User_item ui = DataPort.item.GetUserBag(data.baseId);
            if (ui != null && ui.num >= data.num && bg.petLv <= _up.lv)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Checks four god slots.
    /// </summary>
    public bool IsPetGodCanUpgrade(User_pet up)
    {
        if (!up.IsFormation())
        {
            return false;
        }

        int length = 4;

        for (int i = 0; i < length; i++)
        {
            if (IsPetGodCanUpgrade(up, i))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Covers the steps IsGodCanUpgrade leaves out: value 0, or a value whose last digit is not 0.
    /// A step is paid in gold and capped by the main role's level.
    /// </summary>
    public bool IsPetGodCanUpgrade(User_pet up, int index)
    {
        if (!up.IsFormation())
        {
            return false;
        }
        int value = int.Parse(up.god[index]);
        int hundredBit = int.Parse(up.god[index]) % 10;

        if (hundredBit == 0 && value != 0)
        {
            return false;
        }

        int roleLv = DataPort.user.Role.lv;

        // The cap is roleLv*2 - 10. For example, role lv 30 allows values up to 49, and 50 gives
        // false.
        if (value >= (roleLv * 2 - 10))
        {
            return false;
        }

        Base_god_grade bggCur = ListGodGrade.Find(d =>
        {
            return d.lv == int.Parse(up.god[index]);
        });
        Base_god_grade bggNext = ListGodGrade.Find(d =>
        {
            return d.lv == int.Parse(up.god[index]) + 1;
        });

        if (bggNext == null)
        {
            return false;
        }

        // Gold and pet level are compared against the current row, not the next one.
        if (DataPort.user.GetUser().gold >= bggCur.needGold && bggCur.petLv <= up.lv)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// True once any pet has an upgrade above 0 or a rune slot other than "0".
    /// </summary>
    public bool ChectEquipRuneed()
    {
        for (int i = 0; i < queueNotSort.Count; i++)
        {
            if (queueNotSort[i].upgrade > 0)
            {
                return true;
            }

            for (int j = 0; j < queueNotSort[i].rune.Length; ++j)
            {
                if (!queueNotSort[i].rune[j].Equals("0"))
                    return true;
            }
        }

        return false;
    }

    /// <summary>
    /// True once any pet has a god entry other than "0".
    /// </summary>
    public bool ChectHeroPetGodUped()
    {
        for (int i = 0; i < queueNotSort.Count; i++)
        {
            for (int j = 0; j < queueNotSort[i].god.Length; ++j)
            {
                if (!queueNotSort[i].god[j].Equals("0"))
                {
                    return true;
                }

            }
        }
        return false;
    }

    /// <summary>
    /// For deployed pets, looks for an empty rune slot whose rune is not held in the needed count
    /// but whose "f_"+rune id source the getWay port reports as open.
    /// </summary>
    public bool HasGetWayRune()
    {
        int i, len = queueNotSort.Count;
        User_pet up = null;
        int len2 = 0;
        for (i = 0; i < len; i++)
        {
            up = queueNotSort[i];
            len2 = up.rune.Length;
            if (up.position > 0)
            {
                Base_runeUpgrade curRU = DataPort.rune.SelectFirstBaseRuneUpgrade(up.upgrade + 1, up.BasePet.type);
                int needRuneNum = 0;
                bool isGet = false;

                for (int j = 0; j < len2; j++)
                {
                    // The rune row is read for every slot, but the count test only runs for empty
                    // slots.
                    Base_rune b = DataPort.rune.SelectFirstBase(curRU.runeIdList[j]);
                    User_rune ur = b == null ? null : DataPort.rune.getUserRune(b.id);
                    if (up.rune[j] == "0")
                    {
                        needRuneNum = DataPort.rune.GetNeedRuneNum(j, up);
                        isGet = false;
                        if (ur != null && ur.num > 0 && needRuneNum <= ur.num)
                        {
                            isGet = true;
                        }
                        if (!isGet && DataPort.getWay.GetDataOpenCopy("f_" + b.id))
                        {
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Shows a prompt when fewer than three pets are placed in that formation and more owned pets
    /// exist. For example, 2 placed and 5 owned gives the prompt. It returns true so the caller
    /// waits for enter or cancel.
    /// </summary>
    public bool StartFightCheckFormation(FormationType formationType, Action enter, Action cancel)
    {
        List<User_pet> listup = DataPort.pet.GetUserPetsInPosition(formationType);
        List<User_pet> petlist = DataPort.pet.GetAllUserPet().FindAll((p) =>
                             {
                                 return p.lv > 0;
                             });
        int curNum = listup.Count;

        if (curNum < 3 && petlist.Count > curNum)
        {
            TipDialogVo tdv = new TipDialogVo();
            tdv.content = Language.Get(46019);
            tdv.isAnswer = true;
            tdv.enterBtnName = Language.Get(6);
            tdv.cancelBtnName = Language.Get(46020);
            tdv.onEnter = enter;
            tdv.onCancel = cancel;
            DataPort.tip.ViewDialog(tdv);
            return true;
        }

        return false;
    }

    /// <summary>
    /// 获得精灵图鉴的排序
    /// </summary>
    /// <returns></returns>
    public List<HeroPetCardSort> GetPetSort()
    {
        // Pet-book sortId: 1 can be called up, 2 placed in the formation, 3 owned, and 4 plus the
        // base sortId for anything else, including pets never seen.
        List<HeroPetCardSort> listHPCS = new List<HeroPetCardSort>();
        List<Base_pet> listBasePet = DataPort.pet.ListBase.FindAll(isNotLead);
        int i;
        int length = listBasePet.Count;
        User_pet upet = null;
        HeroPetCardSort hpcs = null;


        for (i = 0; i < length; i++)
        {
            upet = DataPort.pet.GetUserPetPID(listBasePet[i].id);
            hpcs = new HeroPetCardSort();
            if (upet != null)
            {
                // Order matters: a placed pet is also owned, so position is tested before lv, and
                // the card test runs only for unowned pets.
                if (upet.position > 0)
                {
                    hpcs.sortId = 2;
                }
                else if (upet.lv > 0)
                {
                    hpcs.sortId = 3;
                }
                else if (upet.card >= listBasePet[i].need)
                {
                    hpcs.sortId = 1;
                }
                else
                {
                    hpcs.sortId = 4 + listBasePet[i].sortId;
                }

                hpcs.userPet = upet;
                hpcs.basePet = listBasePet[i];
                hpcs.sortQuality = listBasePet[i].quality;
                hpcs.sortBaseId = listBasePet[i].id;
                listHPCS.Add(hpcs);
            }
            else
            {

                hpcs.sortId = 4 + listBasePet[i].sortId;
                hpcs.userPet = null;
                hpcs.basePet = listBasePet[i];
                hpcs.sortQuality = listBasePet[i].quality;
                hpcs.sortBaseId = listBasePet[i].id;
                listHPCS.Add(hpcs);
            }
        }
        listHPCS.Sort(petCardSortComparison);

        return listHPCS;
    }

    [Obsolete("del it next vision")]
    public void UpdateFormationFight()
    {
        List<User_pet> listTmp = DataPort.pet.GetUserPetsInPosition();
        for (int i = 0; i < listTmp.Count; ++i)
        {
            DataPort.pet.UpdateAllUserPet(listTmp[i].pid);
        }
    }

    /// <summary>
    /// grow is spliced straight into the query condition as text.
    /// </summary>
    public string GetStarInfo(string grow)
    {


        Base_grow bg = Singleton.Instance.DBH.SelectFirstDB<Base_grow>("base_grow", "grow = " + grow, string.Empty);
        string[] st = { Language.Get(47007), Language.Get(47008), Language.Get(47022) };
        // phase must be 1, 2 or 3 to pick one of the three labels.
        return st[bg.phase - 1] + " " + bg.star + " " + Language.Get(47023);
    }

    /// <summary>
    /// 获得对应位置的额外属性，用于排位赛显示额外附加在属性框属性
    /// </summary>
    /// <param name="listMe"></param>
    /// <param name="listEnemy"></param>
    /// <returns></returns>
    public Dictionary<string, Property> GetLadderPosAddProperty(List<User_pet> listMe, List<User_pet> listEnemy)
    {
        Dictionary<string, Property> dicRtn = new Dictionary<string, Property>();

        string selfPidStr = GetPidStr(listMe);
        string otherPidStr = GetPidStr(listEnemy);

        // Result keys are "L"+pid for my side and "R"+pid for the enemy side. The first call
        // scores my pets against the enemy pids, and the second call scores the enemy pets against
        // mine with the sides swapped.
        dicRtn = CurPosAddProperty(otherPidStr, "L", "R", listMe, listEnemy, dicRtn);
        dicRtn = CurPosAddProperty(selfPidStr, "R", "L", listEnemy, listMe, dicRtn);

        return dicRtn;
    }

    /// <summary>
    /// For each left-side pet with a restraint row, finds the first pid in the row that the other
    /// side fields, then adds the row's percent property by type and type2. A key seen again adds
    /// to the stored property and sets _isUpRate.
    /// </summary>
    private Dictionary<string, Property> CurPosAddProperty(string restraintPidStr, string restraintL, string restraintR, List<User_pet> listUserPetL, List<User_pet> listUserPetR, Dictionary<string, Property> _pro)
    {

        int i, j, curNum, curNum1;
        int listUserPetLNum = listUserPetL.Count;

        for (i = 0; i < listUserPetLNum; i++)
        {
            // Pets without restraintid neither give nor get a bonus from this pass.
            if (listUserPetL[i].BasePet.restraintid == null)
            {
                continue;
            }

            Base_fetters_restraint bfr = DataPort.fetter.ListFettersRestraint.Find(d =>
                                                                            {
                                                                                return d.id == int.Parse(listUserPetL[i].BasePet.restraintid);
                                                                            });
            string[] restraint = StringExtensions.ToArray(bfr.pid, ',');
            curNum = restraint.Length;
            Property p = new Property();
            // prop is read as a percent property.
            p.InitValueFromJson(bfr.prop, "%", true);

            for (j = 0; j < curNum; j++)
            {
                // This is an exact pid match against the comma-joined pid list, so pid "1" does
                // not match inside "12".
                if (restraintPidStr.ToArray(',', true, true).Contains(restraint[j]))
                {
                    // type 0 with type2 0 buffs the restraining pet itself.
                    if (bfr.type == 0 && bfr.type2 == 0)
                    {
                        if (_pro.ContainsKey(restraintL + listUserPetL[i].pid))
                        {
                            _pro[restraintL + listUserPetL[i].pid] += p;
                            _pro[restraintL + listUserPetL[i].pid]._isUpRate = true;
                        }
                        else
                        {
                            _pro[restraintL + listUserPetL[i].pid] = p;
                        }
                    }
                    else if (bfr.type == 0 && bfr.type2 == 1)
                    {
                        // type 0 with type2 1 puts the property on the matched opposing pid.
                        if (_pro.ContainsKey(restraintR + restraint[j]))
                        {
                            _pro[restraintR + restraint[j]] += p;
                            _pro[restraintR + restraint[j]]._isUpRate = true;
                        }
                        else
                        {
                            _pro[restraintR + restraint[j]] = p;
                        }
                    }
                    else if (bfr.type == 1 && bfr.type2 == 0)
                    {
                        // type 1 with type2 0 buffs every pet on the restraining side.
                        curNum1 = listUserPetL.Count;
                        for (j = 0; j < curNum1; j++)
                        {
                            if (_pro.ContainsKey(restraintL + listUserPetL[j].pid))
                            {
                                _pro[restraintL + listUserPetL[j].pid] += p;
                                _pro[restraintL + listUserPetL[j].pid]._isUpRate = true;
                            }
                            else
                            {
                                _pro[restraintL + listUserPetL[j].pid] = p;
                            }
                        }
                    }
                    else  //bfr.type ==1 && bfr.type2==1
                    {
                        // The remaining case buffs every pet on the opposing side.
                        curNum1 = listUserPetR.Count;
                        for (j = 0; j < curNum1; j++)
                        {
                            if (_pro.ContainsKey(restraintR + listUserPetR[j].pid))
                            {
                                _pro[restraintR + listUserPetR[j].pid] += p;
                                _pro[restraintR + listUserPetR[j].pid]._isUpRate = true;
                            }
                            else
                            {
                                _pro[restraintR + listUserPetR[j].pid] = p;
                            }
                        }

                    }
                    // Only the first matching pid applies, so each pet's row takes effect at most
                    // once per call.
                    break;
                }
            }

        }
        return _pro;

    }

    /// <summary>
    /// Joins pids with commas. For example, pids 3, 7 and 12 give "3,7,12", and an empty list gives
    /// an empty string.
    /// </summary>
    private string GetPidStr(List<User_pet> listUserPet)
    {
        string str = string.Empty;
        int i;
        int length = listUserPet.Count;

        for (i = 0; i < length; i++)
        {
            str = str == string.Empty ? listUserPet[i].pid.ToString() : str + "," + listUserPet[i].pid;
        }
        return str;
    }

    /// <summary>
    /// 获得相剋头像图
    /// </summary>
    /// <param name="listMe"></param>
    /// <param name="listEnemy"></param>
    /// <returns></returns>
    public Dictionary<string, List<string>> GetRestraint(List<User_pet> listMe, List<User_pet> listEnemy)
    {
        Dictionary<string, List<string>> dicRtn = new Dictionary<string, List<string>>();

        string selfPidStr = GetPidStr(listMe);
        string otherPidStr = GetPidStr(listEnemy);

        dicRtn["L"] = GetRestraint(listMe, otherPidStr);
        dicRtn["R"] = GetRestraint(listEnemy, selfPidStr);
        return dicRtn;
    }

    /// <summary>
    /// Builds one entry per restraining pet: its own urlPic followed by the urlPic of each opposing
    /// pet it counters, joined by commas. Pets with no match add nothing.
    /// </summary>
    public List<string> GetRestraint(List<User_pet> listUserPet, string restraintPidStr)
    {
        List<string> lstrHeads = new List<string>();
        int i, j, curNum;
        int listUserPetNum = listUserPet.Count;
        Base_fetters_restraint bfr;
        string[] restraintPid;
        string strhead = string.Empty;
        bool addHead = false;

        for (i = 0; i < listUserPetNum; i++)
        {

            if (listUserPet[i].BasePet.restraintid == null)
            {
                continue;
            }

            // Starts the entry with this pet's own picture; the opposing pictures are appended
            // after it.
            strhead = listUserPet[i].BasePet.urlPic;

            bfr = DataPort.fetter.ListFettersRestraint.Find(d =>
                                                                    {

                                                                        return d.id == int.Parse(listUserPet[i].BasePet.restraintid);
                                                                    });
            restraintPid = StringExtensions.ToArray(bfr.pid, ',');
            curNum = restraintPid.Length;

            addHead = false;
            for (j = 0; j < curNum; j++)
            {

                // Unlike CurPosAddProperty, every matching pid is added here, not just the first.
                if (restraintPidStr.ToArray(',', true, true).Contains(restraintPid[j]))
                {

                    Base_pet basePet = DataPort.pet.listBase.Find((p) =>
                    {
                        return p.id == int.Parse(restraintPid[j]);
                    });
                    strhead += "," + basePet.urlPic;
                    addHead = true;
                }
            }
            if (addHead)
            {
                lstrHeads.Add(strhead);
            }

        }
        return lstrHeads;
    }

    /// <summary>
    /// Keeps the first value for a key; later calls with the same key are ignored until
    /// KeyWordClear.
    /// </summary>
    public void AddKeyWord(string key, int data)
    {
        if (!UpdateKeyWord.ContainsKey(key))
        {
            UpdateKeyWord.Add(key, data);
        }
    }
    public void KeyWordClear()
    {
        UpdateKeyWord.Clear();
    }
    /// <summary>
    /// 根据站位位置返回开放等级
    /// </summary>
    /// <param name="_index"></param>
    public int FormationPosOpenLv(int _index)
    {
        // Positions 0 to 3 need no level. Position 4 and above read TeamPosAddArr[index - 4], and
        // indexes past the array give 0. For example, with ["20","30"], index 5 needs 30.
        int openLv = 0;
        int addPos = 4;
        string[] posAddLvArr = DataPort.BaseInit.TeamPosAddArr;
        if (_index >= addPos && _index - addPos < posAddLvArr.Length)
        {
            openLv = int.Parse(posAddLvArr[_index - addPos]);
        }
        return openLv;
    }
    /// <summary>
    /// 根据当前等级，获取可以出战的宠物个数
    /// </summary>
    /// <returns></returns>
    public int FormationPosCanIn(bool includeMainRole = true)
    {
        string[] posAddLvArr = DataPort.BaseInit.TeamPosAddArr;
        int lv = DataPort.user.GetUser().lv;
        // openNum counts the leading thresholds the user has reached; the loop stops at the first
        // unmet one, so the thresholds are read in array order.
        int openNum = posAddLvArr.Length, totalNum = DataPort.gameConfig.GetIntValue(GameConfigName.FORMATION_NUM, 1), totalLen = posAddLvArr.Length;
        for (int i = 0; i < totalLen; i++)
        {
            if (lv < int.Parse(posAddLvArr[i]))
            {
                openNum = i;
                break;
            }
        }
        // Example: FORMATION_NUM 6, thresholds ["20","30"] and user lv 25 give openNum 1, so 6 - 1
        // = 5 places, or 4 without the main role.
        return totalNum - (totalLen - openNum) - (includeMainRole ? 0 : 1);
    }

}
