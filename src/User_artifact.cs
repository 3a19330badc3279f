/*
 * An artifact owned by a player, filled from JSON with every key optional so SetData can apply
 * partial updates. sort derives a cached count from spec, BaseArtifact lazily loads the matching
 * base_artifact row, and Copy produces a new instance with the same stored values.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using LitJson;

public class User_artifact {
    public User_artifact()
    {

    }
    public User_artifact(JsonData data)
    {
        //int一个Id  int 玩家唯一ID  int 神器ID int 等级 str 神器属性
        SetData(data);
    }

    public int id { get; set; }//神器唯一id
    public int uid { get; set; }//玩家唯一id
    public int aid { get; set; }//神器表id   
    public int lv { get; set; }//等级
    public string[] spec { get; set; }//神器属性

    public int soul { get; set; }//当前充能
    public int slv { get; set; }//额外充能
    int _sort=-1;
    /// <summary>
    /// Counts the spec entries equal to 2, but only when lv is at least 2; otherwise the result is
    /// 0. -1 marks a value not yet computed, and SetData resets it. Example: lv 3 with spec
    /// "2","1","2" gives 2; lv 1 gives 0 whatever spec holds.
    /// </summary>
    public int sort
    {
        get
        {
            if (_sort == -1)
            {
                _sort = 0;
                if (lv < 2)
                {
                    return 0;
                }
                for (int i = 0; i < spec.Length; i++)
                {
                    int s = int.Parse(spec[i]);
                    if (s == 2)
                    {
                         _sort++;
                    }
                }
               
            }
			return _sort;
        }
    }
    public int luck { get; set; }//幸运

    public void SetData(JsonData data)
    {
        IDictionary dic = data;
        if (dic.Contains("id"))
        {
            id = (int)data["id"];
        }
        if (dic.Contains("uid"))
        {
            uid = (int)data["uid"];
        }
        if (dic.Contains("aid"))
        {
            // aid, lv, soul, slv and luck are parsed from text, so they accept numbers or numeric
            // strings, while id and uid must be JSON integers.
            aid = int.Parse(data["aid"].ToString());
        }
        if (dic.Contains("lv"))
        {
            lv = int.Parse(data["lv"].ToString());
        }
        if (dic.Contains("spec"))
        {
            spec = data["spec"].ToString().ToArray(',', true, true);
        }
        if (dic.Contains("soul"))
        {
            soul = int.Parse(data["soul"].ToString());
        }
        if (dic.Contains("slv"))
        {
            slv = int.Parse(data["slv"].ToString());
        }

        if (dic.Contains("luck"))
        {
            luck = int.Parse(data["luck"].ToString());
        }
		_sort=-1;
    }
    Base_artifact _baseArtifact;
    public Base_artifact BaseArtifact{
        get{
            if (_baseArtifact == null)
            {
                // Cached after the first query, which looks up the row whose id equals aid through
                // Singleton.Instance.DBH.
                _baseArtifact = Singleton.Instance.DBH.SelectFirstDB<Base_artifact>("base_artifact", "id = " + aid, string.Empty);
            }

            return _baseArtifact;
        }
    }

    /// <summary>
    /// The copy starts with sort not yet computed and with no cached BaseArtifact; spec is rebuilt
    /// by joining it with commas and splitting the result again.
    /// </summary>
    public User_artifact Copy()
    {
        User_artifact _copyArtifact = new User_artifact() { 
            id = this.id, 
            uid = this.uid,
            aid = this.aid,
            lv = this.lv,
            spec = this.spec.ToString(",").ToArray(',',true,true),
            soul = this.soul,
            slv = this.slv,
            luck = this.luck
        };
        return _copyArtifact;
    }
}
