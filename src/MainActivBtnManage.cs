/*
 * Holds references to two button objects and a container. Start calls init, whose body is empty,
 * so the component does nothing at runtime.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class MainActivBtnManage : MonoBehaviour
{
	[SerializeField]
	private GameObject btnServer;
	[SerializeField]
	private GameObject btnActiv;

	[SerializeField]
	private Transform container;

	
	// Use this for initialization
	void Start ()
	{
        init();
    }

	private void init(){
	}
}
