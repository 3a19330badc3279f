/*
 * Picks which of two child panels to show for an artifact: the activation panel (slot 0) while a
 * level-1 artifact still has specs to activate, and the disk panel (slot 1) otherwise. SetData
 * routes to OpenCurUI. OpenCurUI hides the other stored panel through CloseOtherPanel, builds the
 * needed panel from its prefab on first use, and passes it the artifact.
 */
using UnityEngine;
using LitJson;

public class SuperEquipADController : MonoBehaviour {

	public static SuperEquipADController Instance;


	public SuperEquipPoint[] superEquipPoint;

	[SerializeField]
	private GameObject pref_activity;

	[SerializeField]
	private GameObject pref_disk;

	[SerializeField]
	private RectTransform container;

	/// <summary>
	/// 神器激活面板
	/// </summary>
	private SuperEquipActivity superEquipAct;
	/// <summary>
	/// 神器转盘
	/// </summary>
	private SuperEquipDisk superEquipDisk;

	private GameObject[] panel;

	void Awake()
	{
		Instance = this;
		// Slot 0 holds the activation panel and slot 1 the disk panel, each only after it has been
		// created.
		panel = new GameObject[2];
	}
	public void SetData(User_artifact ua, bool isShow = false)
	{
		// A null artifact hides this whole controller and leaves the child panels as they are.
		if(ua == null)
		{
			this.gameObject.SetActive(false);
			return;
		}
		this.gameObject.SetActive(isShow);
		if(isShow)
		{
			if(ua.lv == 1)
			{
				if(DataPort.artifact.IsUserArtifactActivedAll(ua))
				{
					OpenCurUI(ua, isShow, 1);
				}
				else
				{
					OpenCurUI(ua, isShow, 0);
				}
			}
			else
			{
				OpenCurUI(ua, isShow, 1);
			}
		}
	}

	private void OpenCurUI(User_artifact ua, bool isShow = false, int index = 0)
	{
		// This runs before the lazy creation below, so a panel made in this call is not yet in the
		// array and keeps its instantiated state until its own SetData runs.
		CloseOtherPanel(index);
		if(index == 0)
		{
			if(superEquipAct == null)
			{
				GameObject go = Instantiate(pref_activity) as GameObject;
				superEquipAct = go.GetComponent<SuperEquipActivity>();
				superEquipAct.transform.SetParent(this.container, false);
				superEquipAct.Init(superEquipPoint);
				panel[0] = superEquipAct.gameObject;
			}
			superEquipAct.SetData(ua, isShow);
		}
		else
		{
			if(this.superEquipDisk == null)
			{
				GameObject go = Instantiate(pref_disk) as GameObject;
				superEquipDisk = go.GetComponent<SuperEquipDisk>();
				superEquipDisk.transform.SetParent(this.container, false);
				superEquipDisk.Init(superEquipPoint);
				panel[1] = superEquipDisk.gameObject;
			}
			superEquipDisk.SetData(ua, -1);
		}
	}

	private void CloseOtherPanel(int index)
	{
		// -1 is treated as slot 0, and -2 hides every stored panel.
		if(index == -1)
		{
			index = 0;
		}
		for(int i=0; i<panel.Length; i++)
		{
			GameObject go = panel[i];
			if(go != null)
			{
				if(index == -2)
				{
					go.SetActive(false);
				}
				else if(i != index)
				{
					go.SetActive(false);
				}
				else
				{
					go.SetActive(true);
				}
			}
		}
	}
	void OnDestroy()
	{
		Instance = null;
	}
}
