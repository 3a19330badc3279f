/*
 * Carries a ranking entry and its pet list to the ladder player info popup through UIViewPipeline;
 * remove drops both references.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class LadderPlayerInfoVo
{
    public Rank.RankingVo rvo;
    public List<User_pet> pets;
    public void setData(Rank.RankingVo rvo,List<User_pet> pets)
    {
        this.rvo = rvo;
        this.pets = pets;
    }
    void OnDestroy()
    {
        remove();
    }
    public void remove()
    {
        rvo = null;
        pets = null;
    }
}
