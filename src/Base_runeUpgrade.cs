//------------------------------------------------------------------------------
//  此代码是通过SuperMap自动生成，请不要更改。
//------------------------------------------------------------------------------

using System;
using System.Linq;
using System.Collections.Generic;
using SimpleSQL;


[Serializable]
public class Base_runeUpgrade
{
	[PrimaryKey]
    public int id { set; get; }

	public string name { set; get; }

	public int quality { set; get; }

	public int grow { set; get; }

	public int type { set; get; }

	public string gradeRune { set; get; }

	public string runeNum { set; get; }
    /// <summary>
    /// Lazy cache of runeNum as integers. It is built on the first read of runeNumList and never
    /// rebuilt afterwards.
    /// </summary>
    private List<int> _runeNumList;
    public List<int> runeNumList
    {
        get
        {
            if (_runeNumList == null)
            {
                _runeNumList = new List<int>();
                // runeNum is split on ',' and each piece must parse as an int, or int.Parse
                // throws. For example, "2,3,5" yields [2, 3, 5].
                string[] datas = runeNum.ToArray(',', true, true);
                for (int i = 0; i < datas.Length; i++)
                {
                    _runeNumList.Add(int.Parse(datas[i]));
                }
            }
            return _runeNumList;
        }
    }

    private List<int> _runeIdList;
    public List<int> runeIdList
    {
        get
        {
            if (_runeIdList == null)
            {
                _runeIdList = new List<int>();
                // Each comma-separated entry of gradeRune is split again on '_', and only the
                // piece at index 1 is kept. An entry such as "3_1024" contributes 1024, and its
                // first piece is discarded.
                string[] datas = gradeRune.ToArray(',', true, true);
                for (int i = 0; i < datas.Length; i++)
                {
                   string[] runeData= datas[i].ToArray('_', true, true);

                   _runeIdList.Add(int.Parse(runeData[1]));
                }
            }
            return _runeIdList;
        }
    }
}
