/*
 * Shows at most one star overlay for a star's type and value. On Awake it applies the type and
 * value set in the inspector, and setStarType can be called again later to switch them.
 */
using UnityEngine;

public class OneStar : MonoBehaviour {

    [SerializeField]
    private GameObject starNormal;
    [SerializeField]
    private GameObject starW1;
    [SerializeField]
    private GameObject starW2;
    [SerializeField]
    private GameObject starG1;
    [SerializeField]
    private GameObject starG2;

    /// <summary>
    /// Type codes compared against the type argument of setStarType.
    /// </summary>
    public static int TYPE_NORMAL = 0;
    public static int TYPE_SILVER = 1;
    public static int TYPE_Gold = 2;

    [SerializeField]
    private int typeCurrent = 0;
    [SerializeField]
    private int _value = 1;

    void Awake ()
    {
        setStarType(typeCurrent, _value);
    }

    public void setStarType(int type, int  value)
    {
        // All four overlays are hidden first, so a later call never leaves an earlier overlay
        // visible.
        starW1.gameObject.SetActive(false);
        starW2.gameObject.SetActive(false);
        starG1.gameObject.SetActive(false);
        starG2.gameObject.SetActive(false);

        // Normal type shows no overlay, and so does an unknown type or a silver or gold type with
        // a value other than 1 or 2.
        if (type == TYPE_NORMAL)
        {
            return;
        }
        if (type == TYPE_SILVER)
        {
            if (value == 1)
            {
                starW1.gameObject.SetActive(true);
                return;
            } else  if (value == 2)
            {
                starW2.gameObject.SetActive(true);
                return;
            }
        } else if (type == TYPE_Gold)
        {
            if (value == 1)
            {
                starG1.gameObject.SetActive(true);
                return;
            }
            else if (value == 2)
            {
                starG2.gameObject.SetActive(true);
                return;
            }
        }
    }
    
}
