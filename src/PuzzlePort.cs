/*
 * Holds one puzzle record plus its static reward table. Load accepts only a single JSON object and
 * ignores arrays. The first load creates the record; later loads update the same object, and each
 * load notifies listeners with it. IsRedTip works out from the record's status strings whether a
 * reward indicator applies.
 */
using LitJson;
using System;
using System.Collections.Generic;

public class PuzzlePort
{
    /// <summary>
    /// 更新事件
    /// </summary>
    public event Action<User_puzzle> onValueChanged;
    private User_puzzle queue;
    private List<Base_puzzle> listBase;

    public PuzzlePort()
    {

    }

    ~PuzzlePort()
    {
        onValueChanged = null;
    }

    public void Load(JsonData jsonData)
    {
        //这里是一个标准数组
        if (!jsonData.IsArray)
        {
            AddUserAchieve(jsonData);
        }
    }

    private void AddUserAchieve(JsonData jsonData)
    {
        if (queue != null)
        {
            // Updating in place means callers already holding this object see the new values.
            queue.SetData(jsonData);
        }
        else
        {
            queue = new User_puzzle(jsonData);
        }

        if (onValueChanged != null)
            onValueChanged(queue);
    }

    public User_puzzle UserPuzzle
    {
        get
        {
            if (queue != null)
                return queue;
            return null;
        }
    }

    public bool IsRedTip
    {
        get
        {
            if (UserPuzzle == null)
                return false;
            string[] status = UserPuzzle.status;
            bool allComplete = true;
            // The loop returns true at the first "1". Any "0" clears allComplete. With neither
            // present, the result depends on isGet. For example, {"2","2"} with isGet 0 gives
            // true, while {"2","0"} gives false.
            for (int i = 0; i < status.Length; i++)
            {
                if (status[i].Equals("0"))
                    allComplete = false;
                else if (status[i].Equals("1"))
                    return true;

            }
            return (DataPort.puzzle.UserPuzzle.isGet == 0 && allComplete);
        }
    }



    public Base_puzzle GetBaseBuyIndex(int index)
    {
        // Turns a zero-based index into the table's 1-based sort value, so index 0 looks up sort
        // 1. Returns null when no row has that sort value.
        int _index = index + 1;
        Base_puzzle bp = ListBase.Find(p => p.sort == _index);
        return bp;
    }

    public List<Base_puzzle> ListBase
    {
        get
        {
            if (listBase != null)
                return listBase;

            // The where clause "1" selects every row, and the result is cached for later calls.
            listBase = Singleton.Instance.DBH.SelectDB<Base_puzzle>("base_puzzle", "1", "");

            return listBase;
        }
    }
}
