/*
 * Window that shows a single snatch plan on its own: on each UpdateUI it puts an
 * ActivityPlanPanelSnatch under the content node, passes it the window's Base_plan data and sizes
 * the title background to the plan name.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ActivitySingleSnatchController : UIViewController<Base_plan> {
	[SerializeField] private Transform content;//夺宝存放底部
	[SerializeField] private GameObject pref;//夺宝设置底部
	[SerializeField] private ActivityPlanPanelSnatch snatch;//夺宝底部界面
	[SerializeField] private Text txt_title;
	[SerializeField] private RectTransform titleBg;
	void Start () {
	
	}

	void Update () {
	
	}

	protected override void OnAfterShow() {
		base.OnAfterShow();
	}

	protected override void OnBeforeShow() {
		base.OnBeforeShow();
	}

	public override void UpdateUI() {
		base.UpdateUI();
		// A new copy of the prefab is made on every UpdateUI; its component is taken only when no
		// snatch panel is assigned yet.
		var ins = Instantiate(pref);
		//如果底部对象实例为空，则获取夺宝底部接口对象上的对应实例
		if (snatch == null) {
			snatch = ins.GetComponent<ActivityPlanPanelSnatch>();
		}
		snatch.transform.SetParent(content, false);
		snatch.setData(Data);
		txt_title.text = Data.name;
		// Width grows 48 per character plus 40; e.g. a 5-character name gives 280.
		titleBg.SetWdith(Data.name.Length * 48 + 40);

	}

	public void OnClickClose() {
		MainController.CloseUI("ActivitySingleSnatch", false);
	}
    //销毁
	void OnDestroy() {
		// The snatch panel's object is destroyed along with the window.
		if (snatch != null) {
			Destroy(snatch.gameObject);
		}
	}
}
