// Stand-in for the Live2D Cubism 2 SDK (live2d) and its sample LAppModel: the model type and the touch events; no Live2D model is loaded here.
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace live2d
{
	public abstract class ALive2DModel
	{
	}
}

public class LAppModel
{
	/// <summary>Raised with the name of the hit area a finger moves over.</summary>
	public static event Action<string> touchMoveEventCB;
	/// <summary>Raised when the finger is lifted.</summary>
	public static event Action touchEndEventCB;

	internal static void TouchMoved(string hitArea)
	{
		if (touchMoveEventCB != null)
			touchMoveEventCB(hitArea);
	}

	internal static void TouchEnded()
	{
		if (touchEndEventCB != null)
			touchEndEventCB();
	}
}

/// <summary>
/// A hit area of a model on screen (the model file's hit_areas), as an object named after the area's id:
/// each move of a finger on it is a move over that area, its lift the touch's end.
/// </summary>
public class LAppHitArea : MonoBehaviour, IDragHandler, IPointerUpHandler
{
	public void OnDrag(PointerEventData eventData)
	{
		LAppModel.TouchMoved(name);
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		LAppModel.TouchEnded();
	}
}
