/*
 * Drives a character-selection screen: hero models sit on a spinner that the player drags or steps
 * with buttons, and the chosen slot sets the art, text, voice line and start button. Drag end and
 * OnClickChangeRole only set rotTarY. Update then eases the spinner toward that angle and, on
 * arrival, maps it to position and currentPosition and refreshes the UI. Choosing sends device
 * info and the role to the server, and the reply plays a win animation that loads the first battle
 * scene. The entering and isChoose flags block input while the request is pending or the game is
 * starting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

using LitJson;
using com.pelsalio.starutil;
using FluorineFx;

using DarkTonic.MasterAudio;
using Common;

public class ChooseRoleController : UIViewController, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	[SerializeField]
	HeroModel[] models;

	[SerializeField] GameObject[] spines;

	[SerializeField] Sprite[] spCareer;

	[SerializeField] Sprite[] spProps;

	[SerializeField] Sprite[] spCareerBg;

	[SerializeField] Image imgCareerBg;

	[SerializeField] Image imgCareer;

	[SerializeField] Image imgProp;

	[SerializeField] InputField inputName;

	[SerializeField] Text txtCareer;

	[SerializeField] Text txtInfo;

	[SerializeField] Transform spinner;

	[SerializeField] Animator animatorCam;

	[SerializeField] CanvasGroup canvasGroupAll;

	[SerializeField] CanvasGroup canvasGroupTop;

	[SerializeField] RectTransform rectTransBtm;

	[SerializeField] Animator[] animatorUI;

	[SerializeField] GameObject objNotOpenReminder;

	[SerializeField] GameObject startGame;

	[SerializeField] GameObject[] objButtons;

	int position = 0;

	/// <summary>
	/// The 9999 vector marks "no drag in progress"; OnDrag ignores movement until OnBeginDrag
	/// records a real pointer position.
	/// </summary>
	Vector3 lastPos = new Vector3(9999, 9999, 9999);
	/// <summary>
	/// -1 means the spinner is idle. Any other value is a target angle that Update is easing
	/// toward, and the drag handlers return early while it is set.
	/// </summary>
	float rotTarY = -1;
	/// <summary>
	/// Sums the signed angles of one drag; OnEndDrag uses its sign to choose which way to snap.
	/// </summary>
	float rotTotalY = 0;

	List<Base_pet> lsBasePet = new List<Base_pet>();

	private bool _isEnteringGame = false;

	[SerializeField]
	private AudioClip chooseVoice;
	private bool entering = false;
	private PlaySoundResult completeSound;
	private bool soundPlay = false;
	private bool isChoose = false;

	private DeviceInfo dif;

	IEnumerator Start()
	{
		DataPort.num2str.Reset();
		for (int i = 0; i < BaseIDSet.MAIN_ROLE.Length; i++)
		{
			Base_pet bPet = Singleton.Instance.DBH.GetBaseData<Base_pet>(BaseIDSet.MAIN_ROLE[i]);
			if (bPet == null) continue;
			// Role 2000 is skipped here, so it gets no model setup and no entry in lsBasePet.
			if (bPet.id == 2000) continue;

			// The callback is set before UpdateUI so it runs once the model has loaded. It plays
			// Idle2 and applies the body dress to models other than 2000.
			models[i].onLoadModelComplete = (HeroModel d) =>
			{
				d.Play("Idle2", false);
				if (d.urlId != "2000") {
					d.person.SetBodyDressUI ();
				}
			};
			models[i].UpdateUI(bPet.urlSwf + "_3", true, bPet.id.ToString());
			if (bPet.id == 2000)
			{
				models[i].gameObject.SetActive(false);
			}

			lsBasePet.Add(bPet);
		}

		BaseISingleton<SoundManager>.I.StartPlaylist("PlaylistController",chooseVoice);

		UpdateUI();

		MasterAudio.PlaySound("ScrollCity");

		yield return new WaitForSeconds(1);

		// Alpha rises by 0.075 each frame, so a fade from zero takes 14 frames.
		while (canvasGroupAll.alpha < 1)
		{
			canvasGroupAll.alpha += 0.075f;
			yield return new WaitForEndOfFrame();
		}

		PlayRoleSound();
		
		models[position].Play("Win2", false);
		animatorCam.enabled = false;
		animatorUI[0].enabled = true;
		animatorUI[1].enabled = true;

		MasterAudio.PlaySound("TopFigureShow");
	}

	private char inputNameOnValidateInput(string text, int charIndex, char addedChar)
	{
		// Each typed character that is not an ASCII letter, a digit or in the CJK range 一-龥 is
		// replaced with a space, which changeTxt later strips.
		Regex r = new Regex("^[a-zA-Z0-9一-龥]+$");
		if (!r.IsMatch(addedChar.ToString()))
		{
			addedChar = ' ';
		}
		return addedChar;
	}

	void UpdateUI()
	{
		for (int i = 0; i < spines.Length; i++)
		{
			if (i == position)
			{
				spines[i].SetActive(true);
			}
			else
			{
				spines[i].SetActive(false);
			}
		}
		imgCareer.sprite = spCareer[position];
		imgCareer.SetNativeSize();
		imgCareerBg.sprite = spCareerBg[position];
		imgProp.sprite = spProps[position];
		// formatInfo returns its input unchanged, so the raw info string is passed to LanguageKit.
		txtInfo.text = LanguageKit.GetLabel(formatInfo(lsBasePet[position].info));
		SetButton(currentPosition);
	}

	private string formatInfo(string str, int lineNum = 12)
	{
		return str;
	}

	void PlayRoleSound()
	{
		StopAllRoleSounds();
		// The cases are not in slot order: slots 0, 1 and 2 use CAREER entries 1, 3 and 2.
		switch (position)
		{
			case 0:
				txtCareer.text = Number2String.CAREER[1];
				MasterAudio.PlaySound("剑士选人");
				break;
			case 2:
				txtCareer.text = Number2String.CAREER[2];
				MasterAudio.PlaySound("弓箭手选人");
				break;
			case 1:
				txtCareer.text = Number2String.CAREER[3];
				MasterAudio.PlaySound("法师选人");
				break;
		}
	}

	void StopAllRoleSounds()
	{
		MasterAudio.StopAllOfSound("剑士选人");
		MasterAudio.StopAllOfSound("弓箭手选人");
		MasterAudio.StopAllOfSound("法师选人");
	}

	void OnAnimationShowUI()
	{
		switch (position)
		{
			case 0:
				animatorUI[0].Play("Leon_In");
				break;
			case 2:
				animatorUI[0].Play("Nina_In");
				break;
			case 1:
				animatorUI[0].Play("Elsa_In");
				break;
			default:
				break;
		}
		MasterAudio.PlaySound("TopFigureShow");

		// Slot 2 shows the not-open reminder and hides the prop and start button, so that role
		// cannot be started from here.
		if (position == 2)
		{
			objNotOpenReminder.SetActive(true);
			imgProp.gameObject.SetActive(false);
			imgProp.transform.parent.gameObject.SetActive(false);
			startGame.SetActive(false);
		}
		else
		{
			objNotOpenReminder.SetActive(false);
			imgProp.gameObject.SetActive(true);
			imgProp.transform.parent.gameObject.SetActive(true);
			startGame.SetActive(true);
			animatorUI[1].Play("UIChooseRoleBtmShow");
		}
	}

	void OnAnimationHideUI()
	{
		animatorUI[0].Play("UIChooseRoleTopHide");

		if (position == 2)
		{
			objNotOpenReminder.SetActive(true);
			imgProp.gameObject.SetActive(false);
			imgProp.transform.parent.gameObject.SetActive(false);
		}
		else
		{
			objNotOpenReminder.SetActive(false);
			imgProp.gameObject.SetActive(true);
			imgProp.transform.parent.gameObject.SetActive(true);
			animatorUI[1].Play("UIChooseRoleBtmHide");
		}
	}

	/// <summary>
	/// 随机选择一个昵称
	/// </summary>
	public void OnClickBtnRandomName()
	{
		// The integer Random.Range excludes its maximum, so each lookup picks a row id from 1 to
		// count-1. The three rows are picked independently, and the name joins name1, name2 and
		// name3 from them.
		Base_count count = Singleton.Instance.DBH.SelectFirstDB<Base_count>("(SELECT COUNT(*) AS `count` FROM `base_name`)");
		Base_name[] names = new Base_name[3];
		names[0] = Singleton.Instance.DBH.GetBaseData<Base_name>(UnityEngine.Random.Range(1, count.count));
		names[1] = Singleton.Instance.DBH.GetBaseData<Base_name>(UnityEngine.Random.Range(1, count.count));
		names[2] = Singleton.Instance.DBH.GetBaseData<Base_name>(UnityEngine.Random.Range(1, count.count));
		inputName.text = names[0].name1 + names[1].name2 + names[2].name3;
	}

	public void changeTxt(string aaa)
	{
		// The argument is ignored, and every whitespace character is removed from the field,
		// including spaces put in by the validator.
		inputName.text = Regex.Replace(inputName.text, @"\s", string.Empty);
	}

	int currTime = 0;

	/// <summary>
	/// 选择角色
	/// </summary>
	public void OnClickBtnChoose()
	{
		// A click is accepted only if curServerTime has advanced by at least 1 since the last
		// accepted click.
		int time = Singleton.Instance.curServerTime;
		if ((time - currTime) < 1)
			return;
		currTime = time;
		if (entering) return;
		if (!isChoose)
		{
			isChoose = true;
		} else
		{
			return;
		}

		SendToServer();
		// isChoose clears after 10 seconds, so a request with no reply can be retried. A reply
		// sets entering, which keeps input blocked.
		StartCoroutine(WaitForServer());
	}

	IEnumerator WaitForServer()
	{
		yield return new WaitForSeconds(10);
		isChoose = false;
	}

	void SendToServer()
	{
		DeviceInfo dif = DeviceInfo.deviceInfo;
		JsonData param = new JsonData();
		param["deviceid"] = dif.deviceid;
		param["SystemHardward"] = dif.SystemHardward;
		param["SystemSoftware"] = dif.SystemSoftware;
		param["resolution"] = dif.resolution;
		param["network"] = dif.network;
		param["TelcomOper"] = dif.TelcomOper;
		// Both the role name and the role id are chosen by the current position.
		param["name"] = Number2String.CAREER_NAME[position];
		param["clientVersion"] = StarUtil.GetVersionCode();
		param["roleId"] = BaseIDSet.MAIN_ROLE[position];
		SocketController.api("Main.test", param, (JsonData j) =>
		{
			//统计.创建角色
			VelvaRaSDK.Instance.submitLogin(StarExtendDataInfo.Type_CreateRole, string.Empty);

			Base_pet _base = lsBasePet[position];
			StopAllRoleSounds();
			string sound = (_base.id).ToString() + "win";
			MasterAudio.PlaySound(sound);
			soundPlay = true;

			entering = true;

			models[position].Play("Win", (PersonModel o, Animator a) =>
			{
				// The state check makes the handler act only when Win is playing; it then clears
				// itself so battle section 1011 is loaded once.
				if (a.GetCurrentAnimatorStateInfo(0).IsName("Win"))
				{
					o.AnimationComplete = null;

					_isEnteringGame = true;
					GameVO.status = GameVO.GameStatus.InGame;
					GameInfo.LoadBattleScene(DataPort.copy.GetSection(1011), 0);
				}
			});
			DataPort.user.CreateTextUID();
		}, true);
	}

	/// <summary>
	/// 选择界面拖拽
	/// </summary>
	/// <param name="eventData"></param>
	public void OnBeginDrag(PointerEventData eventData)
	{
		if (entering) { return; }
		if (isChoose) { return; }
		if (rotTarY != -1)
		{
			//如果正在更替角色,不进行后续操作
			return;
		}
		lastPos = Input.mousePosition;
		rotTotalY = 0;
		OnAnimationHideUI();
		MasterAudio.PlaySound("ScrollCity");
	}
	public void OnDrag(PointerEventData eventData)
	{
		if (entering) { return; }
		if (isChoose) { return; }
		if (rotTarY != -1)
		{
			//如果正在更替角色,不进行后续操作
			return;
		}
		if (lastPos.Equals(new Vector3(9999, 9999, 9999)))
		{
			return;
		}
		Vector3 currPos = Input.mousePosition;

		// Both screen points are projected onto this RectTransform's plane, and their y is then
		// zeroed, so the angle is measured horizontally around the spinner.
		RectTransformUtility.ScreenPointToWorldPointInRectangle(this.transform as RectTransform, lastPos, UIController.instance.cameraUI, out lastPos);
		RectTransformUtility.ScreenPointToWorldPointInRectangle(this.transform as RectTransform, currPos, UIController.instance.cameraUI, out currPos);

		lastPos.y = 0;
		currPos.y = 0;

		Vector3 target = spinner.position;

		Vector3 v1 = currPos - target;
		Vector3 v2 = lastPos - target;

		float angle = Vector3.Angle(v1, v2);
		// (v1 - v2).x equals currPos.x - lastPos.x, so dragging toward smaller x gives a negative
		// angle.
		if ((v1 - v2).x < 0)
		{
			angle = -angle;
		}
		rotTotalY += angle;
		spinner.AddEulerAnglesY(angle);

		// Keeps the rotation within 350 to 360 or 0 to 50 degrees. For example, 300 becomes 350
		// and 60 becomes 50.
		if (spinner.eulerAngles.y > 180)
		{
			if (spinner.eulerAngles.y<350)
			{
				spinner.SetEulerAnglesY(350);
			}
		}
		else
		{
			if (spinner.eulerAngles.y>50)
			{
				spinner.SetEulerAnglesY(50);
			}
		}

		// The raw screen position is stored because the next OnDrag converts lastPos to world
		// space again.
		lastPos = Input.mousePosition;
	}
	public void OnEndDrag(PointerEventData eventData)
	{
		if (entering) { return; }
		if (isChoose) { return; }
		if (rotTarY != -1)
		{
			//如果正在更替角色,不进行后续操作
			return;
		}
		lastPos = new Vector3(9999, 9999, 9999);
		float y = spinner.eulerAngles.y;

		// Snapping example: y = 20 with a net positive drag goes to 35, otherwise to 0; y = 355
		// goes to 35 if the drag was positive, otherwise to 360.
		if (y >= 0 && y < 35)
		{
			rotTarY = rotTotalY > 0 ? 35 : 0;
		}
		else if(y>=35&&y<70)
		{
			rotTarY = 35;
		}
		else if (y >= 70 && y < 180)
		{
			rotTarY = rotTotalY > 0 ? 70 : 0;
		}
		else
		{
			rotTarY = rotTotalY > 0 ? 35 : 360;
		}
		rotTotalY = 0;
	}

	void Update()
	{
		if (rotTarY > -1)
		{
			// Within 1 degree the spinner snaps exactly. Targets 0 and 360 map to slot 1, 35 maps
			// to slot 0, and 70 sets currentPosition to -1 but position to 1.
			if (Mathf.Abs(spinner.eulerAngles.y - rotTarY) <= 1)
			{
				spinner.SetEulerAnglesY(rotTarY);

				if (rotTarY == 0 || rotTarY == 360)
				{
					currentPosition = 1;
					position = 1;
				}
				else if (rotTarY == 35)
				{
					currentPosition = 0;
					position = 0;
				}
				else if (rotTarY == 70)
				{
					currentPosition = -1;
					position = 1;
				}
				UpdateUI();
				PlayRoleSound();

				models[position].Play("Win2", true);
				OnAnimationShowUI();
				rotTarY = -1;
			}
			else
			{
				float y = spinner.eulerAngles.y;
				// Each frame covers 10 × deltaTime of the remaining gap; at 60 fps that is about
				// one sixth of the distance.
				float y2 = (rotTarY - y) * 10 * Time.deltaTime + y;
				spinner.SetEulerAnglesY(y2);
			}
		}
	}

	int currentPosition = 0;
	/// <summary>
	/// 上一个按钮还是下一个按钮
	/// </summary>
	public void OnClickChangeRole(int value)
	{
		if (entering) { return; }
		if (isChoose) { return; }

		// pos must be 0 or 1, so the buttons only move between 35 degrees (slot 0) and 0 degrees
		// (slot 1).
		int pos = currentPosition + value;
		if (pos >= 0 && pos <= 1)
		{
			currentPosition += value;
			if (currentPosition == -1)
				rotTarY = 70;
			else if (currentPosition == 0)
				rotTarY = 35;
			else if (currentPosition == 1)
				rotTarY = 0;
			lastPos = new Vector3(9999, 9999, 9999);
			OnAnimationHideUI();
			MasterAudio.PlaySound("ScrollCity");
		}
	}

	/// <summary>
	/// At 0 or -1 the second button is shown, and at 1 the first, so only the button that can still
	/// move is visible.
	/// </summary>
	void SetButton(int value)
	{
		switch (value)
		{
			case -1:
				objButtons[0].SetActive(false);
				objButtons[1].SetActive(true);
				break;
			case 0:
				objButtons[0].SetActive(false);
				objButtons[1].SetActive(true);
				break;
			case 1:
				objButtons[0].SetActive(true);
				objButtons[1].SetActive(false);
				break;
		}
	}
}
