/*
 * Moves this object toward a target each frame; once within minDistance it stops, runs the
 * callback, and can hand the object to ObjectPoolManager.Unspawn and remove this component.
 */
using System ;
using UnityEngine ;

public class FlyingObject : MonoBehaviour
{
	public Transform target ;
	public float speed ;
	public Action onFlyingEnd ;
	public float minDistance = 1f ;
	public bool objectDestroy = true ;

	private void Update ()
	{
		if( target != null )
		{
			float distance = Vector3.Distance( transform.position , target.position ) ;
			Vector3 dir = ( target.position - transform.position ).normalized ;
			// The step is capped at the remaining distance so it never overshoots: speed 10 and
			// deltaTime 0.1 with 0.5 left moves 0.5.
			transform.Translate( dir * Mathf.Min( speed * Time.deltaTime , distance ) , Space.World ) ;

			if( Vector3.Distance( transform.position , target.position ) <= minDistance )
			{
				speed = 0 ;
				target = null ;
				if( onFlyingEnd != null )
					onFlyingEnd() ;

				if( objectDestroy )
				{
					ObjectPoolManager.Unspawn( gameObject ) ;
					Destroy( this ) ;
				}

				onFlyingEnd = null ;
			}
		}
	}

	public void Fly( Transform target , float spd , float minDis , Action callback )
	{
		this.target = target ;
		speed = spd ;
		minDistance = minDis ;
		onFlyingEnd = callback ;
	}
}
