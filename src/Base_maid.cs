/*
 * Serializable maid row keyed by id. preid and nextid hold other row ids, the integer columns hold
 * max, gift, spar and exp values, and the talk and pic string pairs hold text with a picture name,
 * plus a resName.
 */
using System;
using System.Xml.Serialization;
using SimpleSQL;

[Serializable()]
public class Base_maid
{
    public Base_maid() { }
    [PrimaryKeyAttribute]
    public int id { get; set; }
    public string name { get; set; }
    public int preid { get; set; }
    public int nextid { get; set; }
    public int max { get; set; }
    public int openGift { get; set; }
    public int giftNum { get; set; }
    public int spar { get; set; }
    public int highSpar { get; set; }
    public int conSpar { get; set; }
    public int exp { get; set; }
    public string talk1 { get; set; }
    public string pic1 { get; set; }
    public string talk2 { get; set; }
    public string pic2 { get; set; }
    public string resName { get; set; }
}
