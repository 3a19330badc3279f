/*
 * Spawns restraint banners in ladder fights. Start registers this instance in GameInfo.resraint,
 * creates the banner list and loads the banner prefab only for ladder fights, and SetRestraint
 * depends on that setup. Each SetRestraint call first scrolls the existing banners down, then
 * instantiates one banner per entry of the L and R lists. Each new banner is numbered so it sits
 * 80 units below the one before.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RestraintUI : MonoBehaviour
{
    private GameObject restraintgrop;
    /// <summary>
    /// Holds every banner created by SetRestraintgrop. Destroyed banners stay in the list and
    /// compare equal to null in Unity, hence the null check before ScrollDown.
    /// </summary>
    private List<RestraintShow> listRestraint;
    // 初始化
    private void Start()
    {
        if(!GameInfo.fightSType.isLadder)
        {
            return;
        }
        GameInfo.resraint=this;
        listRestraint = new List<RestraintShow>();
        listRestraint.Clear();
        restraintgrop = LoadManager.GetBundleAsset<GameObject>("fight/ui", "restraintgrop");
    }

    public void SetRestraint()
    {

        // Without data nothing changes. This method also needs listRestraint, which only exists
        // after Start's ladder-fight setup.
        if (GameInfo.RestranitData==null)
        {
            return;
        }

        if (listRestraint.Count >= 1)
        {
            for (int i = 0; i < listRestraint.Count; i++)
            {
                if (listRestraint[i]!=null)
                {
                    listRestraint[i].ScrollDown();
                }
            }
        }

        // Both keys must be present. Each entry is a comma-separated string whose first two parts
        // are the two head names.
        List<string> Left = GameInfo.RestranitData["L"];
        List<string> Right = GameInfo.RestranitData["R"];
        // num runs across both lists, so right entries continue below the left ones. Example: two
        // left entries and one right entry get ids 1, 2 and 3, which give y offsets 0, 80 and 160.
        int num = 0;
        if (Left.Count>=1)
        {
            for (int i = 0; i < Left.Count; i++)
            {
                num++;
                string[] data = Left[i].ToArray(',', true, true);
                SetRestraintgrop(restraintgrop, data[0], data[1], num, 1, null);
            }
        }
        if (Right.Count>=1)
        {
            for (int i = 0; i < Right.Count; i++)
            {
                num++;
                string[] data = Right[i].ToArray(',', true, true);
                SetRestraintgrop(restraintgrop, data[0], data[1], num, 2, null);
            }
        }
    }

    /// <param name="obj">预制体</param>
    /// <param name="s1">ke</param>
    /// <param name="s2">touke</param>
    /// <param name="type">1 left,2 right</param>
    public void SetRestraintgrop(GameObject obj,string s1,string s2,int id,int type,string s3=null)
    {
        GameObject go = Instantiate(obj);
        // With worldPositionStays false, the prefab keeps its local layout under this transform.
        go.transform.SetParent(transform,false);
        // (id - 1) * 80 turns the 1-based id into the banner's downward offset.
        go.GetComponent<RestraintShow>().init(type, s1,s2,(id-1)*80);
        listRestraint.Add(go.GetComponent<RestraintShow>());
    }

    /// <summary>
    /// Creates three sample banners half a second apart, with a random type from 1 to 4 and fixed
    /// head names; these are not added to listRestraint.
    /// </summary>
    private IEnumerator Restraint(GameObject ojb)
    {
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(0.5f);
            GameObject go = Instantiate(ojb);
            go.transform.SetParent(transform,false);
            go.GetComponent<RestraintShow>().init(Random.Range(1, 5), "agnes", "dana",i*80);
        }
    }
}
