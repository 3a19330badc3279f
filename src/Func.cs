using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 通用方法
/// </summary>
public static class Func
{
    static readonly DateTime unixStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));

    /// <summary>
    /// 画面质量 0..2, kept in PlayerPrefs "ScreenQuality".
    /// </summary>
    public static int screenQuality = PlayerPrefs.GetInt("ScreenQuality", 0);

    /// <summary>
    /// Greys (or ungreys) the Images of obj, and of its children when isChildren; isButton also
    /// turns its Buttons off while grey.
    /// </summary>
    public static void SetGrey(GameObject obj, bool isGrey = true, bool isChildren = true, bool isButton = false)
    {
        if (obj == null) return;
        Image[] images = isChildren ? obj.GetComponentsInChildren<Image>(true) : obj.GetComponents<Image>();
        for (int i = 0; i < images.Length; i++)
        {
            images[i].material = isGrey ? GrayImage.GetGray() : null;
        }
        if (isButton)
        {
            Button[] buttons = isChildren ? obj.GetComponentsInChildren<Button>(true) : obj.GetComponents<Button>();
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].interactable = !isGrey;
            }
        }
    }

    /// <summary>
    /// Sets the colour of obj's Graphics to rgba (0xRRGGBBAA).
    /// </summary>
    public static void SetColor(GameObject obj, uint rgba)
    {
        if (obj == null) return;
        Color c = new Color(((rgba >> 24) & 0xFF) / 255f, ((rgba >> 16) & 0xFF) / 255f, ((rgba >> 8) & 0xFF) / 255f, (rgba & 0xFF) / 255f);
        Graphic[] graphics = obj.GetComponentsInChildren<Graphic>(true);
        for (int i = 0; i < graphics.Length; i++)
        {
            graphics[i].color = c;
        }
    }

    public static void SetGameObjectLayer(GameObject obj, int layer)
    {
        if (obj == null) return;
        obj.layer = layer;
        foreach (Transform child in obj.transform)
        {
            SetGameObjectLayer(child.gameObject, layer);
        }
    }

    /// <summary>
    /// Sets the screen quality (wrapping past 2 to 0), keeps it, and gives the frame rate set.
    /// </summary>
    public static int SetScreenQuality(int quality)
    {
        if (quality > 2 || quality < 0) quality = 0;
        screenQuality = quality;
        PlayerPrefs.SetInt("ScreenQuality", quality);
        int frameRate = quality == 0 ? 30 : (quality == 1 ? 45 : 60);
        Application.targetFrameRate = frameRate;
        return frameRate;
    }

    /// <summary>
    /// 时间格式: "xx:xx:xx" hh:mm:ss, "xx:xx" mm:ss, "h:m:s", "h:m", "d h:m:s", "d/h/m/s" with
    /// units, "about" only the largest unit. fill pads numbers to two digits; ago adds 前.
    /// </summary>
    public static string dateFormat(string type, int time, bool fill = true, bool ago = false)
    {
        if (time < 0) time = 0;
        int d = time / 86400;
        int h = time / 3600;
        int m = time % 3600 / 60;
        int s = time % 60;
        string str;
        switch (type)
        {
            case "xx:xx:xx":
                str = h.ToString("00") + ":" + m.ToString("00") + ":" + s.ToString("00");
                break;
            case "xx:xx":
                str = (time / 60).ToString("00") + ":" + s.ToString("00");
                break;
            case "h:m":
                str = Num(h, fill) + ":" + Num(m, fill);
                break;
            case "d h:m:s":
                str = (d > 0 ? d + "天 " : string.Empty) + Num(h % 24, fill) + ":" + Num(m, fill) + ":" + Num(s, fill);
                break;
            case "d/h/m/s":
                str = (d > 0 ? d + "天" : string.Empty) + Num(h % 24, fill) + "小时" + Num(m, fill) + "分" + Num(s, fill) + "秒";
                break;
            case "about":
                if (d > 0) str = d + "天";
                else if (h > 0) str = h + "小时";
                else if (m > 0) str = m + "分钟";
                else str = s + "秒";
                break;
            default:
                str = Num(h, fill) + ":" + Num(m, fill) + ":" + Num(s, fill);
                break;
        }
        return ago ? str + "前" : str;
    }

    static string Num(int n, bool fill)
    {
        return fill ? n.ToString("00") : n.ToString();
    }

    /// <summary>
    /// A span of a day or more as days and hours.
    /// </summary>
    public static string dateFormatDay(this int time)
    {
        if (time < 0) time = 0;
        return time / 86400 + "天" + time % 86400 / 3600 + "小时";
    }

    /// <summary>
    /// 数字加单位: 10000 and up in 万, 100000000 and up in 亿; under 10000 as it is (with
    /// thousands separators when comm).
    /// </summary>
    public static string NumAddUint(this double num, bool comm = false)
    {
        if (num >= 100000000) return Math.Floor(num / 1000000) / 100 + "亿";
        if (num >= 10000) return Math.Floor(num / 100) / 100 + "万";
        return comm ? num.ToString("N0") : num.ToString();
    }

    public static string NumAddUint(this int num, bool comm = false)
    {
        return NumAddUint((double)num, comm);
    }

    public static string NumAddUintComm(this int num, bool comm = true)
    {
        return NumAddUint((double)num, comm);
    }

    public static string NumAddUintComm(this long num, bool comm = true)
    {
        return NumAddUint((double)num, comm);
    }

    /// <summary>
    /// A number held in a string, with units as NumAddUint; a string that is no number as it is.
    /// </summary>
    public static string NumbStr2String(this string str, int comm = 0)
    {
        double num;
        if (!double.TryParse(str, out num)) return str;
        return NumAddUint(num, comm != 0);
    }

    public static DateTime StampToDateTime(string timeStamp)
    {
        return unixStart.AddSeconds(long.Parse(timeStamp));
    }

    public static DateTime GetTime(string timeStamp)
    {
        return StampToDateTime(timeStamp);
    }

    public static int DateTimeToStamp(DateTime time)
    {
        return (int)(time - unixStart).TotalSeconds;
    }

    public static long ConvertDateTime2Long(DateTime time)
    {
        return (long)(time - unixStart).TotalSeconds;
    }

    /// <summary>
    /// The stamp of 0:00 of the server's day.
    /// </summary>
    public static long GetServerUnixTimestamp()
    {
        DateTime now = StampToDateTime(Singleton.Instance.curServerTime.ToString());
        return ConvertDateTime2Long(now.Date);
    }

    public static bool isMobile(string str)
    {
        return str != null && System.Text.RegularExpressions.Regex.IsMatch(str, "^1[0-9]{10}$");
    }

    /// <summary>
    /// Length with each non-ASCII character counted twice.
    /// </summary>
    public static int GetLength(string str)
    {
        if (str == null) return 0;
        int len = 0;
        for (int i = 0; i < str.Length; i++)
        {
            len += str[i] > 127 ? 2 : 1;
        }
        return len;
    }

    public static string GetURL_Ico(string type, string id)
    {
        return "Ico/" + type + "_" + id;
    }

    /// <summary>
    /// The awards of a list "a,b,c"; an equip award "e_id:n" stands once for each piece.
    /// </summary>
    public static List<string> GetAwardSubEquipList(string award)
    {
        List<string> list = new List<string>();
        string[] awards = award.ToArray(',', true, true);
        for (int i = 0; i < awards.Length; i++)
        {
            string[] kv = awards[i].ToArray(':');
            int n;
            if (kv[0].StartsWith("e_") && kv.Length > 1 && int.TryParse(kv[1], out n) && n > 1)
            {
                for (int k = 0; k < n; k++) list.Add(kv[0] + ":1");
            }
            else
            {
                list.Add(awards[i]);
            }
        }
        return list;
    }

    /// <summary>
    /// Writes (or with append, adds a line of) text to fileName under the persistent data path.
    /// </summary>
    public static void CreateText(string fileName, string text, bool append = false)
    {
        string path = Path.Combine(Application.persistentDataPath, fileName);
        if (append)
            File.AppendAllText(path, text + "\n");
        else
            File.WriteAllText(path, text);
    }

    /// <summary>
    /// 品质颜色, by quality
    /// </summary>
    public static Color[] getPetColor()
    {
        return new Color[] { Color.white, Color.white, new Color(0.33f, 0.86f, 0.33f), new Color(0.25f, 0.6f, 1f), new Color(0.75f, 0.35f, 1f), new Color(1f, 0.6f, 0.1f), new Color(1f, 0.25f, 0.25f) };
    }

    public static Color[] GotoPetColor()
    {
        return getPetColor();
    }

    public static string[] PetNameColor()
    {
        return new string[] { "#ffffff", "#ffffff", "#55dc55", "#3f99ff", "#bf59ff", "#ff9a1a", "#ff4040" };
    }

    /// <summary>
    /// Tweens a value from..to over time after delay, sending onUpdate(value) and onComplete to obj.
    /// </summary>
    public static void TweenValueTo(GameObject obj, float from, float to, float time, float delay, string onUpdate, string onComplete)
    {
        iTween.ValueTo(obj, iTween.Hash("from", from, "to", to, "time", time, "delay", delay, "onupdate", onUpdate, "oncomplete", onComplete));
    }

    /// <summary>
    /// Moves obj to position over time after delay, then sends onComplete to target.
    /// </summary>
    public static void TweenTo(GameObject obj, float delay, float time, Vector2 position, string onComplete, GameObject target)
    {
        iTween.MoveTo(obj, iTween.Hash("position", (Vector3)position, "islocal", true, "time", time, "delay", delay, "oncomplete", onComplete, "oncompletetarget", target));
    }

    /// <summary>
    /// VIP 特权: what vip gives, with the changes from before marked.
    /// </summary>
    public static string VipInfo(Base_vip vip, Base_vip before)
    {
        if (vip == null) return string.Empty;
        StringBuilder sb = new StringBuilder();
        AddVipLine(sb, 41010, vip.raidsMaxNum, before == null ? vip.raidsMaxNum : before.raidsMaxNum);
        AddVipLine(sb, 41011, vip.buyPhyT, before == null ? vip.buyPhyT : before.buyPhyT);
        AddVipLine(sb, 41012, vip.resetEliteT, before == null ? vip.resetEliteT : before.resetEliteT);
        AddVipLine(sb, 41013, vip.touch, before == null ? vip.touch : before.touch);
        AddVipLine(sb, 41014, vip.friendLimit, before == null ? vip.friendLimit : before.friendLimit);
        return sb.ToString();
    }

    static void AddVipLine(StringBuilder sb, int textId, object value, object before)
    {
        if (sb.Length > 0) sb.Append('\n');
        sb.Append(Language.Get(textId, new string[] { value.ToString() }));
        if (!Equals(value, before)) sb.Append(" <color=#00ff00>↑</color>");
    }
}
