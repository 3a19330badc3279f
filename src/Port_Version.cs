/*
 * Tracks base-data table versions and brings local tables up to the server's versions. Local
 * versions come lazily from the base_version table. Online versions arrive as JSON through Load,
 * are merged into ListOnline by id, and raise onValueChanged per entry. CheckUpdateBaseData asks
 * the server via "BaseData.get" for every table whose local gv is lower. UpdataBaseData then
 * inserts missing rows, rewrites changed columns keyed by the first column and stores the new gv
 * before the callback runs. Load must come first, since an empty ListOnline yields no updates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// 基础数据版本控制
/// </summary>
public class Port_Version
{
    /// <summary>
    /// 客户端本地基础表版本
    /// </summary>
    /// <value>The list base version.</value>
    public List<Base_version> ListBaseVersion
    {
        // The first read queries base_version with condition "1" and caches the list; later reads
        // return the cache, and because the backing field is public, setting it to null forces a
        // reload.
        get
        {
            if (listBaseVersion == null) {
                listBaseVersion = Singleton.Instance.DBH.SelectDB<Base_version>("base_version", "1");
            }
            return listBaseVersion;
        }
    }

    public List<Base_version> listBaseVersion;
    /// <summary>
    /// Filled only by AddBaseVersion from server data; CheckUpdateBaseData compares it against the
    /// local list.
    /// </summary>
    public List<Base_version> ListOnline = new List<Base_version>();

    public event Action<Base_version> onValueChanged;

    ~Port_Version()
    {
        onValueChanged = null;
    }

    /// <summary>
    /// 加载在线版本数据
    /// </summary>
    /// <param name="jsonData">JsonData.</param>
    public void Load(JsonData jsonData)
    {
        // A single object is handled like a one-element array.
        if (jsonData.IsArray)
        {
            int num = jsonData.Count;
            for (int i = 0; i < num; i++)
            {
                AddBaseVersion(jsonData[i]);
            }
        }
        else
        {
            AddBaseVersion(jsonData);
        }
    }

    private void AddBaseVersion(JsonData jsonData)
    {
        // The direct int cast needs id to be a JSON int, whereas the fields below are parsed from
        // their text.
        int id = (int)jsonData["id"];
        bool isUpdate = false;
        for (int i = 0; i < ListOnline.Count; i++)
        {
            if (ListOnline[i].id == id)
            {
                // Base_version is compared with null elsewhere, so it is a reference type and
                // these assignments change the entry held in ListOnline in place.
                var baseVersion = ListOnline[i];

                baseVersion.id = int.Parse(jsonData["id"].ToString());
                baseVersion.name = jsonData["name"].ToString();
                baseVersion.gv = int.Parse(jsonData["gv"].ToString());
                if (onValueChanged != null) {
                    onValueChanged(baseVersion);
                }
                isUpdate = true;
                break;
            }
        }
        // Unknown ids are appended; onValueChanged fires for both new and updated entries.
        if (!isUpdate)
        {
            var baseVersion = new Base_version();
            baseVersion.id = int.Parse(jsonData["id"].ToString());
            baseVersion.name = jsonData["name"].ToString();
            baseVersion.gv = int.Parse(jsonData["gv"].ToString());
            ListOnline.Add(baseVersion);
            if (onValueChanged != null) {
                onValueChanged(baseVersion);
            }
        }
    }

    /// <summary>
    /// 基础表更新检测
    /// </summary>
    /// <param name="_callBack"></param>
    public void CheckUpdateBaseData(Action _callBack = null)
    {
        var onlineBaseVersion = ListOnline;
        var count = onlineBaseVersion.Count;
        Base_version baseVersion;
        var updateTable = new List<string>();
        for (int i = 0; i < count; i++)
        {
            // Tables known online but missing locally are skipped; for example, local gv 3 against
            // online gv 5 is queued, while 5 against 5 is not.
            baseVersion = ListBaseVersion.Find(d => d.id == onlineBaseVersion[i].id);
            if (baseVersion != null && baseVersion.gv < onlineBaseVersion[i].gv)
            {
                updateTable.Add(baseVersion.name);
            }
        }
        UnityEngine.Debug.Log("需要更新的基础表数量:" + updateTable.Count);
        if (updateTable.Count > 0)
        {
            var jsonData = new JsonData();
            // All table names go in one request as a comma-separated string, such as "a,b".
            jsonData["tbname"] = string.Join(",", updateTable.ToArray());
            SocketController.api("BaseData.get", jsonData, d =>
            {
                // The dialog appears only after UpdataBaseData has returned, so after the callback
                // has already run.
                UpdataBaseData(d, updateTable.ToArray(), _callBack);
                DataPort.tip.ViewDialogTop("更新完基础表，请重新登录游戏");
            }, true);
        }
        else
        {
            // With nothing to update, the callback runs at once; otherwise it runs only when the
            // server answers.
            if (_callBack != null)
            {
                _callBack();
            }
        }
    }
    private void UpdataBaseData(JsonData _data, string[] _updateTable, Action _callBack)
    {
        var numUpdateTableIndex = _updateTable.Length;
        int numDataIndex, maxUpdateGvs;
        string nameTable;
        SimpleSQL.SimpleDataTable localBase;
        JsonData onlineBase;
        Hashtable updateFieldHash = new Hashtable();
        Hashtable gv;

        string updateKey = string.Empty;
        for (numUpdateTableIndex = 0; numUpdateTableIndex < _updateTable.Length; numUpdateTableIndex++)
        {
            nameTable = _updateTable[numUpdateTableIndex];
            // A requested table absent from the response keeps its old gv, so the next check asks
            // for it again.
            if (((IDictionary)_data).Contains(nameTable))
            {
                // The whole local table is read once per table and rows are matched in memory;
                // rows inserted during this pass are not added to localBase.
                localBase = Singleton.Instance.DBH.SelectDB(nameTable, "1");
                maxUpdateGvs = _data[nameTable].Count;
                for (numDataIndex = 0; numDataIndex < maxUpdateGvs; numDataIndex++)
                {
                    onlineBase = _data[nameTable][numDataIndex];
                    // The first column is the key: each online row is compared with the local row
                    // of the same key, and one with no local row is inserted whole.
                    updateKey = localBase.columns[0].name.ToString();
                    // Keys are compared as strings, so a stored 5 matches an online "5".
                    SimpleSQL.SimpleDataRow localRow = localBase.rows.Find(r => Convert.ToString(r.fields[0]) == Convert.ToString(onlineBase[updateKey]));
                    if (localRow == null)
                    {
                        updateFieldHash = new Hashtable();
                        for (int i = 0; i < localBase.columns.Count; i++)
                        {
                            // Every local column name must exist in the online row; extra online
                            // fields are ignored.
                            updateFieldHash.Add(localBase.columns[i].name, onlineBase[localBase.columns[i].name].ToString());
                        }
                        Singleton.Instance.DBH.dbManager.InsertDB(nameTable, updateFieldHash);
                        continue;
                    }
                    // Only columns whose text differs are written, keyed by the first column's
                    // value.
                    updateFieldHash = NeedUpdateData(localBase.columns, localRow, onlineBase);
                    UnityEngine.Debug.Log("对应表需要更新的基础数量:" + updateFieldHash.Count + ",tableStr:" + nameTable);
                    if (updateFieldHash.Count > 0)
                    {
                        // Quotes in the key value are doubled so it stays one SQL string literal.
                        UnityEngine.Debug.Log("updateKey:================" + updateKey + "value:==" + onlineBase[updateKey]);
                        Singleton.Instance.DBH.dbManager.UpdateDB(nameTable, updateFieldHash, updateKey + " = '" + Convert.ToString(onlineBase[updateKey]).Replace("'", "''") + "'");
                    }
                }
                gv = new Hashtable();
                // The entry is looked up by table name, and its gv becomes the local gv, so the
                // next check skips this table.
                Base_version baseVersion = ListOnline.Find(d => d.name == nameTable);
                gv.Add("gv", baseVersion.gv);
                Singleton.Instance.DBH.dbManager.UpdateDB("base_version", gv, "name = '" + nameTable.Replace("'", "''") + "'");
            }
        }
        if (_callBack != null)
        {
            _callBack();
        }
    }

    /// <summary>
    /// 比较本地数据与在线数据差别 获取需要更新的字段数据
    /// </summary>
    /// <returns></returns>
    private Hashtable NeedUpdateData(List<SimpleSQL.SimpleDataColumn> _columns, SimpleSQL.SimpleDataRow _rows, JsonData onlineBase)
    {
        // Field i of the row is taken to line up with column i; values are compared by their
        // ToString text.
        Hashtable gv = new Hashtable();
        for (int i = 0; i < _columns.Count; i++)
        {
            if (_rows.fields[i].ToString() != onlineBase[_columns[i].name.ToString()].ToString())
            {
                UnityEngine.Debug.Log(_rows.fields[i] + "," + _columns[i].name.ToString() + "-" + _rows.fields[i].ToString());
                gv.Add(_columns[i].name.ToString(), onlineBase[_columns[i].name.ToString()].ToString());
            }
        }
        return gv;
    }
}
