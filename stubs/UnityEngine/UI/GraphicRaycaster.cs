// Stand-in for UnityEngine.UI.GraphicRaycaster (Unity 5): which raycast targets of its canvas lie under a screen point.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(Canvas))]
	public class GraphicRaycaster : BaseRaycaster
	{
		public enum BlockingObjects { None = 0, TwoD = 1, ThreeD = 2, All = 3 }

		/// <summary>
		/// Raycast here reads neither ignoreReversedGraphics nor blockingObjects, unlike Unity,
		/// which skips graphics facing away from the camera and lets 2D or 3D colliders block hits.
		/// </summary>
		public bool ignoreReversedGraphics = true;
		public BlockingObjects blockingObjects = BlockingObjects.None;

		Canvas canvas { get { return GetComponent<Canvas>(); } }

		public override Camera eventCamera
		{
			get
			{
				var c = canvas;
				if (c == null || c.renderMode == RenderMode.ScreenSpaceOverlay)
					return null;
				return c.worldCamera != null ? c.worldCamera : Camera.main;
			}
		}

		// The canvas's graphics in drawing order: a later one is on top, so results come topmost first.
		public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
		{
			if (canvas == null)
				return;
			var cam = eventCamera;
			var graphics = GetComponentsInChildren<Graphic>();
			for (int i = graphics.Length - 1; i >= 0; i--)
			{
				var g = graphics[i];
				if (!g.raycastTarget || !g.isActiveAndEnabled || g.rectTransform == null)
					continue;
				Vector2 local;
				if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(g.rectTransform, eventData.position, cam, out local))
					continue;
				if (!g.rectTransform.rect.Contains(local))
					continue;
				if (!g.Raycast(eventData.position, cam))
					continue;
				resultAppendList.Add(new RaycastResult
				{
					gameObject = g.gameObject,
					module = this,
					distance = 0,
					index = resultAppendList.Count,
					depth = i,
					screenPosition = eventData.position
				});
			}
		}
	}
}
