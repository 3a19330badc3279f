/*
 * MonoBehaviour whose constructor, Start and Update all do nothing.
 */
using UnityEngine;

namespace DORVILIO.Walk
{
	public class RabbitBox : MonoBehaviour
	{
		

		public RabbitBox ()
		{
		}
		
		void Start ()
		{
		}
		
		void Update ()
		{
		}
	}

}
