/*
 * Stage object that adds a serialized layer index, 9 by default, readable and writable through
 * PlayerLayer with no range check.
 */
using UnityEngine;
using com.ootii.Actors.AnimationControllers;
using com.ootii.Cameras;
using com.ootii.Input;
using BaseClass;
using Battle;
using Battle.Buff;


namespace BaseClass
{
	/// <summary>
	/// Defines a character class.
	/// </summary>
	public class Character : StageObject
	{
		[SerializeField]
		protected int playerLayer = 9;

		public int PlayerLayer
		{
			get { return playerLayer; }
			set { playerLayer = value; }
		}
	}
}
