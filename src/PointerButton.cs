/*
 * Relays Unity pointer down and pointer up events on this UI object to two assignable callbacks,
 * so other code can react when a press starts and ends without implementing the event interfaces
 * itself.
 */
using UnityEngine;
using System;
using UnityEngine.EventSystems;

public class PointerButton : MonoBehaviour,
						IPointerDownHandler,
						IPointerUpHandler
{
	[HideInInspector]
	public Action OnBeginPointerDownEvent;
	[HideInInspector]
	public Action OnEndPointerDownEvent;

	public void OnBeginDrag(PointerEventData eventData)
	{

	}

	public void OnEndDrag(PointerEventData eventData)
	{

	}
	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{

	}

	void OnDestroy()
	{
		// Drops both delegates so the destroyed component no longer holds references to its
		// subscribers.
		this.OnBeginPointerDownEvent = null;
		this.OnEndPointerDownEvent = null;
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		if (this.OnBeginPointerDownEvent != null)
		{
			this.OnBeginPointerDownEvent();
		}
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		if (this.OnEndPointerDownEvent != null)
		{
			this.OnEndPointerDownEvent();
		}
	}
}
