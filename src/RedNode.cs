/*
 * Shows or hides red-dot markers on a UI object in response to a named notice. On Awake it
 * registers OnNewUpdate with DataPort.redMessage under noteName, and OnDestroy removes that
 * listener. Markers come from the serialized red array or, when that array is empty, from one
 * pooled instance spawned on the first update and placed at the privot offset. A click can call up
 * to three redMessage methods, chosen by three serialized flags.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;


public class RedNode : MonoBehaviour, IPointerClickHandler
{
	[SerializeField]
	private GameObject[] red;
	private bool isTip;

	public string noteName = string.Empty;

	[SerializeField]
	private bool ckeckFirstEnter = false;
	[SerializeField]
	private bool firstEnterSet = false;
	[SerializeField]
	private bool clickOnce = false;
	private bool isLoaded = false;
	[SerializeField]
	private bool clickAfterUpdate = false;

	[SerializeField]
	private Vector2 privot = new Vector2(50, 43);

	public string data = string.Empty;

	private List<GameObject> loadRed = new List<GameObject>();

	[SerializeField]
	private bool needRed = true;

	void Awake()
	{
		OnAwake();
	}

	/// <summary>
	/// Shared by every RedNode; -1 means the pool of red prefabs has not been created yet.
	/// </summary>
	private static int poolID = -1;

	/// <summary>
	/// Loads the red prefab and builds a pool of 10 only on the first call, while poolID is still
	/// -1.
	/// </summary>
	public static void CreatePool()
	{
		if (poolID == -1)
		{
			GameObject red = LoadManager.GetBundleAsset<GameObject>("town/ui", "red");
			poolID = ObjectPoolManager.CreatePool(red, 10);
		}
	}

	protected virtual void OnAwake()
	{
		// Passing 1 registers the listener; OnDestroy passes -1 with the same name and handler.
		// With firstEnterSet, an update is requested at once and SetDicOneHasRed is then called
		// with -1.
		DataPort.redMessage.HandlerNodeListener(noteName, OnNewUpdate, 1);
		if (firstEnterSet)
		{
			DataPort.redMessage.UpdateMessageByName(noteName);
			DataPort.redMessage.SetDicOneHasRed(noteName, -1);
		}
	}

	void Start()
	{

	}

	protected virtual void Request()
	{
		DataPort.redMessage.UpdateMessageByName(noteName);
	}

	void Update()
	{

	}

	void OnDestroy()
	{
		DataPort.redMessage.HandlerNodeListener(noteName, OnNewUpdate, -1);
		if (loadRed != null)
		{
			foreach (GameObject go in loadRed)
			{
				ObjectPoolManager.Unspawn(go);
			}
			loadRed.Clear();
		}
		loadRed = null;
	}

	/// <summary>
	/// Returns early when needRed is off or the component is disabled; UpdateNew(false) relies on
	/// this order by calling here before it disables the component. With an empty red array, the
	/// first call spawns one pooled marker, and isLoaded is set even if the spawn yields no
	/// RectTransform, so the spawn is tried only once.
	/// </summary>
	void OnNewUpdate(bool value, int index)
	{
		CreatePool();
		if (!needRed)
		{
			return;
		}
		if (enabled == false)
		{
			return;
		}
		isTip = value;
		if (red.Length == 0)
		{
			if (loadRed.Count == 0 && !isLoaded)
			{
				var redInstance = ObjectPoolManager.Spawn(poolID).transform as RectTransform;
				if (redInstance != null)
				{
					redInstance.transform.SetParent(transform, false);
					redInstance.transform.localPosition = Vector3.zero;
					redInstance.rectTransform().SetAnchorPositionX(privot.x);
					redInstance.rectTransform().SetAnchorPositionY(privot.y);
					loadRed.Add(redInstance.gameObject);
					SetRedActive(index, value);
				}
				isLoaded = true;
			}
			else
			{
				SetRedActive(index, value);
			}
		}
		else
		{
			SetRedActive(index, value);
		}
	}

	public void UpdateNew(bool value)
	{
		if (value)
		{
			enabled = true;
			DataPort.redMessage.UpdateMessageByName(noteName);
		}
		else
		{
			OnNewUpdate(false, -1);
			enabled = false;
		}
	}

	/// <summary>
	/// Index -1 applies to every marker in both lists; any other index touches only the entry at
	/// that position in each list, when it is in range. Markers stay active and are shown or hidden
	/// through a scale of one or zero rather than through SetActive(false).
	/// </summary>
	void SetRedActive(int index, bool isActive)
	{
		if (index == -1)
		{
			foreach (GameObject go in red)
			{
				if (go == null)
				{
					continue;
				}
				if (!go.activeSelf)
				{
					go.SetActive(true);
				}

				go.transform.localScale = isActive ? Vector3.one : Vector3.zero;
			}
			foreach (GameObject go in loadRed)
			{
				if (go == null)
				{
					continue;
				}
				if (!go.activeSelf)
				{
					go.SetActive(true);
				}
				go.transform.localScale = isActive ? Vector3.one : Vector3.zero;
			}
		}
		else
		{
			if (index < red.Length && red[index] != null)
			{
				if (!red[index].activeSelf)
				{
					red[index].SetActive(true);
				}
				red[index].transform.localScale = isActive ? Vector3.one : Vector3.zero;
			}
			if (index < loadRed.Count && loadRed[index] != null)
			{
				if (!loadRed[index].activeSelf)
				{
					loadRed[index].SetActive(true);
				}
				loadRed[index].transform.localScale = isActive ? Vector3.one : Vector3.zero;
			}
		}
	}



	/// <summary>
	/// The three flags are checked independently, so one click can trigger any combination of the
	/// three calls.
	/// </summary>
	public void OnPointerClick(PointerEventData eventData)
	{
		if (ckeckFirstEnter)
		{
			DataPort.redMessage.SetPointerDownActive(noteName, false);
		}
		if (clickOnce)
		{
			DataPort.redMessage.SetPointerDownOneActive(noteName, false);
		}
		if (clickAfterUpdate)
		{
			DataPort.redMessage.OnRedNodeClick(noteName, data);
		}
	}
}
