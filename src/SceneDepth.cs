/*
 * Gives a background layer parallax. Each update sets its x to the starting x plus the camera x
 * scaled by a depth ratio chosen from its layer type. Ground layers never move.
 */
using UnityEngine;
using DG.Tweening;
using Battle;

// 每个场景的背景脚本
public class SceneDepth : MonoBehaviour {
	private Transform tf;
	private float xInit;

	[SerializeField]
	private RatioFarType type = RatioFarType.Ground;
	[SerializeField]
	private float ratioFar = 1f;

	void Awake(){
		tf = GetComponent<Transform>();
		xInit = tf.position.x;

		Setdata();
	}

	/// <summary>
	/// Known types overwrite the serialized ratioFar; other types keep the serialized value.
	/// </summary>
	void Setdata(){
		switch(type){
			case RatioFarType.Far0:
				ratioFar = 0.4f;
			break;
			case RatioFarType.Far1:
				ratioFar = 0.65f;
			break;
			case RatioFarType.Far2:
				ratioFar = 0.85f;
			break;
			case RatioFarType.Far3:
				ratioFar = 0.95f;
			break;
			case RatioFarType.Front:
				ratioFar = 1f;
			break;
		}
	}

	/// <summary>
	/// Example: xInit 5, camera x 10 and Far0 give x = 5 + 10*0.4 = 9.
	/// </summary>
	public void OnUpdate(float _x){
		if(type == RatioFarType.Ground || tf == null){
			return;
		}
		Vector3 pos = tf.position;
		pos.x = xInit + _x * ratioFar;
		tf.position = pos;
	}
}
