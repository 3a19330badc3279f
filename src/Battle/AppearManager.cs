/*
 * Decides whether and where fighters enter a battle. IsAppear chooses whether a role plays its
 * entrance, and AppearPos computes a spawn point from one of four sources: a level-set position,
 * the first-wave line-up for each side, a posId slot for later waves, or the summoner's position
 * for summoned roles. BossAppear and BossAppearEnd pause the fight and switch the camera around a
 * boss entrance, and must be called as a pair. The static side Z values are set identically by
 * Init and Destroy.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Battle
{
	/// <summary>
	/// Placement context for one role: isFirst marks the opening wave, isCall a summoned role,
	/// creatorPos and creatorPace describe the summoner, and armPos is read for summoned roles with
	/// posId 1.
	/// </summary>
	public class AppearVo
	{
		public bool isCall;
		public Vector3 creatorPos;
		public string creatorPace;
		public Vector3 armPos;
		public bool isFirst = true;
	}
	/// <summary>
	/// 出场管理
	/// </summary>
	public class AppearManager 
	{
		/// <summary>
		/// 第一个出场/每两个出场
		/// </summary>
		const int JUDGE_NUM = 2;
		/// <summary>
		/// Probability threshold in IsAppear: a qualifying role appears when a 0-1 random draw
		/// falls below 0.65.
		/// </summary>
		const float RATIO_APPEAR_ACTION = 0.65f;
		public const float POS_Y = 0;
		/// <summary>
		/// unity单位
		/// </summary>
		public const float DIS_X = 2.5f;
		/// <summary>
		/// unity单位
		/// </summary>
		public const float DIS2_X = 0.5f;
		public const float DIS_Z = 5;
		public const float RANDOM_X = 0.5f;

		public static float leftSideZ;
		public static float rightSideZ;
		public static float thingSideZ;
		public static void Init()
		{
			leftSideZ = -100f;
			rightSideZ = 10f;
			thingSideZ = 500f;
		}
		
		public static void Destroy()
		{
			leftSideZ = -100f;
			rightSideZ = 10f;
			thingSideZ = 500f;
		}
		
		/// <summary>
		/// Result, traced: in the first wave only bosses appear; later, bosses always appear,
		/// non-bosses with Common AI appear only if the team has at least 3 members, id is even and
		/// the draw is under 0.65, and other non-bosses stay true. Example: id 4, numInTeam 5, r
		/// 0.3 gives true; id 3 gives false.
		/// </summary>
		public static bool IsAppear(FightRoleVo roleVo, AppearVo vo, int id, int numInTeam)
		{
			bool _isAppear = true;
			if (vo.isFirst)
			{
				if (roleVo.IsBoss)
				{
					_isAppear = true;
				}
				else
				{
					_isAppear = false;
				}
			}
			else
			{
				if (roleVo.IsBoss)
				{
					_isAppear = true;
				}
				else
				{
					if (roleVo.ai == AIAtkType.Common)
					{
						if (numInTeam < 3)
						{
							_isAppear = false;
						}

						// The draw is taken even when the team-size check already made the result
						// false.
						float r = Random.Range(0f, 1f);
						if (_isAppear && id % JUDGE_NUM == 0 && r < RATIO_APPEAR_ACTION)
						{
							_isAppear = true;
						}
						else
						{
							_isAppear = false;
						}

					}
				}
			}
			return _isAppear;
		}

		static float cameraLeftX
		{
			get
			{
				return CameraManager.I.leftXBorder;
			}
		}
		static float cameraRightX
		{
			get
			{
				return CameraManager.I.rightXBorder;
			}
		}
		static float sceneLeftX
		{
			get
			{
				return CameraManager.I.leftXScene;
			}
		}
		static float sceneRightX
		{
			get
			{
				return CameraManager.I.rightXScene;
			}
		}
		public static Vector3 AppearPos(FightRoleVo roleVo, AppearVo vo, int i)
		{
			// Only roles whose type string equals FightRoleType.Role are placed on the left; every
			// other type is placed on the right.
			SideType tside = roleVo.type == FightRoleType.Role.ToString() ? SideType.LEFT : SideType.RIGHT;

			bool isRandomX = true;
			// Positive infinity marks y as not yet set; it is replaced by POS_Y at the end if no
			// branch assigns it.
			Vector3 pos = new Vector3(float.PositiveInfinity, float.PositiveInfinity, 0);
			Vector3 offset = roleVo.posOffsets;
			// A level-defined position takes precedence over every other rule, and the random x
			// jitter still applies to it.
			if (!float.IsPositiveInfinity(roleVo.RP.x))//关卡自定义
			{
                pos.y = roleVo.RP.y;
                pos.x = roleVo.RP.x;
			}
            else if (vo.isFirst)
			{
				isRandomX = false;
				if (tside == SideType.LEFT)
				{
					if (roleVo.name == "Mota_0")
					{
						pos = new Vector3(0, POS_Y, -15);
					}
					else
					{
						if (GameInfo.rolePos == 0)
						{
							// Left roles line up 2 units apart moving left. Example: sceneLeftX
							// -20, i 2 gives -4 - 20 + 8 = -16.
							pos.x = -(i * 2) + sceneLeftX + 8;
						}
						else
						{
							pos.x = -(i * 2);
						}
					}
					// In PvP the left team shifts 7 further left, while the right team starts at i
					// * 2.5 + 7.
					if (GameInfo.fightSType.isPvp && tside == SideType.LEFT)
					{
						pos.x -= 7;
					}
				}
				else 
				{
					if (roleVo.IsBoss)
					{
						switch (roleVo.posId)
						{
							case 0:
								pos.x = 0;
								break;
							case 1:
								pos.x = cameraLeftX;
								break;
							case 2:
								pos.x = cameraRightX;
								break;
							case 3:
								pos.x = 0;
								break;
						}
						if (roleVo.name == "B_King")
						{
							pos.x = 0;
						}
					}
					else
					{
						if (GameInfo.fightSType.isPvp)
						{
							pos.x = i * DIS_X + 7;
						}
						else
						{
							if (GameInfo.rolePos == 0)
							{
                                // Example: sceneLeftX -20 and a camera from -10 to 10 give -20 + 8
                                // + 10 + 2.5i, so -2, 0.5, 3, and so on.
                                pos.x = sceneLeftX + 8 + (cameraRightX - cameraLeftX)/2f + i * DIS_X;
							}
							else
							{
								// posId 1 lines up outward from the left camera border; any other
								// value lines up outward from the right border.
								switch (roleVo.posId)
								{
									case 1:
										pos.x = cameraLeftX - i * DIS_X;
										break;
									case 2:
									default:
										pos.x = cameraRightX + i * DIS_X;
										break;
								}
							}
						}
					}
				}
			}
			else if (!vo.isCall)
			{
				// posId -1 places the role at x 0, which also skips the jitter below because it
				// only applies when x is non-zero.
				if (roleVo.posId != -1)
				{
					if (roleVo.IsBoss)
					{
						switch (roleVo.posId)
						{
							case 1:
								pos.x = cameraLeftX;
								break;
							case 2:
								pos.x = cameraRightX;
								break;
							case 3:
								pos.x = 0;
								break;
						}
					}
					else
					{
                        switch (roleVo.posId)
                        {
                            case 1:
                                pos.x = cameraLeftX - i * 0.5f;
                                break;
                            case 2:
                                pos.x = cameraRightX + i * 0.5f;
                                break;
                            case 3:
                                pos.x = Random.Range(cameraLeftX + 4, cameraRightX - 4);
                                // Slots 3, 5 and 6 start the role at height 15 instead of POS_Y.
                                pos.y = 15;
                                break;
                            case 4:
                                pos.x = Random.Range(cameraLeftX + 4, cameraRightX - 4);
                                break;
                            case 5:
                                pos.x = cameraLeftX + 0.5f;
                                pos.y = 15;
                                break;
                            case 6:
                                pos.x = cameraRightX - 0.5f;
                                pos.y = 15;
                                break;
                        }
					}
				}
				else
				{
					pos.x = 0;
				}
			}
			else
			{
				// Summoned roles: posId picks the reference point, defaulting to the summoner's x.
				switch (roleVo.posId)
				{
					case 1:
						pos.x = vo.armPos.x;
						break;
					case 2:
						pos.x = vo.creatorPos.x;
						pos.y = POS_Y;
						break;
					case 3:
						pos.x = sceneLeftX + 1;
						break;
                    case 4:
                        pos.x = sceneRightX - 1;
                        break;
					case 5:
						pos.x = cameraLeftX;
						break;
					case 6:
						pos.x = cameraRightX;
						break;
					case 7:
						RandomFloat rand = new RandomFloat(0, 100);
						// Chooses the left or right camera border by comparing rand.data with 50.
						if (rand.data < 50)
						{
							pos.x = cameraLeftX;
						}
						else
						{
							pos.x = cameraRightX;
						}
						break;
					case 8:
						break;
					case 0:
					default:
						pos.x = vo.creatorPos.x;
						break;

				}
				// A summoner facing left mirrors the offset's x, so the offset stays relative to
				// its facing.
				if (vo.creatorPace == "left")
				{
					offset.x = -offset.x;
				}
			}
			// Every placement except the first wave gets up to ±0.25 of x jitter, unless x is
			// exactly 0.
			if (isRandomX && pos.x != 0)
			{
				pos.x += Random.Range(-0.25f, 0.25f);			
			}
			if (float.IsPositiveInfinity(pos.y))
			{
				pos.y = AppearManager.POS_Y;
			}
			// The offset is added last, after jitter and the y fallback.
			pos += offset;

			return pos;
		}

		/// <summary>
		/// Pauses the fight under the BossAppear reason and registers the role's GameObject with
		/// AnimatorUnScaledTime; BossAppearEnd undoes both, using the role's own cameraManager.
		/// </summary>
		public static void BossAppear(RoleBase role)
		{
			FightPause.Pause(true, PauseType.BossAppear);
			CameraManager camera = BaseISingleton<CameraManager>.I;
			camera.SetCamera(CameraType.BossAppear, role);
            AnimatorUnScaledTime.Add(role.gameObject);
		}
		public static void BossAppearEnd(RoleBase role)
		{
			FightPause.Pause(false, PauseType.BossAppear);
			var camera = role.cameraManager;
			camera.SetCamera(CameraType.BossFight, role);
            AnimatorUnScaledTime.Remove(role.gameObject);
		}
	}
}
