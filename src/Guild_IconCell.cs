/*
 * Displays a guild icon as a quality frame plus picture. The icon comes either from an id looked
 * up in base_guild_icon or from a row already loaded. When the id is not found, vo becomes null
 * and the previous images stay.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 工会图标
/// </summary>
public class Guild_IconCell : MonoBehaviour {

	[SerializeField]Image cellParent;
	[SerializeField]Image imgQuality;
	[SerializeField]Sprite[] qualitySprite;

	
	Base_guildIcon vo;
	void Awake (){

	}
	void Start () {


	}
	
	public void setData(int baseID){
		vo = Singleton.Instance.DBH.SelectFirstDB<Base_guildIcon>("base_guild_icon","id="+baseID);
		updataUI();
	}

	public void setData(Base_guildIcon _vo){
		vo = _vo;
		updataUI();
	}


	private void updataUI(){
		if(vo == null){
			return;
		}
		// quality indexes qualitySprite directly and must be in range.
		imgQuality.sprite = qualitySprite[vo.quality] ;
		DataPort.func.IconGuild(cellParent,vo.urlPic.ToString());
	}
	
	protected void OnDestroy(){
	}
	
	
}
