/*
 * Builds SQL text for a SimpleSQLManager and runs it. Select statements are always SELECT * FROM
 * <table> db, with optional WHERE and ORDER BY fragments inserted as given. Writes take a
 * Hashtable of column to value and emit quoted column names with ? placeholders. The values are
 * bound in the same order the keys were enumerated. init must run first, and it turns the
 * manager's debug trace off.
 */
using SimpleSQL;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DBManager
{

    public SimpleSQLManager dbManager;

    public DBManager() { }

    public void init(SimpleSQLManager _dbManager)
    {
        dbManager = _dbManager;
        // Query tracing is forced off here, overriding whatever the manager was configured with.
        dbManager.debugTrace = false;
    }

    /// <summary>
    /// 返回查询结果
    /// </summary>
    public List<T> SelectDB<T>(string dbName, string where = "", string orderBy = "") where T : new()
    {
        // Example: SelectDB("base_pet", "p_id=3", "id") gives SELECT * FROM base_pet db WHERE
        // p_id=3 ORDER BY id.
        string sql = "SELECT * FROM " + dbName + " db";
        sql = where != string.Empty ? sql + " WHERE " + where : sql;
        sql = orderBy != string.Empty ? sql + " ORDER BY " + orderBy : sql;

        List<T> list = dbManager.Query<T>(sql);
        return list;
    }

    public SimpleDataTable SelectDB2(string dbName, string where = "", string orderBy = "")
    {
        SimpleDataTable list;
        string sql = "SELECT * FROM " + dbName + " db";
        sql = where != string.Empty ? sql + " WHERE " + where : sql;
        sql = orderBy != string.Empty ? sql + " ORDER BY " + orderBy : sql;

        list = dbManager.QueryGeneric(sql);
        return list;
    }


    /// <summary>
    /// 返回查询结果
    /// </summary>
    public List<T> SelectFirstDB2<T>(string dbName, string where = "", string orderBy = "") where T : new()
    {
        // Same SQL as SelectFirstDB, but the single first record is wrapped in a one-element list.
        string sql = "SELECT * FROM " + dbName + " db";
        sql = where != string.Empty ? sql + " WHERE " + where : sql;
        sql = orderBy != string.Empty ? sql + " ORDER BY " + orderBy : sql;

        bool found;
        List<T> list = new List<T>() { dbManager.QueryFirstRecord<T>(out found, sql) };

        return list;
    }

    public T SelectFirstDB<T>(string dbName, string where = "", string orderBy = "") where T : new()
    {
        string sql = "SELECT * FROM " + dbName + " db";
        sql = where != string.Empty ? sql + " WHERE " + where : sql;
        sql = orderBy != string.Empty ? sql + " ORDER BY " + orderBy : sql;

        bool found;
        // QueryFirstRecord fills found to say whether a row matched; this method returns t without
        // consulting it.
        T t = dbManager.QueryFirstRecord<T>(out found, sql);
        return t;
    }

    public void UpdateDB(string dbName, Hashtable datas, string where)
    {
        string sql = "UPDATE \"" + dbName + "\" SET ";
        string[] keys = new string[datas.Keys.Count];
        object[] vs = new object[datas.Keys.Count];

        int i = 0;
        // keys and vs are filled in the same pass, so the n-th ? lines up with the n-th value.
        // Example: {gold: 5} produces UPDATE "t" SET "gold" = ?  WHERE ... with 5 bound.
        foreach (var o in datas.Keys)
        {
            keys[i] = "\"" + o + "\" = ? ";
            vs[i] = datas[o];
            i++;
        }
        sql += string.Join(",", keys);
        sql = sql + " WHERE " + where;

        dbManager.Execute(sql, vs);
    }

    public void InsertDB(string dbName, Hashtable datas)
    {
        // Each Hashtable key becomes a quoted column bound to a parameter, as in UpdateDB.
        string[] keys = new string[datas.Keys.Count];
        string[] marks = new string[datas.Keys.Count];
        object[] vs = new object[datas.Keys.Count];

        int i = 0;
        foreach (var o in datas.Keys)
        {
            keys[i] = "\"" + o + "\"";
            marks[i] = "?";
            vs[i] = datas[o];
            i++;
        }
        // Example: {a: 1, b: 2} produces INSERT INTO "t" ("a","b") VALUES (?,?) with 1 and 2 bound
        // in key order.
        dbManager.Execute("INSERT INTO \"" + dbName + "\" (" + string.Join(",", keys) + ") VALUES (" + string.Join(",", marks) + ")", vs);
    }

    public void remove()
    {
        // Guards against a quit before init ever assigned the manager.
        if (dbManager == null)
            return;
        dbManager.Close();
        dbManager.Dispose();
    }
}
