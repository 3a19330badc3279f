/*
 * Shop row whose info string holds three parallel comma lists. numOrScore picks the item count and
 * score that match the current purchase count reported by DataPort.box.boxPointsTW.
 */
using UnityEngine;
/// <summary>
///   '宝箱积分商店'
/// </summary>
public class Base_box_score_shop
{
    public Base_box_score_shop()
    {
    }
	/// <summary>
	/// ID
	/// </summary>
	public int id { get; set; }
	/// <summary>
	/// 名字
	/// </summary>
	public string name { get; set; }
	/// <summary>
	/// 奖励
	/// </summary>
	public string award { get; set; }
	/// <summary>
	/// 品质
	/// </summary>
	public int quality { get; set; }
	/// <summary>
	/// 信息
	/// </summary>
	public string info { get; set; }
    /// <summary>
    /// 一些字符串的解析
    /// </summary>

    private string[] buyNumArr;
    private string[] itemNumArr;
    private string[] scoreArr;

    private void setArr()
    {
        // Parsed only once: info is split on '|' into buy counts, item counts and scores.
        // Positions found in the buy counts are used to index the other two lists.
        if (buyNumArr == null)
        {
            string[] al = info.ToArray('|');
            buyNumArr = al[0].ToArray(',');
            itemNumArr = al[1].ToArray(',');
            scoreArr = al[2].ToArray(',');
        }
         
    }

    public int[] numOrScore
    {
        get 
        {
            setArr();
            int num = DataPort.box.boxPointsTW.num(this);
            int index = 0;
            int arrN=0;
            // Finds the slot for num: an exact match, the last slot if num is at or past it, or
            // the slot whose value is below num while the next is above. Otherwise index stays 0.
            // E.g. buy counts 0,5,10 give index 1 for num 7 and index 2 for num 12.
            for (int i = 0; i < buyNumArr.Length; i++)
            {
                arrN = int.Parse(buyNumArr[i]);
                if(arrN==num)
                {
                    index = i;
                    break;
                }
                if(i==buyNumArr.Length-1)
                {
                    if (num >= arrN)
                    {
                        index = i;
                        break;
                    }
                }
                if(arrN<num && int.Parse(buyNumArr[i+1])>num)
                {
                    index = i;
                    break;
                }
            }
            int[] num2 = new int[2] { int.Parse(itemNumArr[index]), int.Parse(scoreArr[index]) };
            return num2;
        }
    }
}
