/*
 * Thin facade over DBManager that other classes reach through Singleton.Instance.DBH. Init must
 * receive the scene's SimpleSQLManager before any query runs, because every method forwards to
 * that manager. The two GetBaseData overloads take the table name from the record type,
 * lowercased, and look up one row by id. The other methods pass a table name and raw SQL fragments
 * straight through. Remove closes the connection when the application quits.
 */
using SimpleSQL;
using System.Collections;
using System.Collections.Generic;

public class DBHandle
{

    public DBManager dbManager = new DBManager();

    public DBHandle()
    {

    }

    public void Init(SimpleSQL.SimpleSQLManager sqlM)
    {
        dbManager.init(sqlM);
    }
    
    /// <summary>
    /// Table name is the type name lowercased, so GetBaseData&lt;Base_item&gt;(5) runs SELECT *
    /// FROM base_item db WHERE id = 5. The id is concatenated into the SQL text.
    /// </summary>
    public T GetBaseData<T>(int id)where T : new()
    {
        return SelectFirstDB<T>(typeof(T).Name.ToLower(), "id = " + id, string.Empty);
    }

    /// <summary>
    /// Unlike the int overload, the id is bound as a ? parameter instead of being written into the
    /// SQL text.
    /// </summary>
    public T GetBaseData<T>(string id) where T : new()
    {
        bool found;
        return dbManager.dbManager.QueryFirstRecord<T>(out found, "SELECT * FROM " + typeof(T).Name.ToLower() + " db WHERE id = ?", id);
    }

    /// <summary>
    /// 表名首字母大小
    /// </summary>
    /// <typeparam name="T">类名</typeparam>
    /// <param name="dbName">数据库表名</param>
    public List<T> SelectDB<T>(string dbName, string where = "", string orderBy = "") where T : new()
    {
        // The where and orderBy strings are pasted into the SQL text as written. An empty string
        // leaves that clause out.
        return dbManager.SelectDB<T>(dbName, where, orderBy);
    }

    public SimpleDataTable SelectDB(string dbName, string where = "", string orderBy = "")
    {
        // Returns untyped rows, for callers that have no record class for the table.
        return dbManager.SelectDB2(dbName, where, orderBy);
    }

    public void UpdateDB(string dbName, Hashtable datas , string where)
    {
        // Each Hashtable key names a column and its value is bound as a parameter. The where text
        // is appended raw.
        dbManager.UpdateDB(dbName, datas, where);
    }

    public T SelectFirstDB<T>(string dbName, string where = "", string orderBy = "") where T : new()
    {
        return dbManager.SelectFirstDB<T>(dbName, where, orderBy);
    }
    
    public void Remove()
    {
        // Safe to call before Init, because DBManager.remove returns when no manager is set.
        dbManager.remove();
    }
}
