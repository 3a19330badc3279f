/*
 * Rates the player's progress in each strengthen area. GetPower works out the player's current
 * value for a GuideStrengthenType from pets, role, equips, rides or maids. GetRecommendGradePower
 * reads the expected value for a level from the base_guide_grade table, using reflection to find
 * the column named after the enum value. GetGrade divides the first by the second and maps the
 * ratio to a grade, and GRADE_TEXT holds the display strings. WayToView turns a guide node's wayTo
 * name into opening the matching screen or jump.
 */
using System;
using System.Collections.Generic;
using LitJson;
using System.Reflection;
using UnityEngine;


public class Port_guideStrengthen:IPort
{
	// 基础前置攻略数据；
	private List<Base_guide_grade> _listBaseGuideGrade;


	/// <summary>
	/// Gets the list base guide grade. 前置攻略评级数据；
	/// </summary>
	/// <value>The list base guide grade.</value>
	public List<Base_guide_grade> ListBaseGuideGrade
	{
		get
		{
			if(_listBaseGuideGrade == null)
			{
				// Loaded from the database on first access and kept until Destroy clears it.
				_listBaseGuideGrade = Singleton.Instance.DBH.SelectDB<Base_guide_grade>("base_guide_grade",string.Empty,string.Empty);
			}
			
			return _listBaseGuideGrade;
		}
	}


	/// <summary> 获取 前置攻略中 当前玩家等级需要进行对比的 数据；
	/// Gets the recommend grade power.
	/// </summary>
	/// <returns>The recommend grade power.</returns>
	/// <param name="type">Type.</param>
	public float GetRecommendGradePower( string type )
	{
		// Uses the current user's level as the row to compare against.
		return GetRecommendGradePower(type, DataPort.user.GetUser().lv );
	}


	// 解析 recommenPower 属性的json 已指定 规定比较内容；
	public float GetRecommendGradePower( string type, int lv )
	{
		// Enum.Parse throws if the string is not a GuideStrengthenType name.
		GuideStrengthenType gsType = (GuideStrengthenType)System.Enum.Parse (typeof(GuideStrengthenType), type);	
		return  GetRecommendGradePower(gsType,lv);
	}
	public float GetRecommendGradePower( GuideStrengthenType type, int lv )
	{
		string pName = type.ToString (); 
		// When no row exists for this level, 0 is returned as the recommended value.
		Base_guide_grade bGradeLv = ListBaseGuideGrade.Find (d => d.lv == lv);
		if (bGradeLv == null) return 0;
		Type t = bGradeLv.GetType (); // 获取对象的类型  类的结构；
		// The column is looked up by the enum's name, for example the property "ride" for
		// GuideStrengthenType.ride; if no such property exists, GetValue throws and the catch
		// below leaves value at 0.
		PropertyInfo property = t.GetProperty (pName, BindingFlags.Static | BindingFlags.Public | BindingFlags.Instance); // 获取指定属性；

       
		float value = 0;
		try{
            
            
            switch (type)
            {
                case GuideStrengthenType.strengthen:
                     // The strengthen column holds a plain int; every other column holds a JSON
                     // string with a "data" field.
                     value = (int)property.GetValue(bGradeLv, null);
                    break;
                case GuideStrengthenType.ride:
                     string strRI = (string)property.GetValue(bGradeLv, null);
                     LitJson.JsonData villa = LitJson.JsonMapper.ToObject(strRI);
                    // The ride value is the base "data" plus the "data" of each rideGroup entry
                    // whose group has at least one ride the player owns; base 100 with groups
                    // {3:20, 4:30} and only group 3 owned gives 120.
                    value = (int)villa["data"];

                    if (((System.Collections.IDictionary)villa).Contains("rideGroup") )
                    {
                       LitJson.JsonData rideGroupJd = villa["rideGroup"] ;
                       for(int i = 0 ; i< rideGroupJd.Count;i++)
                       {
                           LitJson.JsonData iGroupInfo = rideGroupJd[i];
                           Base_ride_group brideGroup = DataPort.ride.ListBaseRideGroup.Find(delegate(Base_ride_group d)
                           {
                               return d.id == (int)iGroupInfo["id"];
                           });

                           List<User_ride> userRidesInGroup = DataPort.ride.GetListUserRidesByGroup(brideGroup, false);
                            if(userRidesInGroup.Count > 0 )
                            {
                                value = value + (int)iGroupInfo["data"];
                            }
                       }
                    }
                     break;
                case GuideStrengthenType.heroStarUpgrade:
                    // 除了主角外  等级大于0的英雄；
                     List<User_pet> listParners = DataPort.pet.GetAllUserPet().FindAll(d => !d.IsRole() && d.lv > 0);
                    
                     string strHero = (string)property.GetValue(bGradeLv, null);
                     LitJson.JsonData jdHeroInfo = LitJson.JsonMapper.ToObject(strHero);
                     value = (int)jdHeroInfo["data"];
                     // The per-hero figure is multiplied by the number of leveled non-role heroes,
                     // so data 5 with 4 heroes gives 20.
                     value = value * listParners.Count ;
                     break;
                default:
                    string strCom = (string)property.GetValue(bGradeLv, null);
                    LitJson.JsonData villaCom = LitJson.JsonMapper.ToObject(strCom);
                    value = (int)villaCom["data"];
                    break;
            }
		}catch
		{
		    // On any exception the value already assigned is returned; a ride row whose group
		    // lookup fails still returns its base data.
		    Debug.Log("here");	
		}
		return value;
	}


	/// <summary>
	/// Gets the power. 获取 玩家 前置攻略 strengthenType 对应的  战力；
	/// </summary>
	/// <returns>The power.</returns>
	/// <param name="type">Type.</param>
	public float GetPower( string type )
	{
		GuideStrengthenType gsType = (GuideStrengthenType)System.Enum.Parse (typeof(GuideStrengthenType), type);	
		return  GetPower(gsType);
	}

	public float GetPower( GuideStrengthenType type )
	{
		float power = 0;
		int count = 0 ;
		switch( type )
		{
        case GuideStrengthenType.strengthen:


			// Sums the FightPower of non-role and role pets in the normal formation whose position
			// is within the FORMATION_NUM config value, which defaults to 0.
			List <User_pet> upList = DataPort.pet.GetUserPetsInPosition( FormationType.NORMAL ).FindAll( d =>  d.position <= DataPort.gameConfig.GetIntValue(GameConfigName.FORMATION_NUM, 0) );
			for ( int i = 0; i < upList.Count; i++)
			{
				power = power + upList[i].FightPower;
			}
            break;

        case GuideStrengthenType.roleStarUpgrade:
            // The role's grow value plus one, so grow 0 counts as 1.
            power = DataPort.user.Role.BGrow.grow + 1;
            break;
        case GuideStrengthenType.equipStrengthen:
			List <User_equip> ue = DataPort.user.Role.Equips;
			Property p = new Property();
			foreach( User_equip e in ue)
			{
				p = p + e.BaseProperty; 
			}
			// Sums the base properties of all role equips, then takes the fight power without the
			// personal part and truncates it to an int.
			power = (int)p.FightPowerNonPerson;
           
            break;
        case GuideStrengthenType.equipRefine:
			List <User_equip> pue = DataPort.user.Role.Equips;
			Property ep = new Property();
			foreach( User_equip e in pue)
			{
				// Refine power is each equip's total property minus its gem part, so gems are not
				// counted twice with roleGem.
				ep = ep + ( e.Property - e.GemProperty ); 
			}
			power = (int)ep.FightPowerNonPerson;

            break;
        case GuideStrengthenType.roleSkill:
			List<User_skill> us = DataPort.user.Role.Skills;
			int sp = 0;
			foreach(User_skill s in us)
			{
				sp = sp + s.lv;
			}
			// The sum of role skill levels minus 3; skills at levels 2, 2 and 3 give 4.
			power = sp - 3;
            break;

        case GuideStrengthenType.heroLevelUpgrade:

			List<User_pet> listLvParners;

			// ZH and TW fall through to the same case and use non-role pets in the normal
			// formation; other languages use every non-role pet above level 0.
			switch( LanguageConfig.ID )
			{
			case LanguageType.ZH:
				
			case LanguageType.TW:
				listLvParners = DataPort.pet.GetUserPetsInPosition( FormationType.NORMAL ).FindAll( d => !d.IsRole() );
			break;
			default:
				
				listLvParners = DataPort.pet.GetAllUserPet().FindAll(d => !d.IsRole() && d.lv > 0 );
			break;
			}

			
			listLvParners.ForEach( d=>{ 
				
				power = power + d.lv;
				
			});


			// count is never set in this branch, so power is the plain sum of hero levels.
			if( count > 0 )
			{
				power = power / count;
			}

            break;
        case GuideStrengthenType.heroRune:
			List<User_pet> listRuneParners;

			switch( LanguageConfig.ID )
			{
				case LanguageType.ZH:
					
				case LanguageType.TW:
					listRuneParners = DataPort.pet.GetUserPetsInPosition( FormationType.NORMAL ).FindAll( d => !d.IsRole() );
					// In ZH and TW the divisor is the number of formation slots, not the number of
					// heroes found, so empty slots lower the average.
					count = DataPort.pet.FormationPosCanIn(false);
					break;
				default:
					
					listRuneParners = DataPort.pet.GetAllUserPet().FindAll(d => !d.IsRole() && d.lv > 0 );
					count = listRuneParners.Count;
					break;
			}

			// Writes the hero count to the error log each time.
			Debug.LogError( listRuneParners.Count );
			
			listRuneParners.ForEach( d=>{ 
				
				power = power + (int)d.RuneProperty.FightPower;
				
			});
			
			
			if( count > 0 )
			{
				power = power / count;
			}
            break;
        case GuideStrengthenType.heroStarUpgrade:
            List<User_pet> listUPParners = DataPort.pet.GetAllUserPet().FindAll(d => !d.IsRole() && d.lv > 0 );
            listUPParners.ForEach( d=>{ 
				// Each hero adds grow + 1, so heroes with grow 0 and 2 give 1 + 3 = 4.
				power = power + d.BGrow.grow + 1;

			});

            break;
        case GuideStrengthenType.heroSkill:
            int skillLv = 0;
			List<User_pet> listSkillParners;

			switch( LanguageConfig.ID )
			{
			case LanguageType.ZH:
				
			case LanguageType.TW:
				listSkillParners = DataPort.pet.GetUserPetsInPosition( FormationType.NORMAL ).FindAll( d => !d.IsRole() );
				count = DataPort.pet.FormationPosCanIn(false);
				break;
			default:
				
				listSkillParners = DataPort.pet.GetAllUserPet().FindAll(d => !d.IsRole() && d.lv > 0);
				count = listSkillParners.Count;
				break;
			}
			
			
			
			foreach( User_pet up in listSkillParners )
			{
				// Only skills above level 0 add to the total.
				List<User_skill> usList = up.Skills.FindAll( d=>d.lv > 0 );
				
				foreach( User_skill s in usList)
				{
					skillLv =skillLv + s.lv;
				}
			}
			
			if( count > 0 )
			{
				// Both operands are ints, so the average is truncated: 17 levels over 4 heroes
				// gives 4.
				power = skillLv / count;
			}
			
          break;
        case GuideStrengthenType.heroGod:

			List<User_pet> listGodNormalParners = DataPort.pet.GetAllUserPet().FindAll(d => !d.IsRole() && d.lv > 0 );
			
			
			// The list built just above is replaced in both branches of this switch.
			switch( LanguageConfig.ID )
			{
			case LanguageType.ZH:
				
			case LanguageType.TW:
				listGodNormalParners = DataPort.pet.GetUserPetsInPosition( FormationType.NORMAL ).FindAll( d => !d.IsRole() );
				count = DataPort.pet.FormationPosCanIn(false);
				break;
			default:
				
				listGodNormalParners = DataPort.pet.GetAllUserPet().FindAll(d => !d.IsRole() && d.lv > 0);
				count = listGodNormalParners.Count;
				break;
			}



			Property cowTHogld = new Property();
			
			foreach(User_pet up in listGodNormalParners)
			{
				// Heroes with no god property are skipped, yet they still count in the divisor.
				if( up.GodProperty != null )
				{
					cowTHogld = cowTHogld + up.GodProperty;
				}
			}
			
			if( count > 0 )
			{
				// The fight power is truncated to an int before the division, so the average is an
				// int division as well.
				power = (int)cowTHogld.FightPowerNonPerson / count ;
			}


			break;
        case GuideStrengthenType.roleGem:

			
			List<User_equip> cowTHroldd = DataPort.user.Role.Equips;
			Property pp = new Property();
			foreach( User_equip e in cowTHroldd)
			{
				pp = pp + e.GemProperty; 
			}
			power = (int)pp.FightPowerNonPerson;

            break;
        case GuideStrengthenType.heroGem:

			List<User_pet> cowTH = DataPort.pet.GetUserPetsInPosition( FormationType.NORMAL ).FindAll( d => !d.IsRole() );

			Property hold = new Property ();
			foreach (User_pet up in cowTH) {
				
				foreach( string gi in up.godGem ) {
					Base_gem bGem = null ;
					Property p1 = null;

					// Each godGem string holds comma-separated gem ids; ids of 0 or less are
					// skipped and the rest are looked up in the base gem table, so "12,0,7" adds
					// the properties of gems 12 and 7.
					string[] gemId = gi.ToArray(',');

					for( int j = 0 ; j < gemId.Length ; j++ )
					{
						if( int.Parse(gemId[j]) > 0 )
						{
							bGem = DataPort.gem.ListBaseGem.Find( (Base_gem d) => d.id == int.Parse(gemId[j]) );
							
							if( p1 == null ){
								p1 = new Property();
								p1.InitValueFromJson(bGem.property);
							}else{
								Property p2 = new Property();
								p2.InitValueFromJson( bGem.property );
								p1 = p1 + p2;
							}
						}
					}
					
					if( p1 != null )
					{
						hold = hold + p1;
					}
					
				}
				
			}

			power = (int)hold.FightPowerNonPerson;
			
            break;
        case GuideStrengthenType.ride:

			// Sums the full FightPower of the player's latest rides; with no rides power stays 0.
			List<User_ride> rideList = DataPort.ride.GetLastestUserRides( DataPort.ride.GetUserRides() );
			if( rideList.Count != 0 ){
				Property rideP = new Property();
				foreach(User_ride ur in rideList){
					rideP += ur.Property;
				}

				power = (int)rideP.FightPower;
				
			}
            break;
        case GuideStrengthenType.maid:
         

             Property[] p3 =  DataPort.maid.GetMaidProperty(DataPort.maid.getAllUserMaids(), true);

             // The second maid property's fight power counts double; values 100 and 50 give 200.
             power = (int)p3[0].FightPower + (int)p3[1].FightPower * 2;
             break;
		}

		return power;


	}

	// 比较 推荐性 等级和当前等级 倍率；
	public int GetGrade( GuideStrengthenType type , int lv )
	{
		// Current and recommended values are both fetched through DataPort.guideStrengthen for the
		// same type and level.
		float power = DataPort.guideStrengthen.GetPower( type );


		float recommonedPower = DataPort.guideStrengthen.GetRecommendGradePower( type , lv );
		return GetGrade (type, power, recommonedPower);
	}

	public int GetGrade( string type, int lv  )
	{
		GuideStrengthenType gsType = (GuideStrengthenType)System.Enum.Parse (typeof(GuideStrengthenType), type);
		return GetGrade (gsType, lv );
	}
	/// <summary>
	/// Gets the grade.
    /// 根据当前玩家，当前等级 获取 当前玩家推荐性评价等级；
    /// 优／强 大于等于1.1倍 
    /// 基本够 大于等于0.95 小于1.1
    /// 再接再厉！ 大于等于0.8 小于0.95
    /// 弱 大于等于0.6小于0.8
    /// 很弱 小于0.6
    /// </summary>
    /// <returns>The grade.</returns>
    /// <param name="type">攻略类型；</param>
    /// <param name="power">玩家当前要对比的属性值.</param>
    /// <param name="recommonedPower">推荐值；</param>
    public int GetGrade(GuideStrengthenType type, float power, float recommonedPower)
	{
		int grade = 0;

		// The rate is the player's value over the recommended value, for example 950 / 1000 =
		// 0.95.
		float rate = 1f * power / recommonedPower;

		// Rounding to two decimals before comparing moves boundary cases up, so 0.949 becomes 0.95
		// and falls in grade 3.
		rate = float.Parse (rate.ToString ("f2"));
		
		// Strengthen uses five bands (0–4), so 1.2 gives grade 4; every other type tops out at
		// grade 3 from 0.95 upward.
		if( type == GuideStrengthenType.strengthen)
		{
			if (rate < 0.6f)
			{
				return 0;
			}
			if (rate >= 0.6f && rate < 0.8f)
			{
				return 1;
			}
			if (rate >= 0.8f && rate < 0.95f)
			{
				return 2;
			}
			if (rate >= 0.95f && rate < 1.1f)
			{
				return 3;
			}
			if (rate >= 1.1f)
			{
				return 4;
			}
		}
		else
		{
            if (rate < 0.6f)
            {
                return 0;
            }
            if (rate >= 0.6f && rate < 0.8f)
            {
                return 1;
            }
			if (rate >= 0.8f && rate < 0.95f)
			{
				return 2;
			}
			if (rate >= 0.95f)
			{
				return 3;
			}
		}
		
		// Reached only when no band matched, which returns 0.
		return grade;
	}

	////评级文本；
	public string[] GRADE_TEXT{
		get{

			if( _grade_text == null )
			{
				// Four localized grade texts, built on the first read.
				_grade_text = new string[]{ Language.Get(14005)
					, Language.Get(14006)
					, Language.Get(14007)
					, Language.Get(14008) };
			}

			return _grade_text;
		}
		set{
			// Any assignment just drops the cache, and the next read rebuilds the texts from
			// Language.
			_grade_text = null;
		} 
	}
	private string[] _grade_text;


	public void Destroy()
	{
		// Clears the cached table, so the next read of ListBaseGuideGrade loads it from the
		// database again.
		_listBaseGuideGrade = null;
	}

    public void WayToView(Base_guide_node bgn)
    {
        // Throws if wayTo is not a GuideStrengthenWayToType name; the hero-related ways all open
        // the same HeroPet screen.
        GuideStrengthenWayToType way = (GuideStrengthenWayToType)System.Enum.Parse(typeof(GuideStrengthenWayToType), bgn.wayTo);

		switch (way) {
		case GuideStrengthenWayToType.roleStarUpgrade:
			MainController.OpenUI("HeroUpgradeFoster", null, DataPort.user.Role, false, false, null);
			break;
		case GuideStrengthenWayToType.equipStrengthen:
			
			MainController.OpenUI("EquipsStrengthen", null, null, false, false, null);
			break;
		case GuideStrengthenWayToType.equipRefine:
				
			MainController.OpenUI("EquipsRefine", null, null, false, false, null);

			break;
		case GuideStrengthenWayToType.roleSkill:

			MainController.OpenUI("HeroUpgradeMainRole", null, HeroUpgradeOpenType.SKILL, false, false, null);
			break;
		case GuideStrengthenWayToType.heroLevelUpgrade:
			MainController.OpenUI("HeroPet", null, null, false, false, null);
			break;
		case GuideStrengthenWayToType.heroRune:
			MainController.OpenUI("HeroPet", null, null, false, false, null);

			break;
		case GuideStrengthenWayToType.heroStarUpgrade:
			MainController.OpenUI("HeroPet", null, null, false, false, null);

			break;
		case GuideStrengthenWayToType.heroSkill:

			MainController.OpenUI("HeroPet", null, null, false, false, null);
			break;
		case GuideStrengthenWayToType.heroGod:
			
			MainController.OpenUI("HeroPet", null, null, false, false, null);
			break;
		case GuideStrengthenWayToType.roleGem:
			MainController.OpenUI("EquipsStone", null, null, false, false, null);
			break;
		case GuideStrengthenWayToType.heroGem:
			MainController.OpenUI("HeroPet", null, null, false, false, null);


			break;
		case GuideStrengthenWayToType.ride:
			MainController.OpenUI("RideDressUp", null, null, false, false, null);

			break;
        case GuideStrengthenWayToType.maid:
             MainController.OpenUI("MaidLive2D", null, null, false, false, null);


            break;
		case GuideStrengthenWayToType.charge:
			MainController.OpenUI("VIP", null, null, false, false, null);
			break;
		case GuideStrengthenWayToType.missionGrow:
			MainController.OpenUI("Mission", null, "mission", false, false, null);
		break;
		case GuideStrengthenWayToType.missionDaily:
			MainController.OpenUI("Mission", null, "missionDaily", false, false, null);
		break;
		case GuideStrengthenWayToType.ladder:

			MainController.OpenUI("Ladder", null, null, false, false, null);
			break;
		case GuideStrengthenWayToType.gold:
			
			MainController.OpenUI("GoldPointing", null, null, false, false, null);
			break;
		case GuideStrengthenWayToType.copyNormal:
            
             MissionListVO mvo = MissionListController.getCopyLastVO("Copy", false);
             MainController.OpenUI("CopySelect", null, mvo, false, true, null);
            
            
			break;
		case GuideStrengthenWayToType.copyElite:
			
			// If elite copies are not open yet, a tip is shown and nothing opens.
			if(!OpenFunc.IsOpen(BtnFuncCellType.j精英副本))
            {
                DataPort.tip.ViewSys(Language.Get(43011), false);
				return;
            }

            MissionListVO mvo1 = MissionListController.getCopyLastVO("CopyElite", false);
            MainController.OpenUI("CopySelect", null, mvo1, false, true, null);
			break;
		case GuideStrengthenWayToType.copyGold:

			MainController.OpenUI("CopyActivList", null, DataPort.copyAct.GetCopyNumBuyChapter( 3 ), false, false, null);

			break;
		case GuideStrengthenWayToType.guildGuess:

			// A gid of 0 means the player has no guild, so a tip is shown in place of the guild
			// screen.
			if (DataPort.user.data.gid == 0)
            {
                DataPort.tip.ViewSys(Language.Get(11022), false);
				return;
            }
			MainController.OpenUI("GuildMain", null, new GuildJumpVo("GameGuess", null), false, false, null);

			break;
		case GuideStrengthenWayToType.buyAction:

			MainController.OpenUI("TipBuyAction", null, null, false, false, null);

			break;
		case GuideStrengthenWayToType.flower:
			MainController.OpenUI("Social", null, null, false, false, null);
			
			break;
		case GuideStrengthenWayToType.actionGift:
			
			// actionGift is recognized but performs no action.
			break;
		case GuideStrengthenWayToType.heroCard:
			DataPort.getWay.ToSys(new GetWayTo.GetWayToVo(GetWayTo.GoToType.CardHero, -1));
			break;
        case GuideStrengthenWayToType.ShopLadder:
	                DataPort.getWay.ToSys(new GetWayTo.GetWayToVo(GetWayTo.GoToType.LadderShop, -1));
	                break;
        case GuideStrengthenWayToType.forge:
                    MainController.OpenUI("Forge", null, null, false, false, null);


                    break;
        case GuideStrengthenWayToType.copyForest:
                    DataPort.getWay.ToSys(new GetWayTo.GetWayToVo(GetWayTo.GoToType.Magic, -1));
                    break;
            case GuideStrengthenWayToType.copyGulf:
                    DataPort.getWay.ToSys(new GetWayTo.GetWayToVo(GetWayTo.GoToType.Gulf, -1));


			    break;
			    case GuideStrengthenWayToType.copyKill:
				DataPort.getWay.ToSys(new GetWayTo.GetWayToVo(GetWayTo.GoToType.Kill, -1));
                    break;
		
		    case GuideStrengthenWayToType.copyGem:
			    MainController.OpenUI("CopyActiv_dig", null, null, false, false, null);

			    break;
			    case GuideStrengthenWayToType.copyTower:
				DataPort.getWay.ToSys(new GetWayTo.GetWayToVo(GetWayTo.GoToType.Tower, -1));
                    break;
		    case GuideStrengthenWayToType.copyMaidOut:
				DataPort.getWay.ToSys(new GetWayTo.GetWayToVo(GetWayTo.GoToType.Maid, -1));
                    break;

		case GuideStrengthenWayToType.guildManito:

			if (DataPort.user.data.gid == 0) {
				
				DataPort.tip.ViewSys(Language.Get(11022), false);
				return;
			}
			MainController.OpenUI("GuildMain", null, new GuildJumpVo("Manito", null), false, false, null);
			break;

		case GuideStrengthenWayToType.shopNormal:
            // The normal shop is opened through GuildMain.OpenUI rather than MainController.
            GuildMain.OpenUI("Exchange", null, new ExchangeOpenVO(Exchange.TYPE_NORMAL, true), false);
			break;
		}
	}
}
