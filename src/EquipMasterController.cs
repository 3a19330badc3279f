/*
 * On showing, switches the tab controller to its first tab and shows the strengthen content view.
 */
using UnityEngine;
using UnityEngine.UI;

public class EquipMasterController : UIViewController
{
	[SerializeField]
	TabController tabController;

	void Start()
	{
		
	}

	void Update()
	{

	}

	protected override void OnAfterShow()
	{
		base.OnAfterShow();

		tabController.OnSwitchTab(0);
		//默认打开强化界面
		UIViewSwitcher.SetState("StrengeContent", ViewState.Show);
	}
}
