/*
 * Turns the user's science-person level string into a list of per-slot entries. SetData stores the
 * raw string, empties the list and rebuilds it, pairing each array position with the base entry
 * whose sort equals that position.
 */
using SimpleSQL;
using System.Collections.Generic;
using LitJson;


public class User_sciencePerson{

    public User_sciencePerson(){

    }

    ///<summary>
    ///用户个人属性对象
    ///</summary>
    public string data;

    private List<User_sciencePersonData> _listUserPerson;
    /// <summary>
    /// Never returns null, because a missing list, including one set to null, is replaced by a new
    /// empty list on read.
    /// </summary>
    public List<User_sciencePersonData> ListUserPerson{ 
        get{ 
            if(_listUserPerson==null){
                _listUserPerson= new List<User_sciencePersonData>();
            }
            return _listUserPerson;
        } 
        set{
            _listUserPerson = value;
        }
    }


    public void SetData(JsonData jdata){
        SetData((string)jdata["plv"]);
    }

    public void SetData(string sdata){
        data = sdata;
        ListUserPerson.Clear();
        ConvertToListUserPerson(data);
    }

    /// <summary>
    /// Appends to any existing entries without clearing them. Positions without a matching base
    /// entry are skipped: with entries "2","0","5" and base sorts 0 and 2, the list gets (0, 2) and
    /// (2, 5).
    /// </summary>
    public void ConvertToListUserPerson(string data)
    {
        string[] dsplit = data.ToArray();
        for (int i = 0; i < dsplit.Length; i++)
        {
            Base_science_person baseData = DataPort.sciencePerson.BaseSciencePerson.Find(d => { return d.sort == i; });
            if (baseData != null)
            {
                User_sciencePersonData userOneData = new User_sciencePersonData(baseData.sort, int.Parse(dsplit[i]));
                ListUserPerson.Add(userOneData);
            }
        }
    }
}

public class User_sciencePersonData{
    public int sort;
    public int lv;
    private Base_science_person _baseData;
    public User_sciencePersonData(){
    }

    public User_sciencePersonData(int sort,int lv){
        this.sort = sort;
        this.lv = lv;
    }
    /// <summary>
    /// Looked up by sort on first read and cached.
    /// </summary>
    public Base_science_person BaseData{
        get{
            if(_baseData == null){
                _baseData = DataPort.sciencePerson.BaseSciencePerson.Find(d =>{return d.sort == sort;});
            }
            return _baseData;
        }
    }
}
