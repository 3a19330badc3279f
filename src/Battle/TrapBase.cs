/*
 * Drives a hazard that switches between Attack1 and Idle and, for some kinds, slows players inside
 * its trigger. The serialized trap kind picks the mode. NoTpye and FollowMain run on timers in
 * Update, comparing the AT, IT and TT stamps against t_dTime. The trigger kinds react to a player
 * entering through OnTriggerTestEnter2D and undo the slow on exit. InitData sets the attack data,
 * adds the trap to the opponent trap list and stamps TT.
 */
using System;
using UnityEngine;
using LayerM;
using Effect;
using LitJson;


namespace Battle
{
	public class TrapBase : RoleBase
	{
		public enum TrapTpye
		{
			NoTpye,
			Trigger,
			TriggerWait,
			TriggerBuff,
			TriggerWaitBuff,
			FollowMain
		}		                                  
		/// <summary>
		/// Chooses the behaviour: a timed loop (NoTpye), following and striking the main player
		/// (FollowMain), or one of the trigger kinds handled on player contact.
		/// </summary>
		[SerializeField]
		TrapTpye trapTpye;
		float speedbuff;
		/// <summary>
		/// Seconds between state changes in the timer modes. InitData replaces it with the skill's
		/// cdMax for TriggerWait and FollowMain, and Update raises it to at least 2.
		/// </summary>
		[SerializeField]
		float t_dTime=2f;

		public const string ATTACK = "Attack1";
		public const string IDLE = "Idle";
		protected bool inited;
		protected bool isAttacking;
		/// <summary>
		/// AT, IT and TT hold Time.realtimeSinceStartup stamps for the last attack start, the last
		/// idle start and the last FollowMain jump, so the timers ignore Time.timeScale.
		/// </summary>
		protected float AT;
		protected float IT;
		protected float TT;
		#region system overrides

		protected override void ResetInit()
		{
			this.inited = false;
			this.isAttacking = false;
			this.AT = IT = TT = 0;
			base.ResetInit();
		}

		protected override void   Awake()
		{
			m_stageObject = this;
			m_gameObject = gameObject;
			m_transform = transform;
			animator = gameObject.GetComponentInChildren<Animator>();
			defaultHitParticle = GetComponentInChildren<DefaultHitParticle>();
			animatorController = gameObject.GetComponentInChildren<RoleAnimatorContrl>();
		}


		public override void   InitData(FightRoleVo roleVo)
   		{
			// Without an Animator the trap is never set up or added to the opponent trap list.
			if (!animator)
				return;
			InitCustomSMBs();	
			animator.updateMode = AnimatorUpdateMode.AnimatePhysics;

			if (animatorController)
				animatorController._baseRole = this;

			_data = roleVo;

			if (LayerM.LayerManager.valid)
				LayerM.LayerManager.I.SetLayer(this);

			curAtk = _data.skills["Skill1"];
			GameInfo.OpponentStageObjects.AddTrap(this);
			SetFace("left");
			bodyWide = 0.5f;

			if (trapTpye == TrapTpye.TriggerWait || trapTpye == TrapTpye.FollowMain)
				t_dTime = curAtk.cdMax;
			
			hitRecover = _data.hitRecover;
			curretStuts = IDLE;
			InitAtkState();
			InItFace(roleVo);
			invincible = true;
			if (body != null && _data.userPet != null)
			{
               body.changeDressFight(_data.userPet);
			}
			// Starts the FollowMain timer, so the first jump waits a full t_dTime after setup.
			TT = Time.realtimeSinceStartup;
		}

		protected override void   Start()
		{
			base.Start();
			InitCustomSMBs();	
			buoyantForce = originalBuoyantForce;
			buoyantHeight = originalBuoyantHeight;
			buoyantVecocity = originalBuoyantVecocity;
			shadowTr = this.SearchTransform(m_gameObject, "Shadow");

			originalInfo.shadowTr = shadowTr;
			if (shadowTr)
			{
				originalInfo.shadowScale = shadowTr.localScale;
				shadowLocalScale = originalInfo.shadowScale;
			}
			cameraManager.BorderIgnore(m_transform, true);
			StartCoroutine(ChooseAppearAnimation());
		}

		public override bool   canSelected { get { return false; } }

		protected override void  OnUpdate()
   		{}

		public override bool   canLockCameraAfterStart { get { return false; } }

		public override void   Walking2()
   		{}

		public override GetHitResult GetHit(UnityEngine.Object fromAttack, object data, Vector3 position, Quaternion rotation)
		{
			return default(GetHitResult);
		}

		public override void   SetFace(string face = "right")
   		{
        	gameObject.transform.localScale = new Vector3(Mathf.Abs(gameObject.transform.localScale.x), gameObject.transform.localScale.y, gameObject.transform.localScale.z);
        	this.Face = "right";	
		}

		protected override void Update()
		{
			if (Pause || GameInfo.isFightEnd)
				return;
			#region traptye
			// Only NoTpye and FollowMain are timed here; the trigger kinds go back to idle through
			// EndAnimation.
			if (trapTpye == TrapTpye.NoTpye || trapTpye == TrapTpye.FollowMain)
			{
				// Example: a FollowMain skill with cdMax 1.5 sets t_dTime to 1.5, which is raised
				// here to 2.
				if (t_dTime < 2)
					t_dTime = 2;
				if (isAttacking && (Time.realtimeSinceStartup - AT) > t_dTime)
				{
					ani_idle();
				}
				if (trapTpye == TrapTpye.FollowMain)
				{
					if (!isAttacking && (Time.realtimeSinceStartup - TT) > t_dTime && FightEntrance.MainPlayer != null)
					{
						// Moves onto the main player but caps the height at 0.9: a player at y 2.3
						// puts the trap at y 0.9, and one at y 0.4 puts it at y 0.4.
						if (FightEntrance.MainPlayer.transform.position.y >= 0.9f)
							transform.position = new Vector3(FightEntrance.MainPlayer.transform.position.x, 0.9f, FightEntrance.MainPlayer.transform.position.z);
						else
							transform.position = FightEntrance.MainPlayer.transform.position;
						TT = Time.realtimeSinceStartup;
						ani_atk();
					}
				}
				else
				{
					if (!isAttacking && (Time.realtimeSinceStartup - IT) > t_dTime)
					{
						ani_atk();
					}
				}
    		}
			#endregion
			if (!valid)
				return;
			if(GameInfo.isReadyToCloseFight)
			{
				removeEnemy();
			}
		}



		void ani_atk()
		{
			if (!isAttacking)
			{
				AT = Time.realtimeSinceStartup;
				isAttacking = true;
				animator.PlayInFixedTime(ATTACK);
				curretStuts = ATTACK;
				// NoTpye relies on the Update timer alone; every other kind also starts the
				// NormallAttack coroutine and keeps its handle in coroutine_JugeAnimatorEnd.
				if (trapTpye!=TrapTpye.NoTpye)
				{
					coroutine_JugeAnimatorEnd = StartCoroutine(NormallAttack());
				}
			}
		}
		void ani_idle()
		{
			IT = Time.realtimeSinceStartup;
			isAttacking = false;

			animator.PlayInFixedTime(IDLE);
			curretStuts = IDLE;
		}
		protected override void EndAnimation()
		{
			ani_idle();
		}

		public void WaitHit()
		{
			// CancelInvoke drops any other WaitHit still pending, so several entries within the
			// delay give one attack.
			ani_atk();
			CancelInvoke("WaitHit");
		}

		public override void   OnTriggerTestEnter2D(OnTriggerTest owner, Collider2D other)
		{
			if (!GameInfo.canUIControl)
				return;
			if (Pause || GameInfo.isFightEnd)
				return;
			if (trapTpye == TrapTpye.NoTpye)
				return;
			if (other.attachedRigidbody == null)
				return;
			// Only a rigidbody tagged Player sets off the trap, but the RoleBase is read from the
			// collider's own transform.
			if (string.Equals(other.attachedRigidbody.gameObject.tag, "Player"))
			{
				switch (trapTpye)
				{
					case TrapTpye.Trigger:
						ani_atk();
						break;
					case TrapTpye.TriggerWait:
						Invoke("WaitHit", 2f);
						break;
					case TrapTpye.TriggerBuff:
						RoleBase r = other.transform.GetComponent<RoleBase>();
						// A trapbuffspeed of 0 means no trap slow is active, so a slowed role is
						// not halved twice. Example: speedX 6 becomes 3, with 6 saved in
						// trapbuffspeed.
						if (r && r.Data.trapbuffspeed == 0)
						{
							r.Data.trapbuffspeed = r.Data.speedX;
							r.Data.speedX = r.Data.speedX * 0.50f;
						}
						break;
					case TrapTpye.TriggerWaitBuff:
						r = other.transform.GetComponent<RoleBase>();
						if (r && r.Data.trapbuffspeed == 0)
						{
							r.Data.trapbuffspeed = r.Data.speedX;
							r.Data.speedX = r.Data.speedX * 0.50f;
						}
						Invoke("WaitHit", 3.5f);
						break;
				
				}
			}
		}

		public override void OnTriggerTestStay2D(OnTriggerTest owner, Collider2D other)
		{
			
		}

		public override void   OnTriggerTestExit2D(OnTriggerTest owner, Collider2D other)
		{
			if (Pause || GameInfo.isFightEnd)
				return;
			RoleBase r = other.transform.GetComponent<RoleBase>();
			if (r == null)
				return;
			if (r.roleType == "enemy")
				return;
			if (trapTpye == TrapTpye.TriggerBuff || trapTpye == TrapTpye.TriggerWaitBuff)
			{
				if (other.attachedRigidbody == null)
					return;
				if (string.Equals(other.attachedRigidbody.gameObject.tag, "Player"))
				{
					switch (trapTpye)
					{
					
						case TrapTpye.TriggerBuff:
							// Puts back the saved speed and clears the marker: speedX 3 with
							// trapbuffspeed 6 returns to speedX 6 and trapbuffspeed 0.
							if (r && r.Data.trapbuffspeed != 0)
							{
								r.Data.speedX = r.Data.trapbuffspeed;
								r.Data.trapbuffspeed = 0;
							}
							break;
						case TrapTpye.TriggerWaitBuff:
							if (r && r.Data.trapbuffspeed != 0)
							{
								r.Data.speedX = r.Data.trapbuffspeed;
								r.Data.trapbuffspeed = 0;
							}
							break;
						
					}
				}
			}
		}

		#endregion   
	}


}
