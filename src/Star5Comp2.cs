/*
 * Shows a number of stars by activating the first value objects in starArr and hiding the rest.
 * This runs once in Awake and again on each setNum.
 */
using UnityEngine;
using UnityEngine.UI;
public class Star5Comp2 :MonoBehaviour
{
    [SerializeField]
    private GameObject[] starArr;
    public int value = 5;
    void Awake()
    {
        setVisibleStar();
    }
    public void setNum( int _num) 
    {
        value = _num;
        setVisibleStar();
    }
    void OnValidate()
    {

    }
    private void setVisibleStar()
    {
        // Everything is hidden first, so lowering the count turns off the stars above it.
        setActiveArr(starArr.Length, false);
        setActiveArr(value,true);
    }
    public void setActiveArr(int index,bool isShow) 
    {
        // Indices past the array are skipped. A count above starArr.Length shows every star, and
        // zero or a negative count shows none.
        for (int i = 0; i < index; i++)
        {
            if (i >= starArr.Length)
            {
                continue;
            }
            starArr[i].gameObject.SetActive(isShow);


        }
    }
}
