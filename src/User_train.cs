/*
 * A plain SimpleSQL row for pet training state, with id as the primary key and no JSON parsing.
 */
using LitJson;
using System.Security.Cryptography;
using UnityEngine;
using SimpleSQL;

public class User_train
{
    public User_train()
    {
    }
    [PrimaryKey]
    public int id { get; set; }
    public int pid { get; set; }//用户id
    public int intimacyLv { get; set; }//宠物亲密度等级
    public int isTraining { get; set; }//此宠物是否正在训练中
    public int startTime { get; set; }//开始时间
    public int trainET { get; set; }//训练时间
}
