using System;
using System.Collections.Generic;
//-----------------------------------
//协议号：102
//-----------------------------------
    /// <summary>
    /// Stage row. listStarMission and fData are built on first read and cached, so later edits to
    /// starMission or fightID are not reflected.
    /// </summary>
    [Serializable]
    public class Base_copyActivity{
        [SimpleSQL.PrimaryKey]  public Int32 id{ get; set; }//副本id  
        public String name{ get; set; }//副本名称  
        public String chapterName{ get; set; }//章节名字  
        public String conditionInfo{ get; set; }//副本条件信息  
        /// <summary>
        /// Compared against type; these are mutable statics, so any code may reassign them.
        /// </summary>
        public static int TYPE_MAIN = 1;
        public static int TYPE_ELITE = 2;  
        public Int32 type{ get; set; }//副本类型(1、主线 2、精英)  
        public Int32 part{ get; set; }//章节  
        public Int32 pass{ get; set; }//当前节副本  
        public Int32 nextPass{ get; set; }//下一节副本  
        public Int32 isBoss{ get; set; }//是否有boss  
        public Int32 cityID{ get; set; }//副本在城镇中，显示在第几个位置  
        public Int32 openLv{ get; set; }//开放等级  
        public Int32 fightAdvice{ get; set; }//战力建议  
        public Int32 fightID{ get; set; }//战斗表id  
        public String starMission{ get; set; }//星级任务;(空开头为无条件)m_id 任务表id courage 显示条件（空、attackTime、hit、surplusHp、deathPlayer）value 若数值则表示 team（1  kit  2   toma  3   crystal ）battleTime（1 记录，2 小于该值) 
        public Int32 needAction{ get; set; }//行动点数  
        public Single expTeam{ get; set; }//团队经验
        public Single expHero{ get; set; }//角色经验
        public Single gold{ get; set; }//金币  
        public Int32 num{ get; set; }//剩余挑战次数  
        public String awardShow{ get; set; }//奖励显示标记（1掉箱子，2第一次通关，3普通）  
        public String scene{ get; set; }//战斗地图（随机ID，编组ID）
        public String info{ get; set; }//关卡简介（战斗前显示）  
        public String param{ get; set; }

        List<CopyMission_Vo> _listStarMission;
        /// <summary>
        /// Splits starMission on '#' into one CopyMission_Vo per entry; a null starMission is
        /// passed to ToArray, and the result is kept even if empty.
        /// </summary>
        public List<CopyMission_Vo> listStarMission{ get{
                if(_listStarMission==null){
                    _listStarMission=new List<CopyMission_Vo>();
                    string[] wcArr=starMission.ToArray('#',true,true);
                    for (int i = 0; i < wcArr.Length; i++){
                        _listStarMission.Add(new CopyMission_Vo(wcArr[i]));
                    }
                }
                return _listStarMission;
            }
        }
        Base_fight _fData;
        /// <summary>
        /// Looks up the battle layout row by fightID; a missing row yields null, which is not
        /// cached, so every read queries again.
        /// </summary>
        public Base_fight fData{ get{
                if(_fData==null){
                    _fData=Singleton.Instance.DBH.SelectFirstDB<Base_fight>("base_fight","id="+fightID,string.Empty);
                }
                return _fData;
            }
        }
    }
