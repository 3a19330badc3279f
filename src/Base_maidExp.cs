/*
 * Serializable maid level row keyed by id whose stat bonus is stored as JSON in proRole or proPet.
 * GetProperty turns that text into a cached Property and records which column it came from in
 * isRole. getProInfo reads GetProperty before it reads isRole, so the labels it picks match the
 * data being shown.
 */
using System;
using System.Xml.Serialization;
using SimpleSQL;

[Serializable()]
public class Base_maidExp
{
    public Base_maidExp() { }
   
    [PrimaryKeyAttribute]
    public int id { get; set; }
    public int mid { get; set; }
    public int lv { get; set; }
    public int exp { get; set; }
    public string proRole { get; set; }
    public string proPet { get; set; }
    public int talentlv { get; set; }
    public string info { get; set; }

    private Property _protected = null;
    /// <summary>
    /// Defaults to role; it only reflects the data after GetProperty has built _protected.
    /// </summary>
    private bool isRole = true;
    public string getProInfo()
    {
        string ss = string.Empty;
        if (GetProperty == null)
            return ss;
        if (GetProperty.attack > 0)
            ss += ((isRole ? Language.Get(31066) : Language.Get(31072)) + GetProperty.attack.ToString("N0") + "  ");
        if (GetProperty.hp > 0)
            ss += ((isRole ? Language.Get(31067) : Language.Get(31073)) + GetProperty.hp.ToString("N0") + "  ");
        if (GetProperty.pDef > 0)
            ss += ((isRole ? Language.Get(31068) : Language.Get(31074)) + GetProperty.pDef.ToString("N0") + "  ");
        if (GetProperty.mDef > 0)
            ss += ((isRole ? Language.Get(31069) : Language.Get(31075)) + GetProperty.mDef.ToString("N0") + "  ");
        if (GetProperty.critRate > 0)
            ss += ((isRole ? Language.Get(31070) : Language.Get(31076)) + GetProperty.critRate.ToString("N0") + "  ");
        if (GetProperty.critSub > 0)
            ss += ((isRole ? Language.Get(31071) : Language.Get(31077)) + GetProperty.critSub.ToString("N0") + "  ");
        return ss;
    }

    public Property GetProperty
    {
        get
        {
            // Stays null when both columns are empty, so the check repeats on every read.
            if (_protected == null)
            {
                if (proRole != null && !proRole.Equals(string.Empty))
                {
                    Property pro = new Property();
                    pro.InitValueFromJson(proRole, string.Empty, false, false);
                    _protected = pro;
                    isRole = true;
                }
                // Checked after proRole, so when both columns are filled the pet data wins and
                // isRole ends up false.
                if (proPet != null && !proPet.Equals(string.Empty))
                {
                    Property pro = new Property();
                    pro.InitValueFromJson(proPet, string.Empty, false, false);
                    _protected = pro;
                    isRole = false;
                }
            }
            return _protected;
        }
    }
}
