using System;
//-----------------------------------
//协议号：103
//-----------------------------------
    /// <summary>
    /// Dig-mode stage row with two battle layouts: fData for the normal fight and fBossData for the
    /// boss fight.
    /// </summary>
    [Serializable]
    public class Base_copyActivity_dig{
        [SimpleSQL.PrimaryKey] public Int32 id{ get; set; } //副本id
        public String name { get; set; }//副本名称  
        public String conditionInfo { get; set; }//副本条件信息  
        public Int32 openLv { get; set; }//开放等级  
        public Int32 fightAdvice { get; set; }//战力建议  
        public Int32 fightID { get; set; }//战斗表id  
        public Int32 fightBossID { get; set; }//BossID
        public Int32 needAction { get; set; }//行动点数  
        public Single expTeam { get; set; }//团队经验
        public Single expHero { get; set; }//角色经验
        public Single gold { get; set; }//金币  
        public String awardShow { get; set; }//奖励显示标记（1掉箱子，2第一次通关，3普通）  
        public String award { get; set; }   //战斗类型正常奖励（空为随机奖励，非空则固定奖励：道具ID_道具数量!道具ID_道具数量,百分比）  
        public String award_Boss { get; set; }  //战斗类型为boss奖励    
        public String award_Gem { get; set; }  //战斗类型为宝石奖励   
        public String award_Box { get; set; }  //战斗类型为宝箱奖励   
        public String scene { get; set; }//战斗地图（随机ID，编组ID）
        public String info { get; set; }//关卡简介（战斗前显示）  
        public String param { get; set; }
        public Int32 costDig { get; set; }//翻牌消耗行动力

        public Int32 costRefresh { get; set; }
        public Int32 costChange { get; set; }
        Base_fight _fData;
        /// <summary>
        /// Same lazy lookup as fBossData; a null result is not cached and is retried on each
        /// access.
        /// </summary>
        public Base_fight fData{ get{
                if(_fData==null){
                    _fData=Singleton.Instance.DBH.SelectFirstDB<Base_fight>("base_fight","id="+fightID,string.Empty);
                }
                return _fData;
            }
        }
        Base_fight _fBossData;
        /// <summary>
        /// Loaded separately from fData, so a stage whose fightBossID equals fightID still queries
        /// twice and holds two objects.
        /// </summary>
        public Base_fight fBossData{ get{
                if(_fBossData==null){
                    _fBossData=Singleton.Instance.DBH.SelectFirstDB<Base_fight>("base_fight","id="+fightBossID,string.Empty);
                }
                return _fBossData;
            }
        }
    }
