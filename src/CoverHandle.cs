/*
 * Keeps this object's active state matched to GameConfig.playCoverLogo, setting it on Awake and
 * each frame the cached value differs.
 */
using UnityEngine;

public class CoverHandle : MonoBehaviour
{
    private bool playCoverLogo;
    

    void Awake()
    {
        playCoverLogo = GameConfig.playCoverLogo;
        gameObject.SetActive(playCoverLogo);
    }
	// Update is called once per frame
	void Update ()
	{
	    if (playCoverLogo != GameConfig.playCoverLogo)
	    {
            playCoverLogo = GameConfig.playCoverLogo;
            gameObject.SetActive(playCoverLogo);

        }

	}
}
