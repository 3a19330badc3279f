/*
 * Turns award strings into display records for the UI. SpliteStr parses a string such as "e_125:1"
 * or "gold:100" into type, id, num and an optional star. getStyleCell(string) then requires type
 * and id and hands them to the typed overload. That overload picks a table and an icon folder from
 * the type and loads the record through Singleton.Instance.DBH. It then prefixes the record's
 * urlPic with the icon path. remove_QualityAndImage deletes the child objects that mark an icon
 * image and its quality frame, found by fixed names.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Function2UI {

    private const string ICON_QUALITY_NAME = "THIS_ICON_QUALITY_NAME";
    private const string ICON_IMAGE_NAME = "THIS_ICON_IMAGE_NAME";
    private List<setImageCell> UrlPaths = new List<setImageCell>();
    /// <summary>
    /// Example: "p_7_3:1" parses to type p, id 7, star 3 and calls getStyleCell("p", 7, 3). A star
    /// that is not an integer makes int.Parse throw.
    /// </summary>
    public styleCell getStyleCell(string awardString) {
        Dictionary<string, string> temp = SpliteStr(awardString);
        if (!(temp.ContainsKey("type") && temp.ContainsKey("id")))
        {
            return null;
        }
        int id = 0;
        if (int.TryParse(temp["id"], out id))
        {
            if (temp.ContainsKey("star")) {
                return getStyleCell(temp["type"], id, int.Parse(temp["star"]));
            }
            return getStyleCell(temp["type"], id);
        }
        else
        {
            return null;
        }
    } 
    /// <summary>
    /// Each record is cast to styleCell, so the item, equip, skill and pet record classes must
    /// convert to it. An unknown type leaves ht["data"] null, and the method returns null.
    /// </summary>
    public styleCell getStyleCell(string type, int id , int star = 0) {
        string owner = string.Empty;
        Hashtable ht = new Hashtable();
        switch (type)
        {
            case "i":
            case "gold":
            case "spar":
            case "honor":
            case "exp":
            case "action":
            case "power":
            case "vip":
            case "jjl":
                owner = "Items/";               
                ht["data"] = Singleton.Instance.DBH.GetBaseData<Base_item>(id);
                break;
            case "ue":
            case "e":
                owner = "Equips/";
                ht["data"] = Singleton.Instance.DBH.GetBaseData<Base_equip>(id);
                break;
            case "skill":
            case "s":
                owner = "Skills/";
                ht["data"] = Singleton.Instance.DBH.GetBaseData<Base_skill>(id);
                break;
            case "p":
                owner = "Pets/";
                // Pets are matched on p_id and star, not on id, so one pet has a row per star
                // level.
                ht["data"] = Singleton.Instance.DBH.SelectFirstDB<Base_pet>("base_pet", "p_id="+id+" and star="+star);
                break;
        }
        styleCell data = (styleCell)ht["data"];
        if (data != null)
        {
            // The record's urlPic is changed in place, for example to Icon/Equips/<urlPic>.
            data.urlPic = "Icon/" + owner + data.urlPic;
        }

        return data;
    }
    public int SystemType2Id(string type)
    {
        // Names not listed in the switch return 1, the same id as gold.
        int id = 1;
        switch (type)
        {
            case "gold":
                id = 1;
                break;
            case "spar":
                id = 2;
                break;
            case "honor":
                id = 3;
                break;
            case "exp":
                id = 4;
                break;
            case "action":
                id = 6;
                break;
            case "power":
                id = 7;
                break;
            case "vip":
                id = 8;
                break;
            case "jjl":
                id = 9;
                break;
        }

        return id;

    }
    
    static Dictionary<string, int> bzq;
    static Dictionary<string, int> bzr;
    
    public void remove_QualityAndImage(Image imageObj) {
        // Looks for the icon marker among the image's own children.
        Transform inImage = imageObj.transform.FindChild(ICON_IMAGE_NAME);
        if (inImage != null) {
            Object.Destroy(inImage.gameObject);
        }

        if (imageObj.transform.parent != null)
        {
            // The quality frame is a sibling named after the image, so it is searched for under
            // the parent.
            inImage = imageObj.transform.parent.FindChild(imageObj.name + ":" + ICON_QUALITY_NAME);
            if (inImage != null)
            {
                Object.Destroy(inImage.gameObject);
            }
        }
    }

    public Dictionary<string, string> SpliteStr(string awardString)
    {
        Dictionary<string, string> temp = new Dictionary<string, string>();
        string id = string.Empty;
        string space = string.Empty;
        // Needs exactly one ':' with text on both sides. Otherwise the empty dictionary returned
        // below makes getStyleCell give null.
        string[] docs = awardString.Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);

        if (docs.Length != 2)
        {
            return temp;
        }
        //j_125
        string[] type = docs[0].Split(new char[] { '_' }, System.StringSplitOptions.RemoveEmptyEntries);

        // A bare type such as "gold" has no id of its own, so SystemType2Id supplies one:
        // "gold:100" gives id "1" and num "100".
        if (type.Length == 1)
        {
            id = SystemType2Id(type[0]).ToString();
        }
        else if (type.Length >= 2)
        {
            id = type[1];
        }
        if (type.Length >= 3)
        {
            // A third '_' segment, as in "p_7_3", is stored as the star.
            space = type[2];
        }

        if (!temp.ContainsKey("id")) { temp.Add("id", id.ToString()); }

        if (!temp.ContainsKey("num")) { temp.Add("num",docs[1].ToString()); }

        if (!temp.ContainsKey("type")) { temp.Add("type", type[0]); }

        if (!temp.ContainsKey("star") && !space.Equals(string.Empty)) { temp.Add("star", space.ToString()); }

        return temp;
    }
}

/// <summary>
/// Holds a pending icon assignment: the path, the target Image, whether to apply native size, and
/// whether to draw a quality frame with its quality string.
/// </summary>
class setImageCell
{
    public string pathUrl;
    public Image img;
    public bool quality;
    public string qualityStr = "0";
    public bool nativeSize = true;
    public setImageCell(string _pathUrl, Image _img, bool _nativeSize = true, bool _quality = false, string _qualityStr = "0") {
        pathUrl = _pathUrl; img = _img; nativeSize = _nativeSize; quality = _quality; qualityStr = _qualityStr;
    }
}
