/*
 * Lights at most one particle object to reflect the main mission status. It refreshes on Start,
 * OnEnable and every user or mission change. The handlers are added in Awake and removed in
 * OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMiddleBtn : MonoBehaviour 
{
    [SerializeField]
    GameObject[] particles;
    Image currimg;

    void Awake()
    {
        gameObject.SetActive(true);
        DataPort.mission.onValueChanged += Mission_onValueChanged;
        DataPort.user.onValueChanged += User_onValueChanged;
    }
    
	// Use this for initialization
	void Start () 
    {
        updataUI();
    }

    void User_onValueChanged(User obj){
        updataUI();
    }

    void Mission_onValueChanged(User_mission obj)
    {
        updataUI();
    }

    void OnEnable()
    {
        updataUI();
    }

    private void updataUI()
    {
        int type = MissionListController.MainMissionStatus();
        // Statuses 2, 3 and 4 map to particles 0, 1 and 2. Every other value turns all particles
        // off.
        if (type == 0 || type == 1 || type == 5)//关闭
        {
            setImg(-1);
            return;
        }
        else if (type == 2)//可完成任务
        {
            setImg(0);
        }
        else if (type == 3)//主线
        {
            setImg(1);
        }
        else if (type == 4)//每日任务
        {
            setImg(2);
        }else{
            setImg(-1);
        }

    }
    private void setImg(int index)
    {
        // Index -1 matches no slot, so every particle is deactivated.
        for (int i = 0; i < particles.Length; i++)
        {
            if (i == index)
            {
                particles[i].gameObject.SetActive(true);
            }
            else
            {
                particles[i].gameObject.SetActive(false);
            }
        }
    }

    void OnDestroy()
    {
        DataPort.mission.onValueChanged -= Mission_onValueChanged;
        DataPort.user.onValueChanged -= User_onValueChanged;
    }
}
