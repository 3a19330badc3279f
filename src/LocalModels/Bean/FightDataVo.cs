/*
 * Turns battle-layout JSON into an object tree. FightsData holds one FightData per battle. Each
 * FightData holds waves, traps, things and change entries, and each FightWave holds enemies built
 * from "enemys". All parsing happens in constructors, and optional keys that are missing leave the
 * field defaults. Raw JsonData is kept next to built objects in matching index order
 * (listFightsJons, ListWaveJson, ListThingJson, listEnemyJson). Derived values such as
 * isTowerDefense and FightWave.bossId are computed on first read and cached in int fields, where
 * -1 means not yet computed.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

    public class FightsData{
        public List<FightData> listFights =new List<FightData>();
        /// <summary>
        /// Parallel to listFights: the same index refers to the same battle. It is filled only by
        /// the JsonData constructor.
        /// </summary>
        public List<LitJson.JsonData> listFightsJons =new List<LitJson.JsonData>();
        /// <summary>
        /// Used for a single battle with no "fights" key; the caller adds the one FightData itself,
        /// and listFightsJons stays empty.
        /// </summary>
        public FightsData(){
            
        }


        public FightsData(LitJson.JsonData d){
            // j is the battle count. OnInitBaseFight runs right after each battle is added, so
            // listFights[i] is the one just built, and later battles do not exist yet at that
            // call.
            for (int j = d["fights"].Count,i=0; i < j; i++) {
                listFights.Add(new FightData(d["fights"][i]));
                listFightsJons.Add(d["fights"][i]);
                FightTypeFights.OnInitBaseFight(listFights[i], i, j);
            }
        }
    }

    public class SceneAppearVo
    {
        public string sceneAppear;
        public string cameraAnimator;
        public Vector3 pos;
        public SceneAppearVo(LitJson.JsonData d)
        {
            // Each key is optional; a missing one leaves its string null or pos at Vector3.zero.
            if (((IDictionary)d).Contains("sceneAppear"))
            {
                sceneAppear = (string)d["sceneAppear"]; 
            }
            if (((IDictionary)d).Contains("cameraAnimator"))
            {
                cameraAnimator = (string)d["cameraAnimator"]; 
            }
            if (((IDictionary)d).Contains("pos"))
            {
                // pos is comma text, and a missing y or z becomes 0, so "3,1" gives (3,1,0).
                string[] posStr = d["pos"].ToString().ToArray(',', true, true);
                pos = new Vector3(float.Parse(posStr[0]), posStr.Length > 1 ? float.Parse(posStr[1]) : 0, posStr.Length > 2 ? float.Parse(posStr[2]) : 0);  
            }
        }
    }
    
    public class FightData{
        public string scene;
        public float enemyFightRatio;
        public int enemyFight;
        public bool changePlay;
        public bool siege;
        public List<string> resources;
        public SceneAppearVo sceneAppearVo;
        public List<FightWave> listWave;
        public List<FightTrap> listTrap;
        public List<FightThing> listThing;
        public List<FightChange> listChange;
        /// <summary>
        /// Defaults when keys are absent: rolePos Middle, startZoom true, isCameraLockEnemy true,
        /// time 120.
        /// </summary>
        public RoleAppearPos rolePos=RoleAppearPos.Middle;
        public bool startZoom=true;
        public bool isCameraLockEnemy=true;
        public int time=120;
        public bool isWildBoar;
        public List<JsonData> ListWaveJson = new List<JsonData>();
        public List<JsonData> ListThingJson = new List<JsonData>();

        /// <summary>
        /// -1 means not yet computed, 0 false, 1 true.
        /// </summary>
        int _isTowerDefense=-1;
        public FightData(LitJson.JsonData d){
            // listWave and listTrap always exist. resources, listChange and listThing stay null
            // unless their keys are present, so readers must check them for null.
            listWave=new List<FightWave>();
            listTrap=new List<FightTrap>();
            if(((IDictionary)d).Contains("scene")){scene=(string)d["scene"];}
            if(((IDictionary)d).Contains("time")){time=(int)d["time"];}
            if(((IDictionary)d).Contains("enemyFight")){enemyFight=(int)d["enemyFight"];}
            // Read through ToString and float.Parse, so both integer and decimal JSON values are
            // accepted.
            if(((IDictionary)d).Contains("enemyFightRatio")){enemyFightRatio=float.Parse(d["enemyFightRatio"].ToString());}
            if(((IDictionary)d).Contains("rolePos")){
                // Only -1 gives Left; any other value, such as 1, gives Middle.
                int pos=(int)d["rolePos"];
                switch (pos) {
                case -1:
                    rolePos=RoleAppearPos.Left;
                    break;
                default:
                    rolePos=RoleAppearPos.Middle;
                    break;
                }

            }
            // These flags are true only for the value 1; any other integer gives false.
            if(((IDictionary)d).Contains("changePlay")){changePlay=(int)d["changePlay"]==1?true:false;}
            if(((IDictionary)d).Contains("siege")){siege=(int)d["siege"]==1?true:false;}
            if(((IDictionary)d).Contains("startZoom")){startZoom=(int)d["startZoom"]==1?true:false;}
			if(((IDictionary)d).Contains("resources")){
                resources=new List<string>();
                for (int i = 0; i < d["resources"].Count; i++) {
                    resources.Add(d["resources"][i].ToString());
                }
            }

            if(((IDictionary)d).Contains("sceneAppearVo"))
            {
                sceneAppearVo = new SceneAppearVo(d["sceneAppearVo"]);
            }
            // Unlike the optional keys, "wave" is read with no Contains check, and waves are added
            // only when it is an array; only index 0 is built as the first wave.
            if(d["wave"].IsArray){
                for (int i = 0; i < d["wave"].Count; i++) {
                    listWave.Add(new FightWave(d["wave"][i],i==0));
                    ListWaveJson.Add(d["wave"][i]);
                }
            }
            if(((IDictionary)d).Contains("trap")){
                // "trap" is one array that becomes a single FightTrap, so listTrap holds at most
                // one entry.
                listTrap.Add(new FightTrap(d["trap"]));
            }
            if(((IDictionary)d).Contains("change")){
                listChange=new List<FightChange>();
                for (int i = 0; i < d["change"].Count; i++) {
                    listChange.Add(new FightChange(d["change"][i]));
                }
            }
            if(((IDictionary)d).Contains("thing")){
                listThing=new List<FightThing>();
                for (int i = 0; i < d["thing"].Count; i++) {
                    listThing.Add(new FightThing(d["thing"][i]));
                    ListThingJson.Add(d["thing"][i]);
                }
            }




            // Must come after the waves are built, because isTowerDefense scans listWave. An
            // isCameraLockEnemy key read next still overrides this default.
            if(isTowerDefense){
                isCameraLockEnemy=false;
            }
            if(((IDictionary)d).Contains("isCameraLockEnemy")){isCameraLockEnemy=(int)d["isCameraLockEnemy"]==1?true:false;}
            if(((IDictionary)d).Contains("isWildBoar")){isWildBoar =(int)d["isWildBoar"]==1?true:false;}
            // Needs the waves and the tower-defense flag, so it runs last.
            CheckAppearTip();
        }

        /// <summary>
        /// 是否是箭塔闯关
        /// </summary>
        public bool isTowerDefense{
            // The first read sets 1 if any wave has a self building, else 0. Because the
            // constructor reads it, the value reflects the waves as parsed.
            get{
                if(_isTowerDefense==-1){
                    _isTowerDefense=0;
                    for (int a = 0, iMax = listWave.Count; a < iMax; a++){
                        if(_isTowerDefense==0 && listWave[a].listSelfBuildings.Count>0){
                            _isTowerDefense=1;
                            break;
                        }
                    }
                }
                return _isTowerDefense==0?false:true;
            }
        }

        /// <summary>
        /// Does nothing outside tower-defense battles. In each wave the first enemy always gets a
        /// Next tip, replacing any it had. Later enemies at pos 1 with no tip get a Sneak tip.
        /// </summary>
        void CheckAppearTip(){
            if(!isTowerDefense) return;
            for (int a = 0, iMax = listWave.Count; a < iMax; a++){
                for (int b = 0, bMax = listWave[a].listEnemy.Count; b < bMax; b++){
                    FightEnemy _f=listWave[a].listEnemy[b];
                    if(b==0){
                        _f.appearTip= FightWaveTip.Json2Vo(WaveTipType.Next);
                    }else if(isTowerDefense&&_f.pos==1&&_f.appearTip==null){
                        _f.appearTip= FightWaveTip.Json2Vo(WaveTipType.Sneak);;
                    }
                }
            }
        }

        /// <summary>
        /// 是否有Boss
        /// </summary>
        public bool haveBoss{ get{ return bossId>0; } }
        /// <summary>
        /// Returns the first nonzero wave bossId in wave order, or 0 when there is none; haveBoss
        /// is true only for positive ids.
        /// </summary>
        public int bossId{ get{
                foreach(FightWave _f in listWave){
                    if (_f.bossId != 0){
                        return _f.bossId; 
                    }
                }
                return 0; 
            }
        }
    }

    public class FightWave{
        public bool isFirst;
        public string bgm;
        public List<FightEnemy> listEnemy =new List<FightEnemy>() ;
        public List<LitJson.JsonData> listEnemyJson =new List<LitJson.JsonData>() ;
        public List<FightEnemy> listFriendEnemy =new List<FightEnemy>();
        public List<FightEnemy> listSelfBuildings =new List<FightEnemy>();
        public List<float> parts =new List<float>();
        int _bossId=-1;
        public FightWave(LitJson.JsonData d,bool _isFirst){
            isFirst=_isFirst;
			// A bgm inside waveInfo is read first, and a top-level bgm replaces it when both
			// exist.
			if (((IDictionary)d).Contains("waveInfo") && ((IDictionary)d["waveInfo"]).Contains("bgm")){
                bgm=d["waveInfo"]["bgm"].ToString();
            }
            if(((IDictionary)d).Contains("bgm")){
                bgm=d["bgm"].ToString();
            }
            FightEnemy _f;
            // Each enemy receives its index in "enemys", and numEnemy adds up every enemy's num.
            for (int i = 0; i < d["enemys"].Count; i++) {
                _f=new FightEnemy(d["enemys"][i],i);
                listEnemy.Add(_f);
                listEnemyJson.Add(d["enemys"][i]);
                numEnemy+=listEnemy[i].num;
                // parts collects the distinct delay values.
                if(!parts.Contains(_f.delay)){
                    parts.Add(_f.delay);
                }
            }
            // After sorting, each enemy's part is the index of its delay; for delays 5,0,5,2,
            // parts is [0,2,5], and the parts are 2,0,2,1.
            parts.Sort();
            for(int i=0;i<listEnemy.Count;i++){
                listEnemy[i].part=parts.IndexOf(listEnemy[i].delay);
                // haveBoss reads bossId here, after listEnemy is complete, and caches it. Only the
                // first wave of a battle with no boss marks all its enemies isInitBeforeWarning.
                if(_isFirst&&!haveBoss){
                    listEnemy[i].isInitBeforeWarning=true;
                }
            }
            // Friendly units and self buildings all get index 0 and are left out of numEnemy and
            // parts.
            if(d.Keys.Contains("friendenemys")){
                for (int i = 0; i < d["friendenemys"].Count; i++) {
                     listFriendEnemy.Add(new FightEnemy(d["friendenemys"][i],0)); 
                }
            }
            if(d.Keys.Contains("selfbuildings")){
                for (int i = 0; i < d["selfbuildings"].Count; i++) {
                    listSelfBuildings.Add(new FightEnemy(d["selfbuildings"][i],0)); 
                }
            }

            // The boss track applies only when the JSON gave this wave no bgm.
            if(haveBoss && bgm==null){
                bgm="BgmBoss0";
            }
        }

        /// <summary>
        /// 是否有Boss
        /// </summary>
        public bool haveBoss{get{return bossId>0;}}
        /// <summary>获取bossId
        /// 
        /// </summary>
        public int bossId{
            // Gives the eid of the first enemy flagged as boss, or 0 if none. The result is
            // cached, so later changes to listEnemy are not seen.
            get{
                if(_bossId!=-1){
                    return _bossId;
                }else{
                    for (int i = 0; i < listEnemy.Count; i++) {
                        if (listEnemy[i].boss){
                            _bossId=listEnemy[i].eid; 
                            return _bossId;
                        }
                    }
                    _bossId=0;
                    return _bossId;
                }
            }
        }

        /// <summary>
        /// Set only while the constructor reads "enemys".
        /// </summary>
        public int numEnemy{get;private set;}
    }
        

    public class FightTrap{
        public List<FightEnemy> listEnemy=new List<FightEnemy>();
        public FightTrap(LitJson.JsonData d){
            // The trap data is an array of enemy entries, each built with index 0.
            for (int i = 0; i < d.Count; i++) {
                listEnemy.Add(new FightEnemy(d[i],0));
            }
        }
    }
        
    public class FightThing{
        public string key;
        /// <summary>
        /// A missing x leaves float.PositiveInfinity, which callers can test for. The other
        /// defaults are z 0, size 1 and pos 8.
        /// </summary>
        public float x=float.PositiveInfinity;
        public float z;
        public float size=1;
        public int pos=8;
        public FightThing(LitJson.JsonData d){
            if(((IDictionary)d).Contains("key")){key=(string)d["key"];}
            if(((IDictionary)d).Contains("x")){x=float.Parse(d["x"].ToString());}
            if(((IDictionary)d).Contains("z")){z=float.Parse(d["z"].ToString());}
            if(((IDictionary)d).Contains("size")){size=float.Parse(d["size"].ToString());}
            if(((IDictionary)d).Contains("pos")){pos=int.Parse(d["pos"].ToString());}
        }

        /// <summary>
        /// Leaves every default in place, with key null.
        /// </summary>
        public FightThing(){
        }
    }

    public class ChangePro
    {
        public float interval;
        public float atkR;
        public ChangePro()
        {
        }
        /// <summary>
        /// A missing key leaves its field at 0.
        /// </summary>
        public ChangePro(LitJson.JsonData d)
        {
            if (((IDictionary)d).Contains("interval")) { interval = float.Parse(d["interval"].ToString()); }
            if (((IDictionary)d).Contains("atkR")) { atkR = float.Parse(d["atkR"].ToString()); }
        }
        /// <summary>
        /// Returns a new instance with both values, so changes to the copy do not touch the
        /// original.
        /// </summary>
        public ChangePro Clone()
        {
            return new ChangePro {interval = interval, atkR = atkR};
        }
    }
