/*
 * A component holding a top cell and a member show cell reference, with click handlers for liking,
 * ranking and closing.
 */
using UnityEngine;
using GuildFightUI;
using LitJson;

public class GuildFightListShow : MonoBehaviour {
    [SerializeField]
    GuildFightTopCell topcell;
    [SerializeField]
    GuildFightMenberShowCell cellRes;
	void Start () {
	
	}

  

  
    public void onClickMyGood()
    {
    }
    public void onClickRank()
    {
    }
    public void OnClickClose()
    {
    }
}
