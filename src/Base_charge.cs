/*
 * Row for a recharge entry built from a JsonData object, whose constructor copies each recognised
 * key into the matching property through SetData. Each value is converted by parsing its ToString
 * text, so both JSON numbers and numeric strings are accepted.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using SimpleSQL;
/// <summary>
///   '充值面板表'
/// </summary>
public class Base_charge
{
    public Base_charge(JsonData json)
    {
        SetData(json);
    }
    /// <summary>
    /// ID
    /// </summary>
    [PrimaryKey]
    public int id { get; set; }
    /// <summary>
    /// 图标ID（与美术图片ID一样）
    /// </summary>
    public string picid { get; set; }
    /// <summary>
    /// 区服ID（大于1的都是审核的区服）
    /// </summary>
    public int zoneid { get; set; }
    /// <summary>
    /// 渠道ID
    /// </summary>
    public int channelid { get; set; }
    /// <summary>
    /// fpid
    /// </summary>
    public string fpid { get; set; }
    /// <summary>
    /// 显示方式　１式兼容　２式破晓审核专用
    /// </summary>
    public int type { get; set; }
    /// <summary>
    /// 充值面板名字
    /// </summary>
    public string name { get; set; }
    /// <summary>
    /// 真实价格
    /// </summary>
    public float price { get; set; }
    /// <summary>
    /// 元宝数量
    /// </summary>
    public int spar { get; set; }
    /// <summary>
    /// 首次充值赠送元宝
    /// </summary>
    public float prize { get; set; }
    /// <summary>
    /// 首充额外赠送
    /// </summary>
    public string firtPrize { get; set; }
    /// <summary>
    /// 充值描述
    /// </summary>
    public string info { get; set; }
    /// <summary>
    /// 是否显示
    /// </summary>
    public int isShow { get; set; }
    /// <summary>
    /// VIP额外赠送
    /// </summary>
    public int vip { get; set; }
    /// <summary>
    /// 0:未购买，1：已购买
    /// </summary>
    public int status { get; set; }
    /// <summary>
    /// 显示充值按钮１是０否
    /// </summary>
    public bool showPos { get; set; }
    /// <summary>
    /// 货币金额
    /// </summary>
    public string currency { get; set; }
    /// <summary>
    /// 货币符号
    /// </summary>
    public string symbol { get; set; }

    public string property { get; set; }

    public void SetData(JsonData json)
    {
        // The IDictionary cast exposes LitJson's key test. Absent keys leave the property at its
        // current value, and a present value that does not parse throws from the Parse call.
        if (((IDictionary)json).Contains("id"))
        {
            this.id = int.Parse(json["id"].ToString());
        }
        if (((IDictionary)json).Contains("picid"))
        {
            this.picid = json["picid"].ToString();
        }
        if (((IDictionary)json).Contains("zoneid"))
        {
            this.zoneid = int.Parse(json["zoneid"].ToString());
        }
        if (((IDictionary)json).Contains("channelid"))
        {
            this.channelid = int.Parse(json["channelid"].ToString());
        }
        if (((IDictionary)json).Contains("fpid"))
        {
            this.fpid = json["fpid"].ToString();
        }
        if (((IDictionary)json).Contains("type"))
        {
            this.type = int.Parse(json["type"].ToString());
        }
        if (((IDictionary)json).Contains("name"))
        {
            this.name = json["name"].ToString();
        }
        if (((IDictionary)json).Contains("price"))
        {
            // float.Parse uses the current culture, so reading a price like "6.5" depends on the
            // device locale's decimal separator.
            this.price = float.Parse(json["price"].ToString());
        }
        if (((IDictionary)json).Contains("spar"))
        {
            this.spar = int.Parse(json["spar"].ToString());
        }
        if (((IDictionary)json).Contains("prize"))
        {
            // prize text must be a whole number, since it goes through int.Parse before being
            // stored in the float property; e.g. "30" becomes 30f.
            this.prize = int.Parse(json["prize"].ToString());
        }
        if (((IDictionary)json).Contains("firtPrize"))
        {
            this.firtPrize = json["firtPrize"].ToString();
        }
        if (((IDictionary)json).Contains("info"))
        {
            this.info = json["info"].ToString();
        }
        if (((IDictionary)json).Contains("isShow"))
        {
            this.isShow = int.Parse(json["isShow"].ToString());
        }
        if (((IDictionary)json).Contains("vip"))
        {
            this.vip = int.Parse(json["vip"].ToString());
        }
        if (((IDictionary)json).Contains("status"))
        {
            this.status = int.Parse(json["status"].ToString());
        }
        if (((IDictionary)json).Contains("showPos"))
        {
            // bool.Parse accepts only "true" or "false" in any letter case, with surrounding white
            // space allowed; a JSON 1 or 0 throws.
            this.showPos = bool.Parse(json["showPos"].ToString());
        }
        if (((IDictionary)json).Contains("currency"))
        {
            this.currency = json["currency"].ToString();
        }
        if (((IDictionary)json).Contains("symbol"))
        {
            this.symbol = json["symbol"].ToString();
        }
    }
}
