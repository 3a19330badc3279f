/*
 * Builds a star mission's display text from its info template and an extra string of the form
 * "prefix:arg1,arg2". Arguments of the form em_<id> are replaced by the localized name of that
 * enemy, read from base_enemy.
 */
using System;
//-----------------------------------
//协议号：608
//-----------------------------------
    /// <summary>
    /// Star-mission text row; info is a format string whose {0}, {1} placeholders are filled by
    /// GetInfo.
    /// </summary>
    [Serializable]
    public class Base_copy_mission{
        [SimpleSQL.PrimaryKeyAttribute]
        public int id{get;set;}//id    
		public string info{get;set;}//任务说明

        public string GetInfo(string _extra)
        {
            string _str = _extra;
            string _content = string.Empty;
            string[] _wc_arr = _str.ToArray(':', true, true);
            // One piece (no ':') returns info unformatted; two pieces fill the template; any other
            // count falls through and returns string.Empty.
            if (_wc_arr.Length==1)
            {
                return info;
            }
            else if(_wc_arr.Length==2)
            {
                _wc_arr = _wc_arr[1].ToArray(',',true,true);
                string[] _args = new string[_wc_arr.Length];
                for (int i = 0, iMax = _wc_arr.Length; i < iMax; i++)
                {
                    // Any argument containing em_ uses its second '_'-separated piece as the enemy
                    // id; for example "x:5,em_12" gives {0}="5" and {1} the localized name of
                    // enemy 12.
                    if(_wc_arr[i].IndexOf("em_")!=-1)
                    {
                        int _eid;
                        int.TryParse(_wc_arr[i].ToArray('_', true, true)[1], out _eid);
                        Base_enemy _enemy= Singleton.Instance.DBH.SelectFirstDB<Base_enemy>("base_enemy", "id=" + _eid, string.Empty);
                        _args[i]= LanguageKit.GetLabel(_enemy.name);
                    }
                    else
                    {
                        _args[i] = _wc_arr[i];
                    }
                }
                _content=string.Format(info, _args);
            }
            return _content;
        }
    }
