/*
 * Builds a read-only mail record from one LitJson object. The constructor copies every field once,
 * and after that the values can only be read through getters; url is the one exception, since it
 * is a public field that stays writable.
 */
using UnityEngine;
using System.Collections;

public class Base_mail
{
    private int id;
    private string title;
    private string content;
    private string prizes;
    private int time;
    private int startlv;
    private int endlv;
    private int regtime_s;
    private int regtime_e;
    private int starttime;
    private int endtime;
    /// <summary>
    /// Stays null when the JSON has no "url" key. It is the only value set after construction that
    /// callers can also overwrite.
    /// </summary>
    public string url;

    public Base_mail(LitJson.JsonData json)
    {
        // Numbers are read through ToString and int.Parse, so a JSON number such as 5 and a
        // numeric string such as "5" both give 5. Text that is not an integer makes the
        // constructor throw a FormatException.
        id = int.Parse(json["id"].ToString());
        // Unlike the numeric fields, the text fields use LitJson's explicit string cast, so these
        // JSON values are expected to be strings.
        title = (string)json["title"];
        content = (string)json["content"];
        prizes = (string)json["prizes"];
        time = int.Parse(json["time"].ToString());
        startlv = int.Parse(json["startlv"].ToString());
        endlv = int.Parse(json["endlv"].ToString());
        regtime_s = int.Parse(json["regtime_s"].ToString());
        regtime_e = int.Parse(json["regtime_e"].ToString());
        starttime = int.Parse(json["starttime"].ToString());
        endtime = int.Parse(json["endtime"].ToString());
        // Of all the keys, only "url" is checked with Contains before it is read. Every other key
        // is indexed without a check.
        if (((IDictionary)json).Contains("url"))
        {
            url = json ["url"].ToString ();
        }
    }
    
    public int Id
    {
        get { return id;}
    }
    public string Title
    {
        get { return title; }
    }
    public string Content
    {
        get { return content; }
    }
    public string Prizes
    {
        get { return prizes; }
    }
    public int Time
    {
        get { return time; }
    }
    public int Startlv
    {
        get { return startlv; }
    }
    public int Endlv
    {
        get { return endlv; }
    }
    public int Regtime_s
    {
        get { return regtime_s; }
    }
    public int Regtime_e
    {
        get { return regtime_e; }
    }
    public int Starttime
    {
        get { return starttime; }
    }
    public int Endtime
    {
        get { return endtime; }
    }
}
