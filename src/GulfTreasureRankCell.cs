/*
 * Fills one ranking row from a GulfTreasureRankVo and the rank given by the list. Ranks 1 to 3 get
 * their own medal and background sprite, and rank 1 also shows the picture of base title 61. Any
 * other rank shows the number text with the fourth background.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class GulfTreasureRankCell : MonoBehaviour {
	[SerializeField]
	private Image rankImg;

	[SerializeField]
	private Image rankImg1;

	[SerializeField]
	private Image rankBgImg;

	[SerializeField]
	private Text txtName;
	[SerializeField]
	private Text txtLv;

	[SerializeField]
	private Text txtFight;

	[SerializeField]
	private Text txtNum;

	[SerializeField]
	private Text txtPoint;

	[SerializeField]
	private GameObject point;

	[SerializeField]
	private Sprite[] spRanks;

	[SerializeField]
	private Sprite[] spBgs;

	[SerializeField]
	private Image imgTitle;

	private GulfTreasureRankVo data;
	private int rank;
	public Action<GulfTreasureRankVo> onClick;

	public void SetData(GulfTreasureRankVo data,int _rank,Action<GulfTreasureRankVo> _onClick){
		this.data = data;
		this.rank = _rank;
		gameObject.SetActive(true);

		txtName.text = data.name;
		txtLv.text = Language.Get(36006,null,'#') + data.lv;
		// Shows oldIntegral unless it is -1, the value left when the reply lacked it; in that case
		// it falls back to integral.
		txtFight.text = Language.Get(36007,null,'#') + (data.oldIntegral == -1 ? data.integral : data.oldIntegral);
		txtNum.text = _rank.ToString();
		txtPoint.text = data.point.ToString();
		// The point badge is hidden when point is "0".
		point.SetActive(!data.point.Equals("0"));
		rankImg.gameObject.SetActive(true);
		rankImg1.gameObject.SetActive(false);
		txtNum.gameObject.SetActive(false);
		imgTitle.gameObject.SetActive(false);
		switch(_rank){
		case 1:
			rankImg.sprite = spRanks[0];
			rankBgImg.sprite = spBgs[0];
			rankImg.SetNativeSize();
			Base_title baseTitle = DataPort.title.GetBaseTitle.Find(p=>p.id == 61);
			imgTitle.gameObject.SetActive(true);
			imgTitle.sprite = LoadManager.GetBundleAsset<Sprite>("icon/title",baseTitle.urlPic);
			break;
		case 2:
			rankImg.sprite = spRanks[1];
			rankBgImg.sprite = spBgs[1];
			rankImg.SetNativeSize();
			break;
		case 3:
			rankImg.sprite = spRanks[2];
			rankBgImg.sprite = spBgs[2];
			rankImg.SetNativeSize();
			break;
		default:
			rankImg.gameObject.SetActive(false);
			rankImg1.gameObject.SetActive(true);
			txtNum.gameObject.SetActive(true);
			rankBgImg.sprite = spBgs[3];
			break;
		}
		// Only the callback from the first SetData is kept, so a reused cell keeps its original
		// handler.
		if(onClick == null){
			onClick = _onClick;
		}
	}

	public void OnClick(){
		onClick(this.data);
	}

	void OnDestroy(){
		onClick = null;
	}
}
