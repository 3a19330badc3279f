/*
 * A plain data holder with no parsing of its own. Here uid is a string, unlike the integer uid in
 * the other records.
 */
using LitJson;
using System.Security.Cryptography;
using SimpleSQL;
using UnityEngine;

/// <summary>
/// 商人
/// </summary>
public class User_trade  {
    public User_trade()
    {
    } 


    public string uid { get; set; }
    public int cd { get; set; }
    public int time { get; set; }
    public int num { get; set; }
    public string players { get; set; }
}
