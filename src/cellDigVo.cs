/*
 * Holds display flags, texts, a background sprite and an enemy record for one dig cell; flags
 * default to false and strings to empty.
 */
using UnityEngine;

public class cellDigVo  {
    public bool isDigBG=false;
    public bool isNoDigBG=false;
    public bool isStatus=false;
    public bool isBg=false;
    public Sprite BG;
    public bool isTxt1=false;
    public bool isTxt2=false;
    public bool isDigPlay=false;
    public bool isTip=false;
    public string txt1=string.Empty;
    public string cellShow= string.Empty;
    public Base_enemy enemy=new Base_enemy();
    
}
