/*
 * Exposes fight feature toggles as static properties that read this singleton's fields, each
 * returning true when FightTesting.IsValid() is false; while isAll is set, Update copies useAll
 * into every individual toggle.
 */
using UnityEngine;

public class FightTesting : BaseISingleton<FightTesting> {
	public bool useAll;
	public bool useSkillName;
	public bool useFixedMirror;
	public bool useFixedMirrorExit;
	public bool useStatePropertyEvent;
	public bool usePullIn;
	public bool useCreateEffect;
	/// <summary>
	/// Defaults to true, so Update overwrites the six individual toggles with useAll until this is
	/// cleared.
	/// </summary>
	public bool isAll = true;

	public static  bool UseSkillName
	{
		get
		{
			// Falling back to true keeps every feature on when no valid instance exists.
			if (!FightTesting.IsValid())
				return true;
			return FightTesting.I.useSkillName;
		}
	}
	public static bool UseFixedMirror
	{
		get
		{
			if (!FightTesting.IsValid())
				return true;
			return FightTesting.I.useFixedMirror;
		}
	}
	public static bool UseFixedMirrorExit
	{
		get
		{
			if (!FightTesting.IsValid())
				return true;
			return FightTesting.I.useFixedMirrorExit;
		}
	}
	
	
	public static bool UseStatePropertyEvent
	{
		get
		{
			if (!FightTesting.IsValid())
				return true;
			return FightTesting.I.useStatePropertyEvent;
		}
	}
	
	public static bool UsePullIn
	{
		get
		{
			if (!FightTesting.IsValid())
				return true;
			return FightTesting.I.usePullIn;
		}
	}
	
	public static bool UseCreateEffect
	{
		get
		{
			if (!FightTesting.IsValid())
				return true;
			return FightTesting.I.useCreateEffect;
		}
	}

	void Update()
	{
		// Only while isAll is set: the individual fields can be edited separately only after
		// clearing it.
		if (isAll) {
			useSkillName = useAll;
			useFixedMirror = useAll;
			useFixedMirrorExit = useAll;
			useStatePropertyEvent = useAll;
			usePullIn = useAll;
			useCreateEffect = useAll;
		}
	}
}
