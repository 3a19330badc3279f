/*
 * Binds a phone number to the account saved in PlayerPrefs. Two inputs hold the number and a
 * 4-character code. Each input has a live check that calls the SDK and sets a reminder text and a
 * status icon through ViewCheck. Sending a code disables the send button for a 60-second countdown
 * coroutine. The final bind needs a saved account and password and valid inputs before it calls
 * SDK.Instance.BoundMobile.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BoundMobile : MonoBehaviour {
		[SerializeField]
		private Sprite[] spChecks;
		[SerializeField]
		private Text[] boundMobileReminders;
		[SerializeField]
		private InputField[] boundMobileInputs;
		[SerializeField]
		private Image[] boundMobileChecks;

		private void Awake() {

		}

		/** 绑定手机 */
		public void OnClickBoundMobile() {
				string account = PlayerPrefs.GetString (GamePrefs.GameAccount.ToString (), string.Empty);
				string	pwd = PlayerPrefs.GetString (GamePrefs.GamePassword.ToString (), string.Empty);
				// Binding uses the saved login credentials, so it stops with a tip when either one
				// is empty.
				if (account == null || pwd == null || account.Equals (string.Empty) || pwd.Equals (string.Empty)) {
						DataPort.tip.ViewSys ("请先登录后再绑定帐号");
						return;
				}

				string mobile = boundMobileInputs[0].text;
				string code = boundMobileInputs[1].text;
				if (!Func.isMobile (boundMobileInputs [0].text)) {
						DataPort.tip.ViewSys ("手机号码不正确");
						return;
				}
				if (code.Length != 4) {
						DataPort.tip.ViewSys ("请输入4位验证码");
						return;
				}

				SDK.Instance.BoundMobile (account, pwd, mobile, code, ()=>{
						// On success the password is written back only when the keep-password
						// preference is 1, and Options.pwInit is set in every case.
						int _check = PlayerPrefs.GetInt (GamePrefs.KeepPassword.ToString (), 0);
						if (_check == 1) {
                                PlayerPrefs.SetString (GamePrefs.GamePassword.ToString (), pwd);
						}
						Options.pwInit = pwd;
						DataPort.tip.ViewSys("绑定成功");
				}, (err)=>{
					DataPort.tip.ViewSys(SDK.Code2Msg(err));
				});
		}

	public void OnInputCheckBoundMobile(){
			if (!Func.isMobile (boundMobileInputs [0].text)) {
					boundMobileReminders [0].text = "<color=red>" + LanguageKit.GetLabel ("请输入正确手机号码") + "</color>";
					// Status 1 marks an error and status 2 shows the pending state while the SDK
					// check runs. The success callback switches to status 0.
					ViewCheck (boundMobileChecks [0], true, 1);
			} else {
					ViewCheck (boundMobileChecks [0], true, 2);
					boundMobileReminders [0].text = string.Empty;

					SDK.Instance.CheckMobile (boundMobileInputs [0].text, () => {
							boundMobileReminders [0].text = LanguageKit.GetLabel ("手机可以使用");
							ViewCheck (boundMobileChecks [0], true, 0);
					}, d => {
							// Prefers the server's "err" text and falls back to the generic
							// network-failure label.
							if (d.ContainsKey ("err")) {
									boundMobileReminders [0].text = "<color=red>" + d ["err"] + "</color>";
							} else {
									boundMobileReminders [0].text = "<color=red>" + LanguageKit.GetLabel ("网络检验失败") + "</color>";
							}
							ViewCheck (boundMobileChecks [0], true, 1);
					});
			}
	}
	public void OnInputCheckBoundMobileToken(){
			if (boundMobileInputs [1].text.Length != 4) {
					boundMobileReminders [1].text = "<color=red>" + LanguageKit.GetLabel ("请输入4位验证码") + "</color>";
					ViewCheck (boundMobileChecks [1], true, 1);
			} else {
					ViewCheck (boundMobileChecks [1], true, 2);
					boundMobileReminders [1].text = string.Empty;

					// Checks the code against the number currently in the first input, so editing
					// the number afterwards changes what is checked.
					SDK.Instance.CheckToken2 (boundMobileInputs [0].text, boundMobileInputs [1].text, () => {
							boundMobileReminders [1].text = LanguageKit.GetLabel ("验证码正确");
							ViewCheck (boundMobileChecks [1], true, 0);
					}, d => {
							if (d.ContainsKey ("err")) {
									boundMobileReminders [1].text = "<color=red>" + d ["err"] + "</color>";
							} else {
									boundMobileReminders [1].text = "<color=red>" + LanguageKit.GetLabel ("网络检验失败") + "</color>";
							}
							ViewCheck (boundMobileChecks [1], true, 1);
					});
			}
	}
	
	/** 绑定手机时获取验证码 */
	public void OnClickSendVarificationCodeBoundMobile(Text txtBtnTitle) {
			string mobile = boundMobileInputs[0].text;
			// Numbers shorter than 11 characters are rejected before the format check.
			if (mobile.Length < 11) {
					DataPort.tip.ViewSys ("请输入正确手机号码");
					return;
			}
			if (!Func.isMobile (boundMobileInputs [0].text)) {
					DataPort.tip.ViewSys ("请输入正确手机号码");
					return;
			}

			SDK.Instance.SendCode2 (mobile, () => {
					// The button is disabled only after the SDK confirms sending, so a failed send
					// leaves it usable.
					txtBtnTitle.transform.parent.GetComponent<Button>().interactable = false;
					StartCoroutine(RoutineCountDownCodeResend(txtBtnTitle));
					DataPort.tip.ViewSys("验证码发送成功,请查询手机");
			}, (err) => {
					DataPort.tip.ViewDialog(SDK.Code2Msg(err));
			});
	}

		/// <summary>
		/// status is used directly as an index into spChecks, and SetNativeSize resizes the icon to
		/// the new sprite.
		/// </summary>
		private void ViewCheck(Image img, bool active, int status){
				img.gameObject.SetActive (active);
				if (active) {
						img.sprite = spChecks [status];
						img.SetNativeSize ();
				}
		}

		/** 倒计时重新发送验证码 */
		IEnumerator RoutineCountDownCodeResend(Text txtBtnTitle) {
				// Waits one frame, then shows 60 down to 1 at one-second steps before re-enabling
				// the button and restoring its label.
				yield return null;

				int sec = 60;
				while(sec > 0){
						txtBtnTitle.text = sec + " 秒";
						yield return new WaitForSeconds(1f);
						sec--;
				}

				txtBtnTitle.transform.parent.GetComponent<Button>().interactable = true;
				txtBtnTitle.text = "发送验证码";
		}

		public void OnClickCloseUI() {
				MainController.CloseUI ("BoundMobile", false);
		}
}
