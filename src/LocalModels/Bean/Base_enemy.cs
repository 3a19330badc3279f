/*
 * Holds one enemy's row: base combat stats, per-level growth rates, display paths and two strings
 * of comma-separated skill ids. listAtks and skills each turn one of those strings into Base_skill
 * rows through Singleton.Instance.DBH.GetBaseData on first read and keep that list, so later
 * changes to attacks or skill are not seen. Base_copy_mission.GetInfo reads this table to put an
 * enemy's localized name into mission text.
 */
using System;
using System.Collections.Generic;
//-----------------------------------
//协议号：108
//-----------------------------------
    /// <summary>
    /// Enemy row with base stats and per-level growth rates; the skill lists are resolved lazily
    /// from ids.
    /// </summary>
    [Serializable]
    public class Base_enemy{
        [SimpleSQL.PrimaryKeyAttribute]public Int32 id{ get; set; }//id  
        public String name{ get; set; }//人物名称  
        public Int32 carrer{ get; set; }//职业  
        public Int32 quality{ get; set; }//品质（1-5）依次代表伐木工（草地的人）、士兵（营地士兵）、猎人（野地里的猎人）、精英士官（敌营高级军官）、精英队长（敌营高级军官）  
        public Single hp{ get; set; }//血量  
        public Single attack{ get; set; }//攻击  
        public Single pDef{ get; set; }//物防  
        public Single mDef{ get; set; }//魔防  
        public Single hpAdvanceRate{ get; set; }//怪物成长：血量成长（每级增加的比例）  
        public Single attackAdvanceRate{ get; set; }//怪物成长：攻击成长（同上）  
        public Single pDefAdvanceRate{ get; set; }//怪物成长：物防成长（同上）  
        public Single mDefAdvanceRate{ get; set; }//怪物成长：魔防成长（同上）  
        public Single critRate{ get; set; }//伤害：暴击率  
        public Single hitRate{ get; set; }//伤害：命中率  
        public Single missRate{ get; set; }//伤害：闪躲率  
        public Single physical{ get; set; }//伤害：物理加成  
        public Single hitRecover{ get; set; }
        public Single hitRecoverT{ get; set; }
        public Single critDamageRate{ get; set; }//伤害：暴击伤害率  
        public Single critReductionRate{ get; set; }//伤害：暴击减免率  
        public Single mov{ get; set; }//移动速度  
        public Single viewDis{ get; set; }//视野范围  
        public Single focusDis{ get; set; }//集中距离  
        public String info{ get; set; }//简介  
        public String urlSwf{ get; set; }//人物模型路径  
        public String urlPic{ get; set; }//人物头像  
        public Int32 status{ get; set; }//1.采集怪 2.护送 3.其他模式  
        public Int32 drawnRatio{ get; set; }//折算怪物比例  
        public String attacks{ get; set; }//怪物常规技能组，随机释放其中一个技能  
        List<Base_skill> _listAtk;
        /// <summary>
        /// Built once: a null or empty attacks string gives an empty list, never null. Each id goes
        /// through int.Parse, so a non-numeric piece throws. Ids with no skill row are dropped and
        /// the rest keep their order; for example "101,999,102" with no row 999 gives skills 101
        /// and 102.
        /// </summary>
        public List<Base_skill> listAtks{ get{
                if(_listAtk==null){
                    _listAtk=new List<Base_skill>();
                    if(attacks!=null && !attacks.Equals(string.Empty)){
                        string[] wcArr=attacks.ToArray(',',true,true);
                        for (int i = 0, iMax = wcArr.Length; i < iMax; i++){
                            Base_skill _skill=Singleton.Instance.DBH.GetBaseData<Base_skill>(int.Parse(wcArr[i]));
                            if(_skill!=null){
                                _listAtk.Add(_skill);
                            }
                        }
                    }
                }
                return _listAtk;
            }
        }
        public String skill{ get; set; }//技能组(英雄主、副技能+怪物技能技能组) 只开放主动技能
        List<Base_skill> _skills;
        /// <summary>
        /// Same lookup as listAtks but over skill, and the result is then ordered by each skill's
        /// sort value rather than by its place in the id string.
        /// </summary>
        public List<Base_skill> skills{ get{
                if(_skills==null){
                    _skills=new List<Base_skill>();
                    if(skill!=null && !skill.Equals(string.Empty)){
                        string[] wcArr=skill.ToArray(',',true,true);
                        for (int i = 0, iMax = wcArr.Length; i < iMax; i++){
                            Base_skill _skill=Singleton.Instance.DBH.GetBaseData<Base_skill>(int.Parse(wcArr[i]));
                            if(_skill!=null){
                                _skills.Add(_skill);
                            }
                        }
                        // Sorting runs only when skill is non-empty. List.Sort is not stable, so
                        // skills with equal sort values may come out in any order.
                        _skills.Sort(delegate(Base_skill x, Base_skill y) { return x.sort.CompareTo(y.sort); });
                    }
                }
                return _skills;
            }
        }
    }
