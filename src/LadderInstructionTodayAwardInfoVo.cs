/*
 * Wraps one base_ladder_awards tier for a reward row and returns its comma-separated day entries
 * by index.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LadderInstructionTodayAwardInfoVo
{
    private Base_ladder_awards _data;
    public bool isLastRank;
    public Base_ladder_awards data
    {
        get
        {
            return _data;
        }
        set
        {
            _data = value;
        }
    }
    /// <summary>
    /// Returns an empty string without data and "error index" past the last entry. For day
    /// "a:20,b:100", index 1 returns "b:100".
    /// </summary>
    public string getAwards(int index)
    {
        if (_data != null)
        {
            string[] args = _data.day.Split(',');
            if (index < args.Length)
            {
                return args[index];
            }
            return "error index";
        }
        return string.Empty;
    }
    internal void remove()
    {
        _data = null;
    }
}
