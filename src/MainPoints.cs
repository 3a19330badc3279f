/*
 * Registers itself as a static instance and converts named anchor transforms into positions in the
 * main canvas's local space. Anchors are found by a name fragment, and a zero vector is returned
 * when none matches.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MainPoints : MonoBehaviour 
{
    [SerializeField]
    private Transform[] points;

    public static MainPoints instances;
	// Use this for initialization
	void Awake () 
    {
        instances = this;
	}
	
	void Start () 
    {	

	}

    /// <summary>
    /// 获取点位置，并转化为
    /// </summary>
    /// <param name="baseData"></param>
    public Vector2 getPoint(Base_openFunc baseData)
    {
        Vector2 refVal = new Vector2();
        string _name = string.Empty;

        // The loop does not stop at a match, so the last point whose name contains tweenTo wins.
        for (int i = 0; i < points.Length;i++ )
        {
            _name = points[i].gameObject.name;
            if (_name.Contains(baseData.tweenTo))
            {
                refVal = changPoint(points[i]);
            }
        }
        return refVal;
    }

    public Vector2 getPoint(string str)
    {
        Vector2 refVal = new Vector2();
        string _name = string.Empty;
        // Unlike the overload above, this skips null points and returns the first match.
        for (int i = 0; i < points.Length; i++)
        {
            if (points[i] == null)
                continue;
            _name = points[i].gameObject.name;
            if (_name.Contains(str))
            {
                refVal = changPoint(points[i]);
                return refVal;
            }
        }
        return refVal;
    }

    private Vector2 changPoint(Transform target)
    {
        Vector2 localPoint;
        Canvas cavas = UIController.instance.canvasMain;
        // The world position is taken to screen space through the UI camera, then into the canvas
        // rect using the canvas's own world camera.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(cavas.transform as RectTransform, UIController.instance.cameraUI.WorldToScreenPoint(target.transform.position), cavas.GetComponent<Canvas>().worldCamera, out localPoint);
        return new Vector2(localPoint.x, localPoint.y);  
    }

    void OnDestroy()
    {
        instances = null;
    }
}
