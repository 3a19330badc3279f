/*
 * Holds the Appear animation at speed 0 until Play runs it at normal speed; isEnd turns true at
 * 95% of layer 0.
 */
using UnityEngine;

public class FightScene : BaseISingleton<FightScene>
{
	const string STATE = "Appear";

	Animator an;

	public bool isEnd { get; private set; }

	void Awake()
	{
		base.Awake();
		an = GetComponent<Animator>();
		an.Play(STATE);
		an.speed = 0;
	}

	public void Play(string state)
	{
		isEnd = false;
		an.speed = 1;
		an.Play(STATE);
	}

	void Update()
	{
		if (an == null || isEnd)
			return;
		if (an.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.95)
		{
			isEnd = true;
		}
	}
}
