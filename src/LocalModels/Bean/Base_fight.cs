/*
 * Stores a battle layout as JSON text and turns it into a FightsData tree on the first read of
 * jData, keeping that result afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
//-----------------------------------
//协议号：112
//-----------------------------------
    /// <summary>
    /// Battle layout row; data holds JSON, parsed once by jData.
    /// </summary>
    [Serializable]
    public class Base_fight{
        [SimpleSQL.PrimaryKeyAttribute]
        public Int32 id { get; set; }//ID  	
        public String data { get; set; }//数据	

        FightsData _jData;
        public FightsData jData{
            get{
                if(_jData==null){
                    var jd= LitJson.JsonMapper.ToObject(data);
                    // A "fights" key means several battles. Otherwise the whole object is one
                    // battle, wrapped in a FightsData whose listFightsJons stays empty.
                    if(((IDictionary)jd).Contains("fights")){
                        _jData=new FightsData(jd);
                    }else{
                        _jData=new FightsData();
                        _jData.listFights.Add(new FightData(jd));
                    }
                }
                return _jData;
            }
        }
    }


