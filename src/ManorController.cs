using UnityEngine;
using LitJson;

/// <summary>
/// Empty component; it does nothing at run time.
/// </summary>
public class ManorController : MonoBehaviour 
{


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

   
}
