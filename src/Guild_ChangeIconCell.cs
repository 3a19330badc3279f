/*
 * One cell in the icon picker. It shows the quality frame, description and picture, and marks the
 * currently selected icon. It enables clicking only when the icon is unlocked. A click passes the
 * icon id to the callback supplied by setData.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 行会更换图标cell
/// </summary>
public class Guild_ChangeIconCell : MonoBehaviour {

	[SerializeField]Image cellParent;
	[SerializeField]Image imgQuality;
	[SerializeField]Sprite[] qualitySprite;
	[SerializeField]GameObject selectFx;
	[SerializeField]Image iconTick;
	[SerializeField]Button btn;
	[SerializeField]Text txt_info;
	[SerializeField]GameObject noObj;
	Base_guildIcon vo;
	int selectID;
	System.Action<int> clickCB;
	/// <summary>
	/// isAwake stays true until Start has drawn once. A setData call before then only stores
	/// values, and Start renders them.
	/// </summary>
	bool isAwake = true;
	void Awake (){
		
	}
	void Start () {
		updataUI();
		isAwake = false;
	}
	
	public void setData(Base_guildIcon _vo,int _selectID,System.Action<int> _clickCB){
		vo = _vo;
		selectID = _selectID;
		clickCB = _clickCB;
		if(!isAwake){
			updataUI();
		}
	}


	private void updataUI(){
		if(vo == null){
			return;
		}
		// quality indexes qualitySprite directly, so it must be a valid index into the serialized
		// array.
		imgQuality.sprite = qualitySprite[vo.quality];
		txt_info.text = vo.info == null ? string.Empty :vo.info;
		btn.interactable = true;
		if(selectID ==vo.id){
			btn.interactable = false;
			selectFx.gameObject.SetActive(true);
			iconTick.gameObject.SetActive(true);
		}else{
			selectFx.gameObject.SetActive(false);
			iconTick.gameObject.SetActive(false);
		}

		// The unlock check runs after the selection check and assigns interactable again in every
		// branch.
		if(DataPort.guild.userGuild != null){
			// Type 0 icons unlock by guild level; for example, an icon with lv 3 is locked in a
			// level 2 guild. Other types unlock by the level of the guild science with the same
			// type.
			if(vo.type == 0){
				if(vo.lv > DataPort.guild.userGuild.lv){
					btn.interactable = false;
				}else{
					btn.interactable = true;
				}
			}else{
				User_guild_science data = DataPort.guild.userGuild.GetUserGuildScience(vo.type);
				btn.interactable = data.lv >= vo.lv;
			}
		}else{
			// Without a guild, as during creation, only type 0 level 1 icons can be picked.
			btn.interactable = (vo.type == 0 && vo.lv ==1);
		}
		// The lock marker shows whenever the button ends up disabled.
		noObj.gameObject.SetActive(!btn.interactable);
		DataPort.func.IconGuild(cellParent,vo.urlPic.ToString());
	}

	public void OnClickThis(){
		if(clickCB != null){
			clickCB(vo.id);
		}
	}
	
	protected void OnDestroy(){
	}
	


}
