/*
 * Shows action as current/max, gold and spar on a pre-fight top bar, refreshing in Awake and on
 * every user change. Its buttons open the action, gold and charge panels, the last two under the
 * CanvasFront-tagged object.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReadyFightTop : MonoBehaviour 
{
	// Use this for initialization
	void Awake () 
    {
        DataPort.user.onValueChanged += upDataUI;
        upDataUI(null);

        instances = this;
	}

    [SerializeField]
    private Text txt_actionP;

    [SerializeField]
    private Text txt_goldP;

    [SerializeField]
    private Text txt_sparP;

    public static ReadyFightTop instances = null;


    void Start()
    {


    }

    void upDataUI(User user)
    {
        txt_actionP.text = DataPort.user.data.action.ToString()+"/"+DataPort.BaseInit.actionMax;
        txt_goldP.text = Func.NumAddUint(DataPort.user.data.gold);
        txt_sparP.text = Func.NumAddUint(DataPort.user.data.spar);
        
    }

    public void ClickAddAction()
    {
        new AddAction();
    }
    public void OnClickGold()
    {
        MainController.OpenUI("GoldPointing", GameObject.FindWithTag("CanvasFront"));
    }
    public void OnClickSpar()
    {
        MainController.OpenUI("Charge", GameObject.FindWithTag("CanvasFront"));
    }
    private void OnEnter()
    {
        
    }
    /// <summary>
    /// Clears the static instance and removes the user handler added in Awake.
    /// </summary>
    void OnDestroy()
    {
        instances = null;
        DataPort.user.onValueChanged -= upDataUI;
    }
}
