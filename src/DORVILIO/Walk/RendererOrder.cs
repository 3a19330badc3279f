/*
 * Gives every SpriteRenderer under this object one shared sorting order.
 */
using UnityEngine;

namespace DORVILIO.Walk
{
	public class RendererOrder : MonoBehaviour
	{
		SpriteRenderer[] sprites;
		Transform transf;
		
		public RendererOrder ()
		{
		}
		
		void Awake ()
		{
			// Renderers are gathered only here, so SetOrder must run after Awake and misses
			// renderers added to children later.
			sprites = GetComponentsInChildren<SpriteRenderer>();
			transf = transform;
		}
		
		void Start ()
		{
		}
		
		public void UpdateOrder() 
		{ 
		}
		
		public void
			SetOrder (int order)
		{
			foreach(SpriteRenderer sr in sprites)
			{
				sr.sortingOrder = order;
			}
		}
	}
}
