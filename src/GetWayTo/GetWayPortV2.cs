/*
 * Builds an index of where each reward key can be obtained, and routes the player to a chosen
 * source. Load runs once per instance: it reads shop, ladder and guild award lists from a JSON
 * object and takes the other sources from database tables and DataPort lists. Every award string
 * goes through LoadData, which turns each entry into a short key and calls SetVo to add a
 * GetWayToVo under data[key][way]. GetData, IsHaveWay, GetDataOpenCopy and GetOpenCopy3Star read
 * that shared dictionary and check copy progress through DataPort.copy. ToSys and ToSysCB take a
 * chosen GetWayToVo, run the matching jump, and if it goes ahead, close a long list of panels.
 */
using LitJson;
using System;
using System.Collections.Generic;

namespace GetWayTo
{
    public class GetWayPortV2 : IPort
    {
        /// <summary>
        /// Outer key is the short reward key built in LoadData, such as "i_10" or "mo_&lt;id&gt;".
        /// The inner map goes from source type to its list of sources. A null list means the source
        /// type is registered for that key but has no detail entries; LoadCardData makes such
        /// entries.
        /// </summary>
        public Dictionary<string, Dictionary<GoToType, List<GetWayToVo>>> data = new Dictionary<string, Dictionary<GoToType, List<GetWayToVo>>>();
        /// <summary>
        /// Set to false by the first Load call. Nothing in this class sets it back, so later Load
        /// calls on the same instance return at once.
        /// </summary>
        private bool isFirstIn = true;
        /// <summary>
        /// Makes sure data[key][way] exists, then appends vo if it is not null. A null vo still
        /// registers the key and the way with a null list, so IsHaveWay reports the key as having a
        /// source. A Copy vo whose copyID is already in the list is dropped. Every other way
        /// appends without any check, so a vo instance shared across many award strings (as in
        /// addGulf) is appended once per mention.
        /// </summary>
        private void SetVo(string key, GoToType way, GetWayToVo vo)
        {
            if (!data.ContainsKey(key))
            {
                data.Add(key, new Dictionary<GoToType, List<GetWayToVo>>());
            }
            Dictionary<GoToType, List<GetWayToVo>> cellData = data[key];
            if (!cellData.ContainsKey(way))
            {
                // Inserting null instead of an empty list means a way registered only through null
                // vos never gets a list object.
                cellData.Add(way, null);
            }
            if (vo != null)
            {
                List<GetWayToVo> cellVos;
                if (cellData[way] == null)
                {
                    // A list that was just created is empty, so the Copy duplicate check below is
                    // only needed on the else branch.
                    cellVos = new List<GetWayToVo>();
                    cellData[way] = cellVos;
                }
                else
                {
                    cellVos = cellData[way];
                    if (way == GoToType.Copy)
                    {
                        // Matching is by copyID, not by reference. One copy that lists the same
                        // key twice in its awards therefore shows up once.
                        for (int i = 0; i < cellVos.Count; i++)
                        {
                            if (cellVos[i].copyID == vo.copyID)
                            {
                                return;
                            }
                        }
                    }
                }
                cellVos.Add(vo);
            }
        }

        private void LoadData(string awards, GoToType way)
        {
            LoadData(awards, way, null);
        }

        /// <summary>
        /// Parses a comma-separated award string whose entries look like "key:amount". Only the
        /// text before the first ':' is used. Example: "i_5_x:3,pf:1,food,abc" gives the keys
        /// "i_5", "pf_&lt;main role's base pet id&gt;" and "i_11", and "abc" is dropped. A null or
        /// empty string adds nothing.
        /// </summary>
        private void LoadData(string awards, GoToType way, GetWayToVo vo)
        {
            if (awards == null || awards.Equals(string.Empty))
            {
                return;
            }
            string[] strEquips = awards.Split(',');
            for (int i = 0, len = strEquips.Length; i < len; i++)
            {
                string[] strEquipTemp = strEquips[i].Split(':');
                // When award2Data resolves the key to a Base_item whose propertyData contains
                // "isNoWay", that entry is skipped, so the item gets no source from this string.
                object obj = ItemData.award2Data(strEquipTemp[0]);
                if (obj != null && obj.GetType() == typeof(Base_item))
                {
                    Base_item item = obj as Base_item;
                    if (item.propertyData.Contains("isNoWay"))
                    {
                        continue;
                    }
                }
                // Only the first two '_' parts are kept, so "i_5_x" and "i_5" map to the same key.
                // Single-part keys other than "pf", "food" and "gift" fall through every branch
                // and are ignored.
                string[] strTmpTemp = strEquipTemp[0].Split('_');
                if (strTmpTemp.Length > 1)
                {
                    SetVo(strTmpTemp[0] + "_" + strTmpTemp[1], way, vo);
                }
                else if (strTmpTemp.Length == 1 && strTmpTemp[0].Equals("pf"))
                {
                    // "pf" is stored under the main role's base pet id at load time. The key
                    // therefore depends on which role is main when Load runs.
                    SetVo(strTmpTemp[0] + "_" + DataPort.pet.GetRoleMain().BasePet.id, way, vo);
                }
                else if (strTmpTemp.Length == 1 && strTmpTemp[0].Equals("food"))
                {
                    SetVo("i_" + 11, way, vo);
                }
                else if (strTmpTemp.Length == 1 && strTmpTemp[0].Equals("gift"))
                {
                    SetVo("i_" + 10, way, vo);
                }

            }
        }

        /// <summary>
        /// Expects d to hold "way_shop", "way_ladder" and "way_guild" arrays whose elements carry
        /// an "award" field. The call order sets the order of entries within each data[key][way]
        /// list.
        /// </summary>
        public void Load(LitJson.JsonData d)
        {
            if (!isFirstIn)
            {
                return;
            }
            isFirstIn = false;
            // Setting isFirstIn before the loaders run means that if a loader throws partway
            // through, the data stays partly filled and Load will not retry.
            LoadShopData(d["way_shop"]);
            LoadPkData(d["way_ladder"]);
            LoadGuildShop(d["way_guild"]);
            LoadVipData();
            LoadCopyData();
            LoadCardData();
            LoadTowerData();
            addMaid();
            addCopyActiv();
            addGulf();
            addMonster();

            LoadGuildFightData();
            LoadWorldBossData();
        }

        /// <summary>
        /// Registers one Monster source per base_monster row under the key "mo_&lt;id&gt;".
        /// copyType carries the row's chapter, which jumptoMonster later uses to pick the page.
        /// </summary>
        private void addMonster()
        {
            List<Base_monster> monsterList = Singleton.Instance.DBH.SelectDB<Base_monster>("base_monster", "1");
            for (int i = 0; i < monsterList.Count; i++)
            {
                GetWayToVo vo = new GetWayToVo(GoToType.Monster);
                vo.copyType = monsterList[i].chapter;
                vo.name = Language.Get(11040, null, '#');
                LoadData("mo_" + monsterList[i].id, GoToType.Monster, vo);
            }
        }

        /// <summary>
        /// One shared vo is used for every chest and for all three award fields. A key that appears
        /// in several chests gets that same instance appended again each time.
        /// </summary>
        private void addGulf()
        {
            GetWayToVo vo = new GetWayToVo(GoToType.Gulf);
            vo.name = Language.Get(11041, null, '#');
            List<Base_chest> chestList = Singleton.Instance.DBH.SelectDB<Base_chest>("base_chest", "1");
            for (int i = 0; i < chestList.Count; i++)
            {
                LoadData(chestList[i].saward, GoToType.Gulf, vo);
                LoadData(chestList[i].maward, GoToType.Gulf, vo);
                LoadData(chestList[i].monsterAward, GoToType.Gulf, vo);
            }
        }

        private void addMaid()
        {
            GetWayToVo vo = new GetWayToVo(GoToType.Maid);
            vo.name = Language.Get(11042, null, '#');
            LoadData("i_" + 10, GoToType.Maid, vo);
        }

        /// <summary>
        /// Rows with part 1, 2 and 4 map to Magic, Kill and Pig; rows with any other part add
        /// nothing. Each row gets its own vo.
        /// </summary>
        private void addCopyActiv()
        {
            List<Base_copyActivity> copyActivList = Singleton.Instance.DBH.SelectDB<Base_copyActivity>("base_copyActivity", "1");
            for (int i = 0, len = copyActivList.Count; i < len; i++)
            {
                if (copyActivList[i].part == 1)
                {
                    GetWayToVo vo = new GetWayToVo(GoToType.Magic);
                    vo.name = Language.Get(11043, null, '#');
                    LoadData(copyActivList[i].awardShow, GoToType.Magic, vo);
                }
                else if (copyActivList[i].part == 2)
                {
                    GetWayToVo vo = new GetWayToVo(GoToType.Kill);
                    vo.name = Language.Get(11044, null, '#');
                    LoadData(copyActivList[i].awardShow, GoToType.Kill, vo);
                }

                else if (copyActivList[i].part == 4)
                {
                    GetWayToVo vo = new GetWayToVo(GoToType.Pig);
                    vo.name = Language.Get(11045, null, '#');

                    LoadData(copyActivList[i].awardShow, GoToType.Pig, vo);

                }
            }
        }

        /// <summary>
        /// True whenever the key is registered, even if all its ways hold null lists. As a side
        /// effect it goes through GetData and can mark copies as open.
        /// </summary>
        public bool IsHaveWay(string key)
        {
            return GetData(key) != null;
        }

        /// <summary>
        /// Returns the stored inner dictionary itself, so changes made by callers change the index.
        /// Before returning, any Copy vo for which DataPort.copy.GetSection now finds a section is
        /// marked isOpen. The flag only moves from false to true here and is never reset.
        /// </summary>
        public Dictionary<GoToType, List<GetWayToVo>> GetData(string key)
        {
            if (!data.ContainsKey(key))
            {
                return null;
            }
            Dictionary<GoToType, List<GetWayToVo>> cellData = data[key];
            if (cellData.ContainsKey(GoToType.Copy))
            {
                List<GetWayToVo> cellVos = cellData[GoToType.Copy];
                
                for(int i=0,len=cellVos.Count;i<len;i++)
                {
                    if (!cellVos[i].isOpen&&DataPort.copy.GetSection(cellVos[i].copyID) != null)
                    {
                        cellVos[i].isOpen = true;
                    }
                }
            }
            return cellData;
        }

        /// <summary>
        /// True as soon as one Copy source for the key has a user section. Elite copies are skipped
        /// while the elite function is closed. Returns false for unknown keys and for keys with no
        /// Copy way.
        /// </summary>
        public bool GetDataOpenCopy(string key)
        {
            if (!data.ContainsKey(key))
            {
                return false;
            }
            Dictionary<GoToType, List<GetWayToVo>> cellData = data[key];
            if (cellData.ContainsKey(GoToType.Copy))
            {
                List<GetWayToVo> cellVos = cellData[GoToType.Copy];
                User_copy userCopy = null;
                for (int i = 0, j = cellVos.Count; i < j; i++)
                {
                    userCopy = DataPort.copy.GetSection(cellVos[i].copyID);
                    if (userCopy!=null)
                    {
                        if (userCopy.copyType == Base_copy.TYPE_ELITE && !OpenFunc.IsOpen(BtnFuncCellType.j精英副本))
                        {
                            continue;
                        }
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Same walk as GetDataOpenCopy, but a copy only counts when its user section has starNum
        /// equal to 3. Elite copies still count only while their function is open.
        /// </summary>
        public bool GetOpenCopy3Star(string key)
        {
            if (!data.ContainsKey(key))
            {
                return false;
            }
            Dictionary<GoToType, List<GetWayToVo>> cellData = data[key];
            if (cellData.ContainsKey(GoToType.Copy))
            {
                List<GetWayToVo> cellVos = cellData[GoToType.Copy];
                User_copy userCopy = null;
                for (int i = 0, j = cellVos.Count; i < j; i++)
                {
                    userCopy = DataPort.copy.GetSection(cellVos[i].copyID);
                    if (userCopy != null)
                    {
                        if (userCopy.copyType == Base_copy.TYPE_ELITE && !OpenFunc.IsOpen(BtnFuncCellType.j精英副本))
                        {
                            continue;
                        }
                        if (userCopy.starNum == 3)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// d must be a JSON array. Each element gets a fresh Shop vo, so every shop row shows as a
        /// separate source under each key it names.
        /// </summary>
        private void LoadShopData(LitJson.JsonData d)
        {
            GetWayToVo vo;
            for (int i = 0; i < d.Count; i++)
            {
                 vo = new GetWayToVo(GoToType.Shop);
                 vo.name = Language.Get(11046, null, '#');
                LoadData(d[i]["award"].ToString(), GoToType.Shop, vo);
            }
        }

        /// <summary>
        /// Public, so it can also be called outside Load. It passes no vo, so it only registers
        /// CardEquip for type-3 items and all equips, and CardHero for drawable pets whose lead is
        /// 0. Repeated calls add nothing new.
        /// </summary>
        public void LoadCardData()
        {
            List<Base_item> costParts = DataPort.item.ListBaseItem.FindAll(p => p.type == 3);
            for (int i = 0, j = costParts.Count; i < j; i++)
            {
                LoadData("i_" + costParts[i].id, GoToType.CardEquip);
            }
            List<Base_equip> equips = DataPort.equip.ListBaseEquip;
            for (int i = 0, j = equips.Count; i < j; i++)
            {
                LoadData("e_" + equips[i].id, GoToType.CardEquip);
            }

            List<Base_pet> petList = DataPort.pet.ListBase.FindAll(p => p.drawnRatio > 0 && p.lead==0);
            for (int i = 0, j = petList.Count; i < j; i++)
            {
                LoadData("p_" + petList[i].id, GoToType.CardHero);
            }
        }

        private void LoadVipData()
        {
            // Only rows with lv > 0 are read. Each level gets its own vo tagged with vipLv, so one
            // key can hold several Vip sources, one per level that awards it.
            List<Base_vip_power> list = Singleton.Instance.DBH.SelectDB<Base_vip_power>("base_vip_power", "lv>0");
            for (int i = 0, j = list.Count; i < j; i++)
            {
                GetWayToVo vo = new GetWayToVo(GoToType.Vip);
                vo.vipLv = list[i].lv;
                LoadData(list[i].award, GoToType.Vip, vo);
            }
        }

        private void LoadTowerData()
        {
            // This local named data hides the class field, so inside this method data means the
            // single first row of base_tower_ranking, not the index.
            Base_towerRanking data = Singleton.Instance.DBH.SelectFirstDB<Base_towerRanking>("base_tower_ranking", "1");
            GetWayToVo vo = new GetWayToVo(GoToType.Tower);
            LoadData(data.award, GoToType.Tower, vo);
        }

        private void LoadGuildFightData()
        {
            // An empty condition string is passed here, while other loaders pass "1". Each award
            // row gets its own unnamed GuildFight vo.
            List<Base_guild_fight_award> list = Singleton.Instance.DBH.SelectDB<Base_guild_fight_award>("base_guild_fight_award", string.Empty);
            for(int i=0,j=list.Count;i<j;i++)
            {
                GetWayToVo vo = new GetWayToVo(GoToType.GuildFight);
                LoadData(list[i].award, GoToType.GuildFight, vo);
            }
        }

        private void LoadWorldBossData()
        {
            List<Base_worldboss_award> list = Singleton.Instance.DBH.SelectDB<Base_worldboss_award>("base_worldboss_award", string.Empty);
            for (int i = 0, j = list.Count; i < j; i++)
            {
                GetWayToVo vo = new GetWayToVo(GoToType.WorldBoss);
                LoadData(list[i].award, GoToType.WorldBoss, vo);
            }
        }


        /// <summary>
        /// Each copy gets a vo that carries its id, name and type. Its awardShow string is first
        /// cut down by filterEquip to the entries allowed for the main role's career.
        /// </summary>
        private void LoadCopyData()
        {
            List<Base_copy> list = Singleton.Instance.DBH.SelectDB<Base_copy>("base_copy", string.Empty);
            for (int i = 0, j = list.Count; i < j; i++)
            {
                GetWayToVo vo = new GetWayToVo(GoToType.Copy, list[i].id);
                vo.name = list[i].name;
                vo.copyType = list[i].type;
                LoadData(filterEquip(list[i].awardShow), GoToType.Copy, vo);
            }
        }
        private void LoadPkData(LitJson.JsonData d)
        {
            for (int i = 0; i < d.Count; i++)
            {
                GetWayToVo vo = new GetWayToVo(GoToType.LadderShop);
                vo.name = Language.Get(11047, null, '#');
                LoadData(d[i]["award"].ToString(), GoToType.LadderShop, vo);
            }
        }

        private void LoadGuildShop(LitJson.JsonData d)
        {
            for (int i = 0; i < d.Count; i++)
            {
                GetWayToVo vo = new GetWayToVo(GoToType.GuildShop);
                vo.name = Language.Get(11048, null, '#');
                LoadData(d[i]["award"].ToString(), GoToType.GuildShop, vo);
            }
        }

        /// <summary>
        /// Reads both the "prize" and "property" fields of each element as award strings and
        /// registers SignIn with no vo, so only the way is recorded.
        /// </summary>
        private void LoadSignData(LitJson.JsonData d)
        {
            for (int i = 0; i < d.Count; i++)
            {
                LoadData(d[i]["prize"].ToString(), GoToType.SignIn);
                LoadData(d[i]["property"].ToString(), GoToType.SignIn);
            }
        }

        /// <summary>
        /// Splits on ',' and then splits each piece on '-'. A piece with a suffix is kept, without
        /// the suffix, only when the suffix equals the main role's career; pieces with no '-' are
        /// kept whole. Example, career 1: "i_1:2-1,i_2:1-2,e_3:1" gives "i_1:2,e_3:1". The result
        /// is rejoined with ',' and contains no leading comma.
        /// </summary>
        string filterEquip(string strAward)
        {
            string strData = string.Empty;
            string[] strEquipTemp = strAward.ToArray(',');
            User_pet user = DataPort.pet.GetRoleMain();
            for (int i = 0; i < strEquipTemp.Length; i++)
            {
                string[] temp = strEquipTemp[i].ToArray('-');
                if (temp.Length>1)
                {
                    if (temp[1].Equals(user.BasePet.career.ToString()))
                    {
                        if (strData.Equals(string.Empty))
                        {
                            strData = strData + temp[0];
                        }
                        else
                        {
                            strData = strData + "," + temp[0];
                        }
                    }
                }
                else
                {
                    if (strData.Equals(string.Empty))
                    {
                        strData = strData + strEquipTemp[i];
                    }
                    else
                    {
                        strData = strData + "," + strEquipTemp[i];
                    }
                }
            }
            return strData;
        }

        /// <summary>
        /// Calls ToSysCB directly only when CommonAPI.IsHas returns false for this callback and vo.
        /// </summary>
        public void ToSys(GetWayToVo cellVo)
        {
            if (!CommonAPI.IsHas(ToSysCB, cellVo))
            {
                ToSysCB(cellVo);
            }
        }

        /// <summary>
        /// Each case either opens the target and falls through to the shared close sequence, or
        /// returns early so that no panel is closed. ActivityCopy and SignIn do nothing in the
        /// switch but still run the close sequence.
        /// </summary>
        public void ToSysCB(object obj)
        {
            GetWayToVo vo = obj as GetWayToVo;
            switch (vo.gotoType)
            {
                case GoToType.ActivityCopy:
                    break;
                case GoToType.Copy:
                    if (!jumpCopy(vo))
                    {
                        return;
                    }
                    break;
                case GoToType.LadderShop:
                    if (!OpenFunc.IsOpen(BtnFuncCellType.j竞技商店))
                    {
                        DataPort.tip.ViewSys(Language.Get(36, null, '#'), false);
                        return;
                    }
                    // The Exchange panel counts as busy only when it exists and is both activeSelf
                    // and activeInHierarchy. A hidden instance does not block opening a shop.
                    if (Exchange.instance != null && Exchange.instance.gameObject.activeSelf && Exchange.instance.gameObject.activeInHierarchy)
                    {
                        DataPort.tip.ViewSys(Language.Get(11049, null, '#'), false);
                        return;
                    }
                    // The ready-fight and tower panels are closed before Exchange opens, so the
                    // two views do not stack.
                    closeReadyFight();
                    MainController.OpenUI(ViewName.Exchange, null, new ExchangeOpenVO(Exchange.TYPE_LADDER, true));
                    break;
                case GoToType.GuildShop:
                    if (Exchange.instance != null && Exchange.instance.gameObject.activeSelf && Exchange.instance.gameObject.activeInHierarchy)
                    {
                        DataPort.tip.ViewSys(Language.Get(11049, null, '#'), false);
                        return;
                    }
                    closeReadyFight();
                    MainController.OpenUI(ViewName.Exchange, null, new ExchangeOpenVO(Exchange.TYPE_Guild, true));
                    break;
                case GoToType.Shop:
                    if (Exchange.instance != null && Exchange.instance.gameObject.activeSelf && Exchange.instance.gameObject.activeInHierarchy)
                    {
                        DataPort.tip.ViewSys(Language.Get(11049, null, '#'), false);
                        return;
                    }
                    closeReadyFight();
                    MainController.OpenUI(ViewName.Exchange, null, new ExchangeOpenVO(Exchange.TYPE_NORMAL, true));
                    break;
                case GoToType.CardHero:
                    // CardHero has no open-function check, unlike CardEquip and CardPokedex.
                    MainController.OpenUI(ViewName.ChouCardV2, null, null);                    
                    break;
                case GoToType.CardEquip:
                    if (!OpenFunc.IsOpen(BtnFuncCellType.c抽卡装备))
                    {
                        DataPort.tip.ViewSys(Language.Get(36, null, '#'), false);
                        return;
                    }
                    MainController.OpenUI(ViewName.ChouCardV2,null,DrawHeroCardV2.Type_Equip);
                    break;
                case GoToType.SignIn:
                    break;
                case GoToType.Vip:
                    if (!jumpToVip(vo))
                    {
                        return;
                    }
                    break;
                case GoToType.Maid:
                    if (!jumptoMaid()) { return; };
                    break;
                case GoToType.Tower:
                    if (!jumptoTower()) { return; };
                    break;
                case GoToType.Pig:
                    if (!jumptoPig()) { return; };
                    break;
                case GoToType.Magic:
                    if (!jumptoMagic()) { return; };
                    break;
                case GoToType.Kill:
                    if (!jumptoKill()) { return; };
                    break;
                case GoToType.Gulf:
                    if (!jumptoGulf()) { return; };
                    break;
                case GoToType.GuildFight:
                    if (!jumptoGuildFight()) { return; };
                    break;
                case GoToType.WorldBoss:
                    if (!jumptoWorldBoss()) { return; };
                    break;
                case GoToType.MonsterChange:
                    if (!jumptoMonsterChange(vo)) { return; };
                    break;
                case GoToType.Monster:
                    if (!jumptoMonster(vo)) { return; };
                    break;
                case GoToType.CardPokedex:
                    if (!OpenFunc.IsOpen(BtnFuncCellType.t图鉴抽卡))
                    {
                        DataPort.tip.ViewSys(Language.Get(36, null, '#'), false);
                        return;
                    }
                    MainController.OpenUI(ViewName.ChouCardV2, null, DrawHeroCardV2.Type_Card);
                    break;
            }
            // Vip skips this block, which would otherwise close the VIP panel that jumpToVip has
            // just opened. Maid keeps MaidMain open for the same reason.
            if (vo.gotoType != GoToType.Vip)
            {
                if (GuildMain.instance != null)
                {
                    GuildMain.instance.onCloseOther();
                }
                if (MaidMain.instance != null && vo.gotoType!=GoToType.Maid)
                {
                    MaidMain.instance.OnClickClose();
                }
                closeVIP();
            }
            // Runs for every target. closeShop itself leaves Exchange alone for the three shop
            // types, which have just opened it.
            closeShop(vo.gotoType);
            if (TipUseGet.instance != null)
            {
                TipUseGet.instance.ClickClose();
            }
            if (GetWayTo.instance != null)
            {
                GetWayTo.instance.OnClickClose();
            }
            if (TipItem.instance != null)
            {
                TipItem.instance.OnClickClose();
            }
            if (Panel_Bag.instance != null)
            {
                // The bag and copy-select views are closed through CloseUIToView rather than
                // CloseUI, with the flags shown here.
                MainController.CloseUIToView(ViewName.Bag, true, true, false);
            }
            if (Copy.single != null)
            {
                MainController.CloseUIToView(ViewName.CopySelect, true, true, false);
            }
            if (FirstRecharge.instances != null)
            {
                FirstRecharge.instances.OnClickClose();
            }
            UIView uiview = UIViewManager.FindPanel(ViewName.HeroUpgrade);
            if (uiview != null)
            {
                MainController.CloseUI(ViewName.HeroUpgrade, true);
            }
            uiview = UIViewManager.FindPanel(ViewName.HeroUpExp);
            if (uiview != null)
            {
                MainController.CloseUI(ViewName.HeroUpExp, true);
            }
            uiview = UIViewManager.FindPanel(ViewName.SignMthPanel);
            if (uiview != null)
            {
                MainController.CloseUI(ViewName.SignMthPanel, true);
            }
            uiview = UIViewManager.FindPanel(ViewName.HeroUpgradeFoster);
            if (uiview != null)
            {
                MainController.CloseUI(ViewName.HeroUpgradeFoster, true);
            }
            uiview = UIViewManager.FindPanel(ViewName.HeroUpgradeMainRole);
            if (uiview != null)
            {
                MainController.CloseUI(ViewName.HeroUpgradeMainRole, true);
            }
            uiview = UIViewManager.FindPanel(ViewName.HeroPetProperty);
            if (uiview != null)
            {
                MainController.CloseUI(ViewName.HeroPetProperty, true);
            }
			if (TipAwardBox.instance != null)
			{
				TipAwardBox.instance.OnClose();
			}
			if (TipFlowerRanking.instance != null)
			{
				TipFlowerRanking.instance.OnClickClose();
			}
			uiview = UIViewManager.FindPanel(ViewName.Chat);
			if (uiview != null)
			{
				MainController.CloseUI(ViewName.Chat,true);
			}

            uiview = UIViewManager.FindPanel(ViewName.TipBuy);

            if (uiview != null)
            {
                MainController.CloseUI(ViewName.TipBuy, true);
            }

            uiview = UIViewManager.FindPanel(ViewName.EquipsStrengthen);
            if (uiview != null)
            {
                MainController.CloseUI(ViewName.EquipsStrengthen, true);
            }

            uiview = UIViewManager.FindPanel(ViewName.GuideStrengthen);
            if (uiview != null)
            {
                MainController.CloseUI(ViewName.GuideStrengthen, true);
            }

            uiview = UIViewManager.FindPanel(ViewName.Social);
            if (uiview != null)
            {
                MainController.CloseUI(ViewName.Social, true);
            }

            uiview = UIViewManager.FindPanel(ViewName.SocialFlowerRecord);
            if (uiview != null)
            {
                MainController.CloseUI(ViewName.SocialFlowerRecord, true);
            }

            uiview = UIViewManager.FindPanel(ViewName.Mail);
            if (uiview != null)
            {
                MainController.CloseUI(ViewName.Mail, true);
            }
            if (ActivityCrazyController.instances != null)
            {
                MainController.CloseUI(ViewName.ActivityCrazy, true);
            }
            uiview = UIViewManager.FindPanel(ViewName.ActivTurnDisc);
            if (uiview != null)
            {
                MainController.CloseUI(ViewName.ActivTurnDisc, true);
            }
            uiview = UIViewManager.FindPanel(ViewName.TurnDiscList);
            if (uiview != null)
            {
                MainController.CloseUI(ViewName.TurnDiscList, true);
            }
            uiview = UIViewManager.FindPanel(ViewName.TipEggAwards);
            if (uiview != null)
            {
                MainController.CloseUI(ViewName.TipEggAwards, true);
            }

            uiview = UIViewManager.FindPanel(ViewName.ActivityYY);
            if (uiview != null)
            {
                MainController.CloseUI(ViewName.ActivityYY, true);
            }

            uiview = UIViewManager.FindPanel(ViewName.WorldBoss);
            if (uiview != null)
            {
                MainController.CloseUI(ViewName.WorldBoss, true);
            }

            uiview = UIViewManager.FindPanel(ViewName.WorldBossPrize);
            if (uiview != null)
            {
                MainController.CloseUI(ViewName.WorldBossPrize, true);
            }

            uiview = UIViewManager.FindPanel(ViewName.GuildFightList);
            if (uiview != null)
            {
                MainController.CloseUI(ViewName.GuildFightList, true);
            }

            uiview = UIViewManager.FindPanel(ViewName.GuildFightRank);
            if (uiview != null)
            {
                MainController.CloseUI(ViewName.GuildFightRank, true);
            }
        }

        /// <summary>
        /// Closes each ready-fight variant, the tower panel, TowerFormation and HeroPet, but only
        /// those that are currently present.
        /// </summary>
        private void closeReadyFight()
        {
            if (Panel_ReadyFight.single != null)
            {
                Panel_ReadyFight.single.ClickClose();
            }
            if (Panel_ReadyFightAct.instance != null)
            {
                Panel_ReadyFightAct.instance.ClickClose();
            }
            if (Panel_ReadyFightAct_boar.instance != null)
            {
                Panel_ReadyFightAct_boar.instance.ClickClose();
            }
            if (TowerPanel.instance != null)
            {
                TowerPanel.instance.OnClickClose();
            }
            UIView uiview = UIViewManager.FindPanel(ViewName.TowerFormation);
            if (uiview != null)
            {
                MainController.CloseUI(ViewName.TowerFormation, true);
            }
            uiview = UIViewManager.FindPanel(ViewName.HeroPet);
            if (uiview != null)
            {
                MainController.CloseUI(ViewName.HeroPet, true);
            }
        }
        /// <summary>
        /// When the monster card view exists and is active, it changes page in place to vo.copyType
        /// (the monster's chapter from addMonster) instead of opening a second view.
        /// </summary>
        private bool jumptoMonster(GetWayToVo vo)
        {
            if (!OpenFunc.IsOpen(BtnFuncCellType.m魔物图鉴))
            {
                DataPort.tip.ViewSys(Language.Get(36, null, '#'), false);
                return false;
            }
            if (MonsterCardMain.instances != null && MonsterCardMain.instances.gameObject.activeSelf)
            {
                MonsterCardMain.instances.ChangePage(vo.copyType);
                return true;
            }
            else
            {
                MainController.OpenUI(ViewName.MonsterCard, null, vo.copyType);
                return true;
            }
        }

        /// <summary>
        /// Opens MonsterChange in the front-top container with vo.copyType as its argument, after
        /// the same function check as jumptoMonster.
        /// </summary>
        private bool jumptoMonsterChange(GetWayToVo vo)
        {
            if (!OpenFunc.IsOpen(BtnFuncCellType.m魔物图鉴))
            {
                DataPort.tip.ViewSys(Language.Get(36, null, '#'), false);
                return false;
            }
            MainController.OpenUI(ViewName.MonsterChange, MainController.ContainerFrontTop, vo.copyType);
            return true;
        }

        /// <summary>
        /// Needs the maid-outing function. If MaidMain is already present, it either shows message
        /// 11051 when maidOutActiv is true, or starts the outing directly. Otherwise it also needs
        /// the maid function and opens MaidLive2D.
        /// </summary>
        private bool jumptoMaid()
        {
            if (!OpenFunc.IsOpen(BtnFuncCellType.mis女仆出游))
            {
                DataPort.tip.ViewSys(Language.Get(11050, null, '#'), false);
                return false;
            }
            if (MaidMain.instance != null)
            {
                if (MaidMain.instance.maidOutActiv())
                {
                    DataPort.tip.ViewSys(Language.Get(11051, null, '#'), false);
                }
                else
                {
                    MaidMain.instance.OnClickMaidOut();
                    return true;
                }
                return false;
            }
            if (!OpenFunc.IsOpen(BtnFuncCellType.n女仆))
            {
                DataPort.tip.ViewSys(Language.Get(36, null, '#'), false);
                return false;
            }
            MainController.OpenUI(ViewName.MaidLive2D, null, new MaidOpenVO(1, true));
            return true;
        }

        /// <summary>
        /// Refuses while TowerPanel already exists. No open-function check is made here.
        /// </summary>
        private bool jumptoTower()
        {
            if (TowerPanel.instance!=null)
            {
                DataPort.tip.ViewSys(Language.Get(11052, null, '#'), false);
                return false;
            }
            MainController.OpenUI(ViewName.TowerPanel, null, null);
            return true;
        }

        /// <summary>
        /// Refuses while the boar ready-fight panel is shown, then checks the function flag before
        /// opening the boar activity list in the normal container.
        /// </summary>
        private bool jumptoPig()
        {
            if (UIViewManager.FindPanel(ViewName.ReadyFightActivBoar)!=null)
            {
                DataPort.tip.ViewSys(Language.Get(11053, null, '#'), false);
                return false;
            }
            if (!OpenFunc.IsOpen(BtnFuncCellType.t通天魔塔))
            {
                DataPort.tip.ViewSys(Language.Get(36, null, '#'), false);
                return false;
            }
            MainController.OpenUI(ViewName.CopyActivList_boar, MainController.ContainerNormal);
            return true;
        }

        /// <summary>
        /// The Magic path asks copyAct for chapter 1; jumptoKill uses the same flow with chapter 2.
        /// </summary>
        private bool jumptoMagic()
        {
            if (UIViewManager.FindPanel(ViewName.ReadyFightActiv) != null)
            {
                DataPort.tip.ViewSys(Language.Get(11054, null, '#'), false);
                return false;
            }
            if (!OpenFunc.IsOpen(BtnFuncCellType.m魔法森林))
            {
                DataPort.tip.ViewSys(Language.Get(36, null, '#'), false);
                return false;
            }
            User_copyActNum vo = DataPort.copyAct.GetCopyNumBuyChapter(1);
            MainController.OpenUI(ViewName.CopyActivList, MainController.ContainerNormal, vo, true);
            return true;
        }

        /// <summary>
        /// Refuses when WorldBoss is already open. Closes GuildMain first, so the boss view does
        /// not open on top of the guild view.
        /// </summary>
        private bool jumptoWorldBoss()
        {
            if (UIViewManager.FindPanel(ViewName.WorldBoss) != null)
            {
                DataPort.tip.ViewSys(Language.Get(23259, null, '#'), false);
                return false;
            }
            if (!OpenFunc.IsOpen(BtnFuncCellType.s世界Boss))
            {
                DataPort.tip.ViewSys(Language.Get(36, null, '#'), false);
                return false;
            }
            UIView temp = UIViewManager.FindPanel(ViewName.GuildMain);
            if (temp != null)
            {
                MainController.CloseUI(ViewName.GuildMain, true);
            }

            MainController.OpenUI(ViewName.WorldBoss, null, null);
            return true;
        }

        /// <summary>
        /// Three checks come in order: the list is not already open, the user's gid is not 0, and
        /// the guild level is at least openLv. When userGuild is null the level check is skipped.
        /// It opens GuildMain with a jump to GuildFightList rather than opening the list directly.
        /// </summary>
        private bool jumptoGuildFight()
        {
            if (UIViewManager.FindPanel(ViewName.GuildFightList) != null)
            {
                DataPort.tip.ViewSys(Language.Get(23260, null, '#'), false);
                return false;
            }
            if (DataPort.user.data.gid == 0)
            {
                DataPort.tip.ViewSys(Language.Get(11022, null, '#'), false);
                return false;
            }
            User_guild guild = DataPort.guild.userGuild;
            if (guild != null && guild.lv < DataPort.guildFight.openLv)
            {
                DataPort.tip.ViewSys(Language.Get(23261, null, '#'), false);
                return false;
            }
            MainController.OpenUI(ViewName.GuildMain, null, new GuildJumpVo(ViewName.GuildFightList));
            return true;
        }

        private bool jumptoGulf()
        {
            if (UIViewManager.FindPanel(ViewName.GulfTreasure) != null)
            {
                DataPort.tip.ViewSys(Language.Get(11055, null, '#'), false);
                return false;
            }
            if (!OpenFunc.IsOpen(BtnFuncCellType.c藏宝海湾))
            {
                DataPort.tip.ViewSys(Language.Get(36, null, '#'), false);
                return false;
            }
            // Hands off to a scene loader with "scene_gulftreasure" as the first config and "Main"
            // as the second. No UI view is opened here.
            UISceneLoader.Create(new UISceneLoadConfig("scene_gulftreasure", true, 40f), new UISceneLoadConfig("Main", true, 40f), true, ViewName.GulfTreasure, true);
            return true;
        }

        private bool jumptoKill()
        {
            if (UIViewManager.FindPanel(ViewName.ReadyFightActiv) != null)
            {
                DataPort.tip.ViewSys(Language.Get(11054, null, '#'), false);
                return false;
            }
            if (!OpenFunc.IsOpen(BtnFuncCellType.j剿灭余党))
            {
                DataPort.tip.ViewSys(Language.Get(36, null, '#'), false);
                return false;
            }
            User_copyActNum vo = DataPort.copyAct.GetCopyNumBuyChapter(2);
            MainController.OpenUI(ViewName.CopyActivList, MainController.ContainerNormal, vo, true);
            return true;
        }

        /// <summary>
        /// A copyID of -1 leaves copySelect and copyCell null, so the target view opens without a
        /// preselected copy. On the HeroController and farm paths it opens the view but returns
        /// false. ToSysCB then returns early, so only the panels closed here are closed.
        /// </summary>
        private bool jumpCopy(GetWayToVo cellVo)
        {
            if (Copy.single != null || Panel_ReadyFight.single != null)
            {
                DataPort.tip.ViewSys(Language.Get(11056, null, '#'), false);
                return false;
            }
            if (!DataPort.copy.isOpenCopyID(cellVo.copyID))
            {
                DataPort.tip.ViewSys(Language.Get(36, null, '#'), false);
                return false;
            }
            Vo_CopySelect copySelect = null;
            if (cellVo.copyID != -1)
            {
                copySelect = new Vo_CopySelect(cellVo.copyID);
            }
            if (HeroController.Instance != null)
            {
                Vo_CellCopy copyCell = null;
                if (cellVo.copyID != -1)
                {
                    copyCell = new Vo_CellCopy(cellVo.copyID, false);
                }
                closeVIP();
                if (Panel_Bag.instance != null)
                {
                    Panel_Bag.instance.OnClickClose();
                }
                if (GetWayTo.instance != null)
                {
                    GetWayTo.instance.OnClickClose();
                }
                // Uses directOpen into the middle container instead of OpenUI. That is why this
                // branch closes VIP, the bag and GetWayTo by hand.
                MainController.directOpen(ViewName.ReadyFight, MainController.ContainerMiddle, copyCell);
                return false;
            }
            // In the farm scene the main scene is loaded with CopySelect as its target view
            // instead of opening the view in place.
            if (MainController.curScene == "farm")
            {
                MainController.loadMainSceneF(ViewName.CopySelect, copySelect, InCityType.NORMAL);
                return false;
            }
            MainController.OpenUI(ViewName.CopySelect, null, copySelect, false, true);
            return true;
        }

        private void closeVIP()
        {
            UIView uiview = UIViewManager.FindPanel(ViewName.VIP);
            if (uiview != null)
            {
                MainController.CloseUI(ViewName.VIP, true);
            }
        }

        /// <summary>
        /// Leaves Exchange open for the three shop targets. For other targets it closes an existing
        /// Exchange, passing true for Copy, CardHero and CardEquip and false for the rest.
        /// </summary>
        private void closeShop(GoToType way)
        {
            if (way!=GoToType.LadderShop&&
                way!=GoToType.GuildShop&&
                way!=GoToType.Shop)
            {
                if (Exchange.instance != null)
                {
                    if (way == GoToType.Copy ||
                        way == GoToType.CardHero ||
                        way == GoToType.CardEquip)
                    {
                        MainController.CloseUI(ViewName.Exchange, true);
                    }
                    else
                    {
                        MainController.CloseUI(ViewName.Exchange, false);
                    }
                }
            }
        }

        /// <summary>
        /// Picks the first level in vipLvs whose isGet entry at index level-1 is "0", or vipLvs[0]
        /// if there is none. Example: vipLvs [3,5] with isGet[2]="1" and isGet[4]="0" selects 5; if
        /// both were "1" it would select 3.
        /// </summary>
        private bool jumpToVip(GetWayToVo cellVo)
        {
            UIView uiview = UIViewManager.FindPanel(ViewName.VIP);
            if (uiview != null)
            {
                DataPort.tip.ViewSys(Language.Get(11057, null, '#'), false);
                return false;
            }

            User_vip userVip = DataPort.vip.userVipPower;

            VipSelectType selectType = new VipSelectType(-1);

            for (int i = 0; i < cellVo.vipLvs.Count; i++)
            {
                if ( userVip.isGet[cellVo.vipLvs[i]-1]=="0")
                {
                    selectType.selectVip = cellVo.vipLvs[i];
                    break;
                }
            }
            if (selectType.selectVip == -1)
            {
                selectType.selectVip = cellVo.vipLvs[0];
            }
            
            MainController.OpenUI(ViewName.VIP, null, selectType);
            return true;
        }

        /// <summary>
        /// Holds no teardown. data stays filled and isFirstIn stays false.
        /// </summary>
        public void Destroy()
        {
            
        }
    }
}
