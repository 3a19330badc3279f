/*
 * Shows a skill-start effect at a role's position and calls onPsEnd with that role once the effect
 * stops playing. The first Reset loads the effect asset asynchronously and shows the effect from
 * the load callback; later calls show it at once.
 */
using UnityEngine;
using UnityEngine.UI;
using Effect;
using System;

public class SkillStartTip : MonoBehaviour
{
	[SerializeField] private float timeHold = 1f;

	private Effect.EffectController ps;
	private Transform tf;
	private bool trigger;

	private bool isInit;
	private Vector3 pos;
	public Action<RoleBase> onPsEnd;
	private RoleBase arm;

	protected int effectId;
	
	private void Init()
	{
		AppLoad.LoadAsset("fight/eff","Fight",()=>{
			isInit = true;
			string assetName = "fx_skill_emit";
			GameObject prefab = LoadManager.GetBundleAsset<GameObject>("fight/eff",assetName);
            BaseISingleton<EffectManager>.I.RegisterAssetPool(assetName.GetHashCode(), prefab);
            effectId = assetName.GetHashCode();
	        View();
	    	return ;
    	});
	}

	public void Reset(RoleBase arm)
	{
		this.arm = arm;
		// The position is captured here, so the effect appears where the role stood at Reset even
		// if loading finishes later.
		pos = arm.m_transform.position;
		if (!isInit)
		{
			Init();
			return;
		}else
		{
			View();
		}
	}

	private void View()
	{
		ps = BaseISingleton<EffectManager>.I.Create(effectId).GetComponent<EffectController>();
		ps.SetUnScaleTime(true, 1);
		ps.SetLifeTime(timeHold);
		tf = ps.transform;
		trigger = false;
 
		tf.position = pos;
	}

	private void Update()
	{
		if (trigger)
			return;
		if (ps != null && !ps.IsPlaying())
		{
			trigger = true;
			if (onPsEnd != null)
				onPsEnd(arm);
		}
	}

	void OnDestroy()
	{
		onPsEnd = null;
	}
}
