using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Info tip of a player clicked in the city. It closes itself when another UI opens.
/// </summary>
public class TipUserInfoCity : MonoBehaviour
{
	[SerializeField]
	Text txtName;
	[SerializeField]
	Text txtFight;

	TipUserInfoCityVo vo;

	public TipUserInfoCityVo Vo
	{
		get { return vo; }
		set
		{
			vo = value;
			UpdateUI();
		}
	}

	public void OnBeforeEnter()
	{
		Vo = UIViewPipeline.Get(UIViewName.TIP_USERINFOCITY) as TipUserInfoCityVo;
	}

	void UpdateUI()
	{
		if (vo == null)
		{
			return;
		}
		if (txtName != null)
		{
			txtName.text = vo.name;
		}
		if (txtFight != null)
		{
			// -1: no fighting power to show.
			txtFight.gameObject.SetActive(vo.fight != -1);
			txtFight.text = vo.fight.ToString();
		}
	}

	/// <summary>
	/// Closes the tip when it is open (another UI is being opened over the city).
	/// </summary>
	public static void CheckTipUserInfoCity()
	{
		if (UIViewManager.FindPanel(UIViewName.TIP_USERINFOCITY) != null)
		{
			MainController.CloseUI(UIViewName.TIP_USERINFOCITY);
		}
	}

	public void OnClose()
	{
		MainController.CloseUI(UIViewName.TIP_USERINFOCITY);
	}
}
