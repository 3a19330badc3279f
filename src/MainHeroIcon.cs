/*
 * Picks one of three portrait sprites once in Awake from the user's role id and sizes the image to
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainHeroIcon : MonoBehaviour 
{
    [SerializeField]
    private Image img;
    [SerializeField]
    private Sprite[] imgs;

	// Use this for initialization
	void Awake () 
    {
        if (DataPort.user.data.roleId == 1001)
        {
            img.sprite = imgs[0];
        }
        else if(DataPort.user.data.roleId == 3000)
        {
            img.sprite = imgs[1];
        }
        else
        {
            // Every other role id uses the third sprite.
            img.sprite = imgs[2];
        }
        img.SetNativeSize();
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}
