/*
 * Shows one floating tooltip with a title and content at a given position, loading its prefab from
 * an asset bundle once and caching it in res. Show stores the data statically and instantiates the
 * prefab, relying on the new object's Awake to set instance so that UpdateUI can fill it. Hide
 * sets isDestroy and destroys the instance, whose OnDestroy clears instance again. A short delay
 * later the background is sized and kept inside the canvas, and only then is its alpha set to 1.
 */
using UnityEngine;
using UnityEngine.UI;
using ProtoBuf;

public class TipBriefVO
{
	public Vector3 position;
	public string title = string.Empty;
	public string content = string.Empty;

	public TipBriefVO(string _title, string _content, Vector3 _pos)
	{
		title = _title;
		content = _content;
		position = _pos;
	}
}

public class TipBrief : MonoBehaviour
{
	[SerializeField]
	private Text txtTitle;
	[SerializeField]
	private Text txtContent;
	[SerializeField]
	private RectTransform rectBg;
	[SerializeField]
	private GameObject main;

	// -- ***** -- 
	// Private
	// -- ***** -- 
	private Vector3 posFrame;
	// -- ***** -- 


	// -- ***** -- 
	// Public
	// -- ***** -- 
	public static GameObject res;
	// -- ***** -- 

	private static bool isDestroy = false;

	// -- ***** -- 
	// Singleton
	// -- ***** -- 
	public static TipBrief instance = null;

	private void Awake()
	{
		instance = this;
	}
	// -- ***** -- 

	public void UpdateUI()
	{
		txtTitle.text = Data.title;
		txtContent.text = Data.content;
		posFrame = Data.position;
		rectBg.position = posFrame;
		rectBg.AddAnchorPositionY(44);
		//delay to next frame
		Invoke("UpdateUIBgRect", 0.05f);
	}

	void UpdateUIBgRect()
	{
		var sizeDalta = rectBg.sizeDelta;
		// Height follows the laid-out content text plus 84 units of padding; the delay before this
		// call gives the text time to resize.
		sizeDalta.y = txtContent.rectTransform.sizeDelta.y + 84;
		rectBg.sizeDelta = sizeDalta;

		var anchorPos = rectBg.anchoredPosition;
		var canvas = GetComponentInParent<Canvas>();
		var sizeDalta_Canvas = canvas.transform.rectTransform().sizeDelta;

		// Keeps the box inside the canvas on each axis. For example, a box 400 wide on a 1080-wide
		// canvas at x = -400 overflows on the left (200 + 400 > 540) and moves to x = -340.
		if (sizeDalta.x / 2 - anchorPos.x > sizeDalta_Canvas.x / 2)
		{
			anchorPos.x = sizeDalta.x / 2 - sizeDalta_Canvas.x / 2;
			rectBg.anchoredPosition = anchorPos;
		}
		else if (sizeDalta.x / 2 + anchorPos.x > sizeDalta_Canvas.x / 2)
		{
			anchorPos.x = sizeDalta_Canvas.x / 2 - sizeDalta.x / 2;
			rectBg.anchoredPosition = anchorPos;
		}


		if (sizeDalta.y / 2 - anchorPos.y > sizeDalta_Canvas.y / 2)
		{
			anchorPos.y = sizeDalta.y / 2 - sizeDalta_Canvas.y / 2;
			rectBg.anchoredPosition = anchorPos;
		}
		else if (sizeDalta.y / 2 + anchorPos.y > sizeDalta_Canvas.y / 2)
		{
			anchorPos.y = sizeDalta_Canvas.y / 2 - sizeDalta.y / 2;
			rectBg.anchoredPosition = anchorPos;
		}

		mainView();
	}

	void mainView(float value = 1)
	{
		main.GetComponent<CanvasGroup>().alpha = value;
	}

	private static TipBriefVO Data;

	public static void Show(Transform _parent, TipBriefVO vo)
	{
		Data = vo;
		 
		// While a tip is already shown, only Data is replaced and no second tip is created.
		if(instance != null) return;
		isDestroy = false;

		if (res == null)
		{
			AppLoad.LoadAsset("town/ui", "TipBrief", () =>
			{
				res = LoadManager.GetBundleAsset<GameObject>("town/ui", "TipBrief");
				// Hide may have run while the bundle was loading; in that case the prefab is
				// cached but not instantiated.
				if (isDestroy) 
					return;
				var go = Instantiate(res);

				var go_trans = go.transform;

				go_trans.SetParent(_parent, false);
				instance.UpdateUI();
			});

			return;
		}

		var go_tmp = Instantiate(res);

		var go_trans_tmp = go_tmp.transform;

		go_trans_tmp.SetParent(_parent, false);
		instance.UpdateUI();
	}

	public static void Hide()
	{
		isDestroy = true;

		if(instance == null) return;

		Data = null;
		Destroy(instance.gameObject);
	}

	void OnDestroy()
	{
		mainView(0);
		if(IsInvoking("UpdateUIBgRect"))
			CancelInvoke("UpdateUIBgRect");
		instance = null;
	}
	//-------------------------------------------------------------
}
