/*
 * Works out stat bonuses from a user's science-person entries. For each entry it finds the
 * base_science_person_lv row for the entry's level and adds up the property strings that row
 * returns. GetProperty covers entries whose target starts with "0", and it caches the player's
 * flat and percent totals separately. GetFightProperty covers entries whose target starts with "1"
 * and whose fight-type list includes the requested type. Base tables load from the database on
 * first access. A user change whose payload holds "plv" reloads UserSciencePerson and clears the
 * player caches, so the next player query recomputes.
 */
using System;
using System.Collections.Generic;
using LitJson;

public class Port_SciencePerson : IPort
{
    /// <summary>
    /// Stays null until the UserSciencePerson getter or OnPlvChange creates it.
    /// </summary>
    public User_sciencePerson userSciencePerson;
    private List<Base_science_person_lv> _baseSciencePersonLv;
    private List<Base_science_person> _baseSciencePerson;

    /// <summary>
    /// Subscribes only if DataPort.user already exists when this port is built; otherwise "plv"
    /// changes never reach this instance.
    /// </summary>
    public Port_SciencePerson()
    {
        if (DataPort.user != null)
            DataPort.user.OnValueChanged += OnPlvChange;
    }

    public User_sciencePerson UserSciencePerson
    {
        get
        {
            if (userSciencePerson == null)
            {
                userSciencePerson = new User_sciencePerson();
            }
            return userSciencePerson;
        }
    }

    ~Port_SciencePerson()
    {
        if (DataPort.user != null)
            DataPort.user.OnValueChanged -= OnPlvChange;
    }

    bool isCaheOwnProp = false;
    /// <summary>
    /// Cached player totals, filled by GetProperty: caheOwnProperty for addOrMul 0 (flat) and
    /// caheOwnMulProperty for addOrMul 1 (percent).
    /// </summary>
    Property caheOwnProperty = null;
    Property caheOwnMulProperty = null;
    void OnPlvChange(User user, JsonData jd)
    {
        // jd is cast to IDictionary only to test for the "plv" key; payloads without it leave the
        // data and caches untouched.
        if (user != null && ((System.Collections.IDictionary)jd).Contains("plv"))
        {
            UserSciencePerson.SetData(jd);
            caheOwnProperty = null;
            caheOwnMulProperty = null;
            isCaheOwnProp = false;
        }
    }


    public void LoadData(JsonData jdata)
    {

    }

    /// <summary>
    /// Any nonzero addOrMul reads column 1 of the level row and parses it with a "%" suffix; 0
    /// reads column 0 with no suffix. Nothing is cached here. For example, target "1#x#2|5" with
    /// fightType 5 gives the fight list {"2","5"}, so that entry adds its property once.
    /// </summary>
    public Property GetFightProperty(List<User_sciencePersonData> data, FightStartTypeEnum fightType, int addOrMul = 0)
    {
        Property prop = new Property();
        for (int i = 0; i < data.Count; i++)
        {
            User_sciencePersonData uspd = data[i];

            // Find returns null when no level row matches uspd.lv.
            Base_science_person_lv bspl = BaseSciencePersonLv.Find(d => d.lv == uspd.lv);
            string propData = bspl.propertyData(uspd.BaseData.sort, addOrMul == 0 ? 0 : 1);
            string[] tempArr = uspd.BaseData.target.ToArray('#', true, true);
            // Field [2] holds the '|' separated fight types, so a target of type "1" needs at
            // least three '#' fields.
            if (tempArr[0] == "1" && propData != string.Empty)
            {
                string fightTypes = tempArr[2];
                string[] fights = fightTypes.ToArray('|', true, true);
                // Each matching occurrence adds the property, so a fight type listed twice adds it
                // twice.
                for (int j = 0; j < fights.Length; j++)
                {
                    if (int.Parse(fights[j]) == (int)fightType)
                    {
                        Property temp = new Property();
                        temp.InitValueFromJson(propData, addOrMul == 0 ? string.Empty : "%",false,false);
                        prop += temp;
                    }
                }
            }
        }
        prop._isUpRate = true;
        return prop;
    }

    public List<Base_science_person_lv> BaseSciencePersonLv
    {
        get
        {
            if (_baseSciencePersonLv == null)
            {
                _baseSciencePersonLv = Singleton.Instance.DBH.SelectDB<Base_science_person_lv>("base_science_person_lv", string.Empty, string.Empty);
            }
            return _baseSciencePersonLv;
        }
    }

    public List<Base_science_person> BaseSciencePerson
    {
        get
        {
            if (_baseSciencePerson == null)
            {
                _baseSciencePerson = Singleton.Instance.DBH.SelectDB<Base_science_person>("base_science_person", string.Empty, string.Empty);
            }
            return _baseSciencePerson;
        }
    }

    /// <summary>
    /// When isPlayer is true and a cache exists for this addOrMul, the cache is returned whatever
    /// list is passed in. An addOrMul other than 0 or 1 is computed as a percent total but never
    /// cached.
    /// </summary>
    public Property GetProperty(List<User_sciencePersonData> data, int addOrMul = 0, bool isPlayer = false)
    {
        Property prop = null;

        if (isPlayer && caheOwnProperty != null && addOrMul == 0)
            return caheOwnProperty;
        if (isPlayer && caheOwnMulProperty != null && addOrMul == 1)
            return caheOwnMulProperty;

        prop = new Property();
        // prop is passed by ref because GetProp replaces it with the result of each + rather than
        // changing it in place.
        GetProp(data, addOrMul, ref prop);
        if (isPlayer && addOrMul == 0)
        {
            caheOwnProperty = prop;
        }
        if (isPlayer && addOrMul == 1)
        {
            caheOwnMulProperty = prop;
        }
        return prop;
    }

    private Property GetProp(List<User_sciencePersonData> data, int addOrMul, ref Property prop)
    {
        for (int i = 0; i < data.Count; i++)
        {
            User_sciencePersonData uspd = data[i];

            // Same level lookup as GetFightProperty, but only entries whose first target field is
            // "0" take part.
            Base_science_person_lv bspl = BaseSciencePersonLv.Find(d => d.lv == uspd.lv);
            string propData = bspl.propertyData(uspd.BaseData.sort, addOrMul == 0 ? 0 : 1);
            string[] tempArr = uspd.BaseData.target.ToArray('#', true, true);
            if (tempArr[0] == "0" && propData != string.Empty)
            {
                Property temp = new Property();
                temp.InitValueFromJson(propData, addOrMul == 0 ? string.Empty : "%",false,false);
                prop = prop + temp;
            }
        }
        prop._isUpRate = true;
        return prop;
    }

    /// <summary>
    /// With usp null it reads the shared DataPort.sciencePerson instance, not necessarily this one.
    /// It returns null when no entry's BaseData.id equals id.
    /// </summary>
    public User_sciencePersonData GetUserSciencePerson(int id, User_sciencePerson usp = null)
    {
        User_sciencePerson usPerson = null;
        User_sciencePersonData usPersonData = null;
        if (usp == null)
        {
            usPerson = DataPort.sciencePerson.UserSciencePerson;
        }
        else
        {
            usPerson = usp;
        }

        usPersonData = usPerson.ListUserPerson.Find(d => d.BaseData.id == id);
        return usPersonData;
    }

    /// <summary>
    /// Clears the lists in place before dropping them, so a list obtained earlier from a getter
    /// also becomes empty. The event subscription and userSciencePerson are left as they are.
    /// </summary>
    public void Destroy()
    {
        if (_baseSciencePersonLv != null)
        {
            _baseSciencePersonLv.Clear();
        }
        _baseSciencePersonLv = null;
        if (_baseSciencePerson != null)
        {
            _baseSciencePerson.Clear();
        }
        _baseSciencePerson = null;

        caheOwnProperty = null;
        caheOwnMulProperty = null;
    }
}
