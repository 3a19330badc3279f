using UnityEngine;

/// <summary>
/// Full-screen layer that takes every touch while a request is pending (TipPort.ViewBlock and
/// ViewUnblock). One instance is kept and shown or hidden.
/// </summary>
public class Tip_Block : MonoBehaviour
{
	static Tip_Block instance;
	static bool isShow;

	void Awake()
	{
		instance = this;
		// Hide may come before the view has loaded.
		if (!isShow)
		{
			gameObject.SetActive(false);
		}
	}

	public static void Show(Transform parent)
	{
		isShow = true;
		if (instance != null)
		{
			instance.gameObject.SetActive(true);
			instance.transform.SetAsLastSibling();
			return;
		}
		UIViewSwitcher.LoadToState(parent, UIViewName.TIP_BLOCK, ViewState.Show);
	}

	public static void Hide()
	{
		isShow = false;
		if (instance != null)
		{
			instance.gameObject.SetActive(false);
		}
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}
}
