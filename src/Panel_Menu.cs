/*
 * Handles the menu panel. Its buttons open views after closing back to Menu. The W key opens
 * GM_Manage at most once per 3 seconds of server time. showPanel spawns the panel from Resources
 * under a given parent. ChangePlayTest and ChangeQuality each clone the btnSetting_Click button as
 * a sibling and rewire it to change a setting and show the result through txtChange, which both
 * share.
 */
using UnityEngine;
using UnityEngine.UI;

using LitJson;
using System;


using UnityEngine.SceneManagement;

public class Panel_Menu : MonoBehaviour
{
    private static GameObject _parent;

    [SerializeField]
    private GameObject move;
    private int timeCutrr = 0;

	private Text txtChange;
    void Awake()
    {
        
    }
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.W))
        {
            // For example, after opening at server time 100, a press at 102 gives 2 and is
            // ignored, while a press at 103 opens again. timeCutrr starts at 0, so the first press
            // opens unless curServerTime is below 3.
            if (Singleton.Instance.curServerTime - timeCutrr < 3) //每3秒只可以打开一次
            {
                return;
            }
            timeCutrr = Singleton.Instance.curServerTime;
            MainController.OpenUI("GM_Manage", UIController.instance.canvasFront.gameObject);

        }
    }
	public void OnClickBtn(string viewname)
	{
		object data = null;
		switch (viewname)
		{
			// DressUp and HeroUpgrade pass an argument to the opened view; Farm enters the farm
			// directly and skips the close and open below; any other name opens with null data.
			case "DressUp":
				data = DressUpPage.Dress;
				break;
			case "Farm":
				OnClickFarm();
				return;
			case "HeroUpgrade":
                data = DataPort.pet.GetRoleMain();
                break;
			default:
				break;
		}
		MainController.CloseUIToView("Menu");
		MainController.OpenUI(viewname, obj: data);
	}

	public void OnClickClose()
	{
		MainController.CloseUI("Menu");
	}
    public void OnClickFarm()
    {
        MainController.enterFarm();
    }
	public static void showPanel(GameObject _parent1)
    {
        // The parent is kept in a static field; if the prefab is missing, nothing is created.
        _parent = _parent1;
        GameObject prefab = Resources.Load<GameObject>("prefab/SystemUI/Panel_Menu");
        if (prefab)
        {
            GameObject go = Instantiate<GameObject>(prefab);
            go.transform.SetParent(_parent.transform, false);
        }
    }


    public void OnAfterShow()
    {
        DataPort.redMessage.UpdateAll();
    }

    void OnDestroy()
    {
    }

    private void ChangePlayTest()
    {
        GameObject objFirst = GameObject.Find("btnSetting_Click");
        GameObject gameObject = GameObject.Instantiate(objFirst);
        gameObject.transform.SetParent(objFirst.transform.parent, false);
        gameObject.name = "btnChangePlay_Click";
        Button btn = gameObject.GetComponent<Button>();
        txtChange = gameObject.GetComponentInChildren<Text>();

        UnityEngine.Events.UnityAction callfun = () =>
        {
            if (GameInfo.changePlayTest)
            {
                txtChange.text = "换人已开";
            }
            else
            {
                txtChange.text = "换人已关";
            }
        };
        callfun();


        // Replacing the event drops the listeners copied from the cloned button, so the clone runs
        // only the handler below.
        btn.onClick = new Button.ButtonClickedEvent();
        btn.onClick.AddListener(() => {

            GameInfo.changePlayTest = !GameInfo.changePlayTest;
            callfun();
        });
    }
    private void ChangeQuality()
    {
        GameObject objFirst = GameObject.Find("btnSetting_Click");
        GameObject gameObject = GameObject.Instantiate(objFirst);
        gameObject.transform.SetParent(objFirst.transform.parent, false);
        gameObject.name = "btnQuality_Click";
        Button btn = gameObject.GetComponent<Button>();
        txtChange = gameObject.GetComponentInChildren<Text>();

        UnityEngine.Events.UnityAction callfun = () =>
        {
            int qualitys = Func.SetScreenQuality(Func.screenQuality);

            switch (Func.screenQuality) {
                case 0:
                    txtChange.text = "高质量";
                    break;
                case 1:
                    txtChange.text = "中质量";
                    break;
                case 2:
                    txtChange.text = qualitys.ToString();
                    break;
                case 3:
                    txtChange.text = "低质量";
                    break;
            }
        };
        callfun();

        btn.onClick = new Button.ButtonClickedEvent();
        btn.onClick.AddListener(() => {

            // A click raises screenQuality by one through SetScreenQuality, and callfun then
            // applies the current level again. Levels 0, 1 and 3 get fixed text, level 2 shows the
            // returned value, and any other level keeps the old label.
            Func.SetScreenQuality(Func.screenQuality + 1);
            callfun();
        });
    }
}
