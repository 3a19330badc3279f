/*
 * Shows the activation state of one artifact's specs and sends the request that activates the
 * selected one. SetData stores the artifact, splits its base spec list, picks a starting point
 * with GetPointIndex and hooks the matching SuperEquipPoint so that clicks come back through
 * SelectPoint. UpdateUI then loads the spec row for the selected point, fills the texts and
 * button, and refreshes red dots. OnClickActivity calls the server and, on reply, plays effects
 * and refreshes the shared red messages. Init must run before SetData, because SetData indexes the
 * points array.
 */
using UnityEngine;
using LitJson;
using UnityEngine.UI;
using System;
using DarkTonic.MasterAudio;

public class SuperEquipActivity : MonoBehaviour {
	public static SuperEquipActivity Instance;
	
	[SerializeField]
	private Text txtInfoOnly;

	[SerializeField]
	private Text txtInfo;

	private SuperEquipPoint[] superEquipPoints;

	[SerializeField]
	private Image tick1;
	[SerializeField]
	private Image tick2;

	[SerializeField]
	private Button btnActivity;
	[SerializeField]
	private Text txtActivity;

	[SerializeField]
	private GameObject effSuperEquipSoulUp;

	private User_artifact user_artifact;
	private Base_artifact_spec baseArtifactSpec;

	private int curSelectPoint;
	private string[] baseSpec;

	void Awake()
	{
		Instance = this;
	}
	void OnDestroy()
	{
		Instance = null;
	}
	public void Init(SuperEquipPoint[] superEquip)
	{
		superEquipPoints = superEquip;
	}
	
	public void SetData(User_artifact _user_artifact, bool isShow)
	{
		this.gameObject.SetActive(isShow);
		if(!isShow)
		{
			return;
		}
		user_artifact = _user_artifact;
		baseSpec = user_artifact.BaseArtifact.spec.ToArray(',');
		curSelectPoint = GetPointIndex();
		// aid is used as a 1-based position in the points array, so aid 1 uses element 0.
		superEquipPoints[user_artifact.aid - 1].callBack = SelectPoint;
		superEquipPoints[user_artifact.aid - 1].SetData(user_artifact, curSelectPoint);
		UpdateActivity();
	}

	private void UpdateActivity()
	{
		UpdateUI();
		
		txtInfo.text = Language.Get(10005, new string[] {
			user_artifact.BaseArtifact.ListAward[0].ToString(),
			user_artifact.BaseArtifact.ListAward[1].ToString(),
			user_artifact.BaseArtifact.ListAward[2].ToString(),
			user_artifact.BaseArtifact.ListAward[3].ToString()
		});

		int num = DataPort.artifact.GetActivityNum(user_artifact.aid);
		// ListAward needs at least four entries. tick1 compares against entry 0 and tick2 against
		// entry 2; for example, num 5 with entries 3 and 6 there shows only tick1.
		tick1.gameObject.SetActive(num >= user_artifact.BaseArtifact.ListAward[0] );
		tick2.gameObject.SetActive(num >= user_artifact.BaseArtifact.ListAward[2] );
	}

	private void UpdateUI()
	{
		int specId;
		// A failed parse leaves specId at 0 for the lookup.
		int.TryParse(baseSpec[curSelectPoint], out specId);
		baseArtifactSpec = Singleton.Instance.DBH.SelectFirstDB<Base_artifact_spec>("base_artifact_spec", "id = "+specId, string.Empty);
		
		Property property = new Property();
		
		int curNum = DataPort.artifact.GetArtifactSpecNum(baseArtifactSpec.tipType);
		
		// When the open text has a "#" placeholder, the count is capped at param, so 7 against a
		// param of 5 is shown as "5/5".
		if(baseArtifactSpec.open.Contains("#"))
		{
			curNum = curNum > int.Parse(baseArtifactSpec.param.ToString()) ? int.Parse(baseArtifactSpec.param.ToString()) : curNum;
		}
		
		
		
		// A non-empty spec_role selects the role stats and text; otherwise the pet stats and text
		// are used.
		if(baseArtifactSpec.spec_role != null && !baseArtifactSpec.spec_role.Equals(string.Empty))
		{
			property.InitValueFromJson(baseArtifactSpec.spec_role);
			txtInfoOnly.text = Language.Get(10006, new string[]{
				property.ToStringArray("+", false).ToString(string.Empty),
				baseArtifactSpec.open.Replace("#", curNum + "/" + baseArtifactSpec.param)
			});
		}
		else
		{
			property.InitValueFromJson(baseArtifactSpec.spec_pet);
			txtInfoOnly.text = Language.Get(10007, new string[]{
				property.ToStringArray("+", false).ToString(string.Empty),
				baseArtifactSpec.open.Replace("#", curNum + "/" + baseArtifactSpec.param)
			});
		}
		

		// Only the point at aid - 1 stays visible.
		for(int i=0, j=superEquipPoints.Length; i<j; i++)
		{
			if(i == (user_artifact.aid - 1))
			{
				superEquipPoints[i].gameObject.SetActive(true);
			}
			else
			{
				superEquipPoints[i].gameObject.SetActive(false);
			}
		}

		// Spec value 0 below level 2, and any state at level 2 or above, grey the button. Only
		// value 1 below level 2 passes false to SetGrey and shows the activate text.
		if(int.Parse(user_artifact.spec[curSelectPoint]) == 0 && user_artifact.lv < 2)
		{
			btnActivity.gameObject.SetGrey(true, true, true);
			txtActivity.text = Language.Get(10004);

		}
		else if(int.Parse(user_artifact.spec[curSelectPoint]) == 1 && user_artifact.lv < 2)
		{
			btnActivity.gameObject.SetGrey(false, true, true);
			txtActivity.text = Language.Get(10002);
		}
		else
		{
			btnActivity.gameObject.SetGrey(true, true, true);
			txtActivity.text = Language.Get(10008);
		}
		
		UpdateRedMessage();
	}
	
	private void UpdateRedMessage()
	{
		if(user_artifact != null)
		{
			bool r1 = DataPort.artifact.IsCheckCurArtifactActivity(user_artifact.aid);
			
			SuperEquipController.instance.UpdateRedActive(1, r1);
			
			DataPort.redMessage.UpdateMessageByName("artifact/active", null);
			DataPort.redMessage.UpdateMessageByName("artifact", null);
		}
	}

	private int GetPointIndex()
	{
		int tempIndex = 0;
		//select
		string strSpec = string.Join(",", user_artifact.spec);
		int curSelect = -1;

		// Prefers the first spec marked "1", then the first marked "0", and otherwise point 0. For
		// example, specs "2","1","0" join to "2,1,0", which gives curSelect 1 and index 1.
		if(strSpec.Contains("1"))
		{
			curSelect = 1;
		}
		else if(strSpec.Contains("0"))
		{
			curSelect = 0;
		}
		if(curSelect != -1)
		{
			for(int i=0, j=user_artifact.spec.Length; i<j; i++)
			{
				if(int.Parse(user_artifact.spec[i]) == curSelect)
				{
					tempIndex = i;
					break;
				}
			}
		}
		
		return tempIndex;
	}
	
	private void SelectPoint(int obj)
	{
		// Point clicks are ignored while this panel is hidden.
		if(this.gameObject.activeSelf)
		{
			curSelectPoint = obj;
			UpdateUI();
		}
	}
	
	public void OnClickActivity()
	{
		// Only a spec marked 1 sends the request; any other value does nothing.
		if(int.Parse(user_artifact.spec[curSelectPoint]) == 1)
		{
			JsonData jd = new JsonData();
			jd["aid"] = user_artifact.aid;
			jd["num"] = curSelectPoint;
			
			// Captured before the request, so the effect attaches to the point of the artifact
			// shown at click time.
			Transform parentTra = superEquipPoints[user_artifact.aid - 1].PointObj().transform;
			
			SocketController.api("Artifact.add_artifact_spec", jd, delegate(JsonData data) {
				
				if(!SuperEquipController.instance.isUpdatePetFight)
				{
					// This flag makes SuperEquipController refresh all user pets when it is
					// destroyed.
					SuperEquipController.instance.isUpdatePetFight = true;
				}
				DataPort.pet.UpdateFormationFight();
				
				WeakTip.onClickBtnNext(this, "SuperEquipActivBtn");
				
				GameObject go = ObjectPoolManager.Spawn(effSuperEquipSoulUp);
				go.layer = 12;
				go.transform.parent = parentTra;
				go.transform.localPosition = new Vector3(0f, 6f, 31f);
				go.transform.localScale = new Vector3(40f, 40f, 40f);
				// The pooled effect is returned after 1.5 seconds.
				go.AddComponent<ObjectDestroyInPool>().delayTime = 1.5f;
				
				MasterAudio.PlaySound("HeroExpUp");
				
				DataPort.redMessage.UpdateMessageByName("artifact/wish", null);
				DataPort.redMessage.UpdateMessageByName("artifact/upgrade", null);
				DataPort.redMessage.UpdateMessageByName("artifact/input", null);
				DataPort.redMessage.UpdateMessageByName("artifact/active", null);
				DataPort.redMessage.UpdateMessageByName("artifact", null);
				
			}, true);
		}
	}

}
