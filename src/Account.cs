/*
 * Drives an account settings panel with several forms: turning a visitor account into a named
 * account with a password and optional email, binding a mobile number with a four-character
 * verification code, checking the fields of a forgotten-password form and sending its codes, and
 * changing the password. Each form keeps parallel arrays of inputs, status icons and reminder
 * texts that share indexes. Per-field OnInput handlers check locally, show a pending icon, then
 * ask SDK.Instance and show pass or fail in its callbacks. Submit handlers repeat the local
 * checks, call the matching SDK request, and on success store the new password and call updateUI,
 * which rebuilds fields, tabs and reminders from SDK.Instance state.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using DG.Tweening;
using SimpleSQL;
using LitJson;

public class Account : MonoBehaviour
{
    /// <summary>
    /// Icons picked by ViewCheck's status index. In this file, 0 is shown for a pass, 1 for a
    /// failure, and 2 while a server check is still pending.
    /// </summary>
    [SerializeField]
    Sprite[] spChecks;

    /// <summary>
    /// Hide is active while no mobile is bound and Show while one is; updateUI always toggles the
    /// two as opposite states.
    /// </summary>
    [SerializeField]
    GameObject mobileBoundedHide;
    [SerializeField]
    GameObject mobileBoundedShow;
    [SerializeField]
    TabController tabController;
    [SerializeField]
    GameObject accountBoundedHide;

    //注册账户和绑定手机input
    [SerializeField]
    InputField[] inputsRegister;
    /// <summary>
    /// These share indexes with inputsRegister, whose layout is 0 account name, 1 password, 2
    /// repeated password, 3 email.
    /// </summary>
    [SerializeField]
    Image[] registerChecks;
    [SerializeField]
    Text[] registerReminders;

    //修改密码input
    [SerializeField]
    InputField[] inputsChangePass;
    /// <summary>
    /// These share indexes with inputsChangePass, whose layout is 0 old password, 1 new password, 2
    /// repeated new password.
    /// </summary>
    [SerializeField]
    Image[] checksChangePass;
    [SerializeField]
    Text[] remindersChangePass;

    //忘记密码input
    [SerializeField]
    InputField[] inputsForgetPwd;
    /// <summary>
    /// These share indexes with inputsForgetPwd, whose layout is 0 account name, 1 code, 2 new
    /// password, 3 repeated password.
    /// </summary>
    [SerializeField]
    Image[] forgetPwdChecks;
    [SerializeField]
    Text[] forgetPwdReminders;

    //绑定手机input
    [SerializeField]
    Text[] register2Reminders;
    /// <summary>
    /// Layout is 0 mobile number, 1 four-character code, 2 password, 3 repeated password;
    /// register2Reminders and register2Checks use the same indexes.
    /// </summary>
    [SerializeField]
    InputField[] inputsRegister2;
    [SerializeField]
    Image[] register2Checks;

    //绑定手机（已经绑定的账户）
    [SerializeField]
    Text[] boundMobileReminders;
    /// <summary>
    /// Layout is 0 mobile number, 1 four-character code, with reminders and checks at the same
    /// indexes.
    /// </summary>
    [SerializeField]
    InputField[] boundMobileInputs;
    [SerializeField]
    Image[] boundMobileChecks;

    private JsonData curServer = null;
    bool isStart = false;

    void Awake()
    {

    }

    public void OnClickOpenDeclare()
    {
        SDK.Instance.OpenDeclare();
    }

    // Use this for initialization
    void Start()
    {
        updateUI();

    }

    /// <summary>
    /// Rebuilds the panel from SDK.Instance state. It is called at Start and again after each
    /// successful register, bind or unbind, so every input it enables, disables or fills must be
    /// kept in sync with these three branches: mobile, visitor status and email.
    /// </summary>
    void updateUI()
    {
        //如果账户存在显示
        if (SDK.Instance.username != null)
        {
            // A mobile value of "0" is handled like no mobile at all. In that case the number
            // stays editable and the unbound hint is shown.
            inputsRegister[0].text = SDK.Instance.username;
        }

        //如果手机存在 不可修改
        if (SDK.Instance.mobile != null && !SDK.Instance.mobile.Equals("0"))
        {
            inputsRegister2[0].text = SDK.Instance.mobile;
            inputsRegister2[0].enabled = false;
            mobileBoundedHide.gameObject.SetActive(false);
            mobileBoundedShow.gameObject.SetActive(true);
            register2Reminders[0].text = "<color=red>" + Language.Get(38060) + "</color>";
        }
        else
        {
            mobileBoundedHide.gameObject.SetActive(true);
            mobileBoundedShow.gameObject.SetActive(false);
            inputsRegister2[0].enabled = true;
            register2Reminders[0].text = Language.Get(38061);
        }

        // A registered user gets tab 2 and locked account fields. A visitor gets tab 1 with the
        // account fields cleared and editable, and sees the password fields of the mobile form.
        if (!SDK.Instance.isVisitor)
        {
            //如果不是游客
            tabController.hide(1);
            tabController.show(2);

            inputsRegister[0].text = SDK.Instance.username;
            inputsRegister[0].enabled = false;
            inputsRegister[1].enabled = false;
            inputsRegister[2].enabled = false;
            // Registered users bind a mobile without typing a password, so the mobile form's
            // password and repeat fields (indexes 2 and 3) are hidden.
            inputsRegister2[3].gameObject.SetActive(false);
            inputsRegister2[2].gameObject.SetActive(false);
            accountBoundedHide.gameObject.SetActive(false);

            //设置tab上已绑定提示
            tabController.btnTabs[0].transform.FindChild("Status0").GetComponent<Text>().text = Language.Get(38062);
            tabController.btnTabs[0].transform.FindChild("Status1").GetComponent<Text>().text = Language.Get(38062);

            registerReminders[0].text = "<color=red>" + Language.Get(38063) + "</color>";
        }
        else
        {
            //如果是游客
            tabController.hide(2);
            tabController.show(1);

            //设置tab上已绑定提示
            tabController.btnTabs[0].transform.FindChild("Status0").GetComponent<Text>().text = Language.Get(38027);
            tabController.btnTabs[0].transform.FindChild("Status1").GetComponent<Text>().text = Language.Get(38027);


            inputsRegister[0].text = string.Empty;
            inputsRegister[0].enabled = true;
            inputsRegister[1].enabled = true;
            inputsRegister[2].enabled = true;
            accountBoundedHide.gameObject.SetActive(true);
            inputsRegister2[3].gameObject.SetActive(true);
            inputsRegister2[2].gameObject.SetActive(true);
            registerReminders[0].text = Language.Get(38064);
        }

        //邮箱显示处理
        if (SDK.Instance.email != null && !SDK.Instance.email.EndsWith("game.example"))
        {
            // An email that is null, or that ends with the "game.example" suffix, is handled like
            // no email: the field is cleared and left editable.
            inputsRegister[3].text = SDK.Instance.email;
            inputsRegister[3].enabled = false;
            registerReminders[3].text = "<color=red>" + Language.Get(38065) + "</color>";
        }
        else
        {
            inputsRegister[3].text = string.Empty;
            inputsRegister[3].enabled = true;
            registerReminders[3].text = Language.Get(38066);
        }
    }

    /// <summary>
    /// 游客注册==》注册账户（填写账户 手机验证  修改密码）
    /// 游客提交注册
    /// </summary>
    public void OnClickAccountRegister(Toggle togIsAgree)
    {
        //获取游客账户
        string _userName = PlayerPrefs.GetString(GamePrefs.GameAccount.ToString(), string.Empty);
        // The visitor's current credentials come from PlayerPrefs and are sent as the old login.
        // Missing keys default to an empty string, so the empty checks below are the ones that
        // catch an unsaved visitor.
        string _userPwd = PlayerPrefs.GetString(GamePrefs.GamePassword.ToString(), string.Empty);

        //登陆参数判断
        if (_userName == null || _userPwd == null || _userName.Equals(string.Empty) || _userPwd.Equals(string.Empty))
        {
            DataPort.tip.ViewSys(Language.Get(38067));
            return;
        }

        //新账户信息
        string _newUserName = inputsRegister[0].text;
        // Checks run in this order and stop at the first failure, each showing one tip. The order
        // is name at least 4 characters, password at least 6, repeat equal, then the agreement
        // toggle. The email is sent without being checked here.
        string _newPwd = inputsRegister[1].text;
        string _newPwdCheck = inputsRegister[2].text;
        string _newMail = inputsRegister[3].text;

        //账户 密码 邮箱 检查
        if (_newUserName.Length < 4)
        {
            DataPort.tip.ViewSys(Language.Get(38068));
            return;
        }
        if (_newPwd.Length < 6)
        {
            DataPort.tip.ViewSys(Language.Get(38069));
            return;
        }
        if (!_newPwd.Equals(_newPwdCheck))
        {
            DataPort.tip.ViewSys(Language.Get(38046));
            return;
        }
        //没有签协议 不能修改
        if (!togIsAgree.isOn)
        {
            DataPort.tip.ViewSys(Language.Get(38047));
            return;
        }

        // On success the new name and password go into the login history and Options.pwInit before
        // updateUI runs. Failures are turned into text by SDK.Code2Msg.
        SDK.Instance.ChangeName(_userName, _userPwd, _newUserName, _newPwd, _newMail,
        () =>
        {
            //历史登陆账户 密码 绑定该账户 以后忘记密码 可以进行
            SDK.Instance.addHistory(_newUserName, _newPwd);
            Options.pwInit = _newPwd;

            updateUI();
            DataPort.tip.ViewSys(Language.Get(38044));
        }, (err) =>
        {
            DataPort.tip.ViewSys(SDK.Code2Msg(err));
        });

    }

    /// <summary>
    /// 游客注册==》绑定手机
    /// </summary>
    /// <param name="togIsAgree">Toggle is agree.</param>
    public void OnClickAccountRegister2(Toggle togIsAgree)
    {
        //获取游客账户
        string _userName = PlayerPrefs.GetString(GamePrefs.GameAccount.ToString(), string.Empty);
        // A visitor must type a password in the mobile form, and it replaces the stored one.
        // Registered users keep the PlayerPrefs password.
        string _userPwd = PlayerPrefs.GetString(GamePrefs.GamePassword.ToString(), string.Empty);
        // Worked case for a visitor: mobile "13812345678", code "1234" and password "abcdef" typed
        // twice all pass. A three-character code stops at the length check with tip 38071.
        if (SDK.Instance.isVisitor)
        {
            _userPwd = inputsRegister2[2].text;
        }

        //注册账户信息
        string _token = inputsRegister2[1].text;
        string _mobile = inputsRegister2[0].text;

        //账户 密码 验证码检查
        if (!isMobile(_mobile))
        {
            DataPort.tip.ViewSys(Language.Get(38070));
            return;
        }
        if (_userPwd.Length < 6)
        {
            DataPort.tip.ViewSys(Language.Get(38069));
            return;
        }
        if (_token.Length != 4)
        {
            DataPort.tip.ViewSys(Language.Get(38071));
            return;
        }
        //判断协议是否签署
        if (!togIsAgree.isOn)
        {
            DataPort.tip.ViewSys(Language.Get(38047));
            return;
        }
        //判断重复密码
        if (!inputsRegister2[3].text.Equals(inputsRegister2[2].text))
        {
            DataPort.tip.ViewSys(Language.Get(38046));
            return;
        }

        // After binding, the stored password is rewritten only when KeepPassword is 1.
        // Options.pwInit is always updated, then the UI is refreshed.
        SDK.Instance.BoundMobile(_userName, _userPwd, _mobile, _token, () =>
        {
            //更新保存的密码
            int keepPass = PlayerPrefs.GetInt(GamePrefs.KeepPassword.ToString(), 0);
            if (keepPass == 1)
            {
                PlayerPrefs.SetString(GamePrefs.GamePassword.ToString(), _userPwd);
            }
            Options.pwInit = _userPwd;
            DataPort.tip.ViewSys(Language.Get(38072));
            updateUI();
        }, (err) =>
        {
            DataPort.tip.ViewSys(SDK.Code2Msg(err));
        });
    }

    /// <summary>
    /// Uses the same mobile and code fields as the bind form, but calls UnBoundMobile and needs no
    /// password. Its checks are valid number, 4-character code, then the agreement toggle.
    /// </summary>
    public void OnClickAccountRegister22(Toggle togIsAgree)
    {
        //注册账户信息
        string _token = inputsRegister2[1].text;
        string _mobile = inputsRegister2[0].text;

        //账户 密码 验证码检查
        if (!isMobile(_mobile))
        {
            DataPort.tip.ViewSys(Language.Get(38070));
            return;
        }
        if (_token.Length != 4)
        {
            DataPort.tip.ViewSys(Language.Get(38071));
            return;
        }
        //判断协议是否签署
        if (!togIsAgree.isOn)
        {
            DataPort.tip.ViewSys(Language.Get(38047));
            return;
        }

        // On success only a tip is shown and updateUI is rerun to rebuild the mobile section from
        // SDK.Instance.mobile.
        SDK.Instance.UnBoundMobile(_mobile, _token, () =>
        {
            DataPort.tip.ViewSys(Language.Get(38087));
            updateUI();
        }, (err) =>
        {
            DataPort.tip.ViewSys(SDK.Code2Msg(err));
        });

    }

    /// <summary>
    /// 检查注册Account账户
    /// </summary>
    public void OnInputCheckRegisterAccount()
    {
        // Fails locally below 4 characters. Otherwise the pending icon (2) is shown until
        // CheckUserName answers. In the error data, an "err" message from the server is preferred
        // over the generic text 38050.
        if (inputsRegister[0].text.Length < 4)
        {
            registerReminders[0].text = "<color=red>" + Language.Get(38073) + "</color>";
            ViewCheck(registerChecks[0], true, 1);
            return;
        }

        ViewCheck(registerChecks[0], true, 2);
        registerReminders[0].text = string.Empty;
        //try 验证账户是否已经存在
        SDK.Instance.CheckUserName(inputsRegister[0].text,
        () =>
        {
            registerReminders[0].text = Language.Get(38049);
            ViewCheck(registerChecks[0], true, 0);
        }, (d) =>
        {
            if (d.ContainsKey("err"))
            {
                registerReminders[0].text = "<color=red>" + d["err"] + "</color>";
            }
            else
            {
                registerReminders[0].text = "<color=red>" + Language.Get(38050) + "</color>";
            }
            ViewCheck(registerChecks[0], true, 1);
        });

    }

    /// <summary>
    /// When active is false the icon is only hidden, and status is ignored. SetNativeSize is needed
    /// because the three sprites may differ in size.
    /// </summary>
    void ViewCheck(Image img, bool active, int status)
    {
        img.gameObject.SetActive(active);
        if (active)
        {
            img.sprite = spChecks[status];
            img.SetNativeSize();
        }
    }

    /// <summary>
    /// 检查密码为空
    /// </summary>
    public void OnInputCheckRegisterPassword()
    {
        // Only length is checked; 5 characters fail and 6 pass. There is no server call, so the
        // icon goes straight to 0.
        if (inputsRegister[1].text.Length < 6)
        {
            registerReminders[1].text = "<color=red>" + Language.Get(38074) + "</color>";
            ViewCheck(registerChecks[1], true, 1);
            return;
        }

        ViewCheck(registerChecks[1], true, 0);
        registerReminders[1].text = string.Empty;
    }

    /// <summary>
    /// 检查重复密码
    /// </summary>
    public void OnInputCheckRegisterPassword2()
    {
        if (!inputsRegister[2].text.Equals(inputsRegister[1].text))
        {
            registerReminders[2].text = "<color=red>" + Language.Get(38043) + "</color>";
            ViewCheck(registerChecks[2], true, 1);
            return;
        }
        ViewCheck(registerChecks[2], true, 0);
        registerReminders[2].text = string.Empty;
    }

    /// <summary>
    /// 检查邮箱输入
    /// </summary>
    public void OnInputCheckRegisterEmail()
    {
        // An empty email is allowed: the icon is hidden and the neutral hint 38075 is shown
        // instead of an error.
        if (inputsRegister[3].text.Length == 0)
        {
            ViewCheck(registerChecks[3], false, 0);
            registerReminders[3].text = Language.Get(38075);
            return;
        }

        //正则表达式格式看是否符合
        System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(
            @"^\s*([A-Za-z0-9_-]+(\.\w+)*@(\w+\.)+\w{2,5})\s*$");

        registerReminders[3].text = string.Empty;
        if (!reg.IsMatch(inputsRegister[3].text))
        {
            registerReminders[3].text = "<color=red>" + Language.Get(38052) + "</color>";
            ViewCheck(registerChecks[3], true, 1);
            return;
        }

        // Only a well-formed address reaches CheckMail. Its pending icon is replaced by 0 or 1
        // when the callback runs.
        ViewCheck(registerChecks[3], true, 2);
        //try 验证邮箱是否已经存在
        SDK.Instance.CheckMail(inputsRegister[3].text,
        () =>
        {
            registerReminders[3].text = Language.Get(38053);
            ViewCheck(registerChecks[3], true, 0);
        }, (d) =>
        {
            if (d.ContainsKey("err"))
            {
                registerReminders[3].text = "<color=red>" + d["err"] + "</color>";
            }
            else
            {
                registerReminders[3].text = "<color=red>" + Language.Get(38050) + "</color>";
            }
            ViewCheck(registerChecks[3], true, 1);
        });
    }

    /// <summary>
    /// Sends a code for the account typed in the forgotten-password form. The button is disabled
    /// only once the SDK reports success, so a failed send leaves it clickable.
    /// </summary>
    public void OnClickSendVarificationCode(Text txtBtnTitle)
    {
        string _userName = inputsForgetPwd[0].text;
        if (_userName.Length < 4)
        {
            DataPort.tip.ViewSys(Language.Get(38068));
            return;
        }

        //发送验证码
        SDK.Instance.SendCode(_userName, () =>
        {
            // The Text passed in must be a child of the Button, because the button is found
            // through the text's parent.
            txtBtnTitle.transform.parent.GetComponent<Button>().interactable = false;
            StartCoroutine(RoutineCountDownCodeResend(txtBtnTitle));
            DataPort.tip.ViewSys(Language.Get(38076));
        }, (err) =>
        {
            DataPort.tip.ViewSys(SDK.Code2Msg(err));
        });
    }

    public void OnClickSendVarificationCode3(Text txtBtnTitle)
    {
        string _userName = inputsForgetPwd[0].text;

        //发送验证码
        SDK.Instance.SendCode3(_userName, () =>
        {
            txtBtnTitle.transform.parent.GetComponent<Button>().interactable = false;
            StartCoroutine(RoutineCountDownCodeResend(txtBtnTitle));
            DataPort.tip.ViewSys(Language.Get(38077));
        }, (err) =>
        {
            DataPort.tip.ViewSys(SDK.Code2Msg(err));
        });
    }
    /// <summary>
    /// The first yield delays by one frame. The label then counts from 60 down to 1, one second per
    /// step, so the button stays disabled about 60 seconds before it is re-enabled and relabelled
    /// with 38033.
    /// </summary>
    IEnumerator RoutineCountDownCodeResend(Text txtBtnTitle)
    {
        yield return null;
        int sec = 60;
        while (sec > 0)
        {
            txtBtnTitle.text = sec + " " + Language.Get(38088);
            yield return new WaitForSeconds(1);
            sec--;
        }
        txtBtnTitle.transform.parent.GetComponent<Button>().interactable = true;
        txtBtnTitle.text = Language.Get(38033);
    }

    /// <summary>
    /// 检查账户
    /// </summary>
    public void OnInputCheckForgetPwdAccount()
    {
        // Valid account names here are 4 to 12 characters. Both shorter and longer names fail
        // locally with 38079.
        if (inputsForgetPwd[0].text.Length < 4 || inputsForgetPwd[0].text.Length > 12)
        {
            forgetPwdReminders[0].text = "<color=red>" + Language.Get(38079) + "</color>";
            ViewCheck(forgetPwdChecks[0], true, 1);
            return;
        }
        // This check is reversed compared with registration, because the account must already
        // exist. A successful CheckUserName is shown as a failure, and failure data with code
        // "1009" is shown as a pass.
        ViewCheck(forgetPwdChecks[0], true, 2);

        SDK.Instance.CheckUserName(inputsForgetPwd[0].text,
        () =>
        {
            forgetPwdReminders[0].text = "<color=red>" + Language.Get(38078) + "</color>";
            ViewCheck(forgetPwdChecks[0], true, 1);
        }, (d) =>
        {
            // Any other failure shows the server's "err" text if present, and otherwise the
            // generic 38050.
            if (d.ContainsKey("code") && d["code"].ToString() == "1009")
            {
                forgetPwdReminders[0].text = Language.Get(38079);
                ViewCheck(forgetPwdChecks[0], true, 0);
            }
            else if (d.ContainsKey("err"))
            {
                forgetPwdReminders[0].text = "<color=red>" + d["err"] + "</color>";
                ViewCheck(forgetPwdChecks[0], true, 1);
            }
            else
            {
                forgetPwdReminders[0].text = "<color=red>" + Language.Get(38050) + "</color>";
                ViewCheck(forgetPwdChecks[0], true, 1);
            }
        });
    }

    /// <summary>
    /// The code must be exactly 4 characters. It is sent together with the account in field 0, so
    /// the account check should pass first.
    /// </summary>
    public void OnInputCheckForgetPwdCode()
    {
        if (inputsForgetPwd[1].text.Length != 4)
        {
            forgetPwdReminders[1].text = "<color=red>" + Language.Get(38071) + "</color>";
            ViewCheck(forgetPwdChecks[1], true, 1);
            return;
        }
        // While the server check is pending the code icon shows status 2, and the callbacks set 0
        // or 1.
        ViewCheck(forgetPwdChecks[1], true, 2);
        forgetPwdReminders[0].text = string.Empty;

        SDK.Instance.CheckToken(inputsForgetPwd[0].text, inputsForgetPwd[1].text,
        () =>
        {
            forgetPwdReminders[1].text = Language.Get(38080);
            ViewCheck(forgetPwdChecks[1], true, 0);
        }, (d) =>
        {
            if (d.ContainsKey("err"))
            {
                forgetPwdReminders[1].text = "<color=red>" + d["err"] + "</color>";
            }
            else
            {
                forgetPwdReminders[1].text = "<color=red>" + Language.Get(38050) + "</color>";
            }
            ViewCheck(forgetPwdChecks[1], true, 1);
        });

    }

    /// <summary>
    /// Only length is checked here: fewer than 4 characters fails. On a pass, the hint text 38081
    /// replaces the reminder.
    /// </summary>
    public void OnInputCheckForgetPwdPassword()
    {
        if (inputsForgetPwd[2].text.Length < 4)
        {
            forgetPwdReminders[2].text = "<color=red>" + Language.Get(38074) + "</color>";
            ViewCheck(forgetPwdChecks[2], true, 1);
            return;
        }
        forgetPwdReminders[2].text = Language.Get(38081);
        ViewCheck(forgetPwdChecks[2], true, 0);
    }

    public void OnInputCheckForgetPwdPassword2()
    {
        if (!inputsForgetPwd[3].text.Equals(inputsForgetPwd[2].text))
        {
            forgetPwdReminders[3].text = "<color=red>" + Language.Get(38043) + "</color>";
            ViewCheck(forgetPwdChecks[3], true, 1);
            return;
        }
        forgetPwdReminders[3].text = string.Empty;
        ViewCheck(forgetPwdChecks[3], true, 0);
    }

    /// <summary>
    /// Accepts exactly 11 digits whose first digit is 1 and whose second is 3 to 9. For example,
    /// "13812345678" passes, while "12812345678" and "1381234567" fail.
    /// </summary>
    public bool isMobile(string txt)
    {
        string pattern = @"^1[3456789]{1}\d{9}$";
        if (System.Text.RegularExpressions.Regex.IsMatch(txt, pattern))
        {
            return true;
        }
        return false;
    }

    //绑定手机
    public void OnInputCheckRegister2Account()
    {
        // An invalid number fails locally. A valid one shows pending until CheckMobile answers,
        // with the server's "err" text preferred over 38050.
        if (!isMobile(inputsRegister2[0].text))
        {
            register2Reminders[0].text = "<color=red>" + Language.Get(38082) + "</color>";
            ViewCheck(register2Checks[0], true, 1);
            return;
        }

        // The reminder is cleared before the request so an old error text does not stay visible
        // while the server check is pending.
        ViewCheck(register2Checks[0], true, 2);
        register2Reminders[0].text = string.Empty;

        //try 验证手机号码是否已经存在
        SDK.Instance.CheckMobile(inputsRegister2[0].text,
        () =>
        {
            register2Reminders[0].text = Language.Get(38083);
            ViewCheck(register2Checks[0], true, 0);
        }, (d) =>
        {
            if (d.ContainsKey("err"))
            {
                register2Reminders[0].text = "<color=red>" + d["err"] + "</color>";
            }
            else
            {
                register2Reminders[0].text = "<color=red>" + Language.Get(38050) + "</color>";
            }
            ViewCheck(register2Checks[0], true, 1);
        });

    }

    public void OnInputCheckRegister2Password()
    {
        if (inputsRegister2[2].text.Length < 6)
        {
            register2Reminders[2].text = "<color=red>" + Language.Get(38074) + "</color>";
            ViewCheck(register2Checks[2], true, 1);
            return;
        }
        ViewCheck(register2Checks[2], true, 0);
        register2Reminders[2].text = string.Empty;
    }

    public void OnInputCheckRegister2Password2()
    {
        if (!inputsRegister2[3].text.Equals(inputsRegister2[2].text))
        {
            register2Reminders[3].text = "<color=red>" + Language.Get(38043) + "</color>";
            ViewCheck(register2Checks[3], true, 1);
            return;
        }
        register2Reminders[3].text = string.Empty;
        ViewCheck(register2Checks[3], true, 0);
    }

    /// <summary>
    /// The code is sent to CheckToken2 paired with the mobile in field 0, so the number should be
    /// filled in before the code is checked.
    /// </summary>
    public void OnInputCheckRegister2Token()
    {
        if (inputsRegister2[1].text.Length != 4)
        {
            register2Reminders[1].text = "<color=red>" + Language.Get(38071) + "</color>";
            ViewCheck(register2Checks[1], true, 1);
            return;
        }
        ViewCheck(register2Checks[1], true, 2);
        register2Reminders[0].text = string.Empty;

        SDK.Instance.CheckToken2(inputsRegister2[0].text, inputsRegister2[1].text,
        () =>
        {
            register2Reminders[1].text = Language.Get(38080);
            ViewCheck(register2Checks[1], true, 0);
        }, (d) =>
        {
            if (d.ContainsKey("err"))
            {
                register2Reminders[1].text = "<color=red>" + d["err"] + "</color>";
            }
            else
            {
                register2Reminders[1].text = "<color=red>" + Language.Get(38050) + "</color>";
            }
            ViewCheck(register2Checks[1], true, 1);
        });
    }

    /// <summary>
    /// Same flow as the account-based send, but keyed by the mobile number. A number that fails
    /// isMobile shows tip 38082 without calling SendCode2.
    /// </summary>
    public void OnClickSendVarificationCode2(Text txtBtnTitle)
    {
        string _mobile = inputsRegister2[0].text;
        if (!isMobile(inputsRegister2[0].text))
        {
            DataPort.tip.ViewSys(Language.Get(38082));
            return;
        }

        //发送验证码
        SDK.Instance.SendCode2(_mobile, () =>
        {
            txtBtnTitle.transform.parent.GetComponent<Button>().interactable = false;
            StartCoroutine(RoutineCountDownCodeResend(txtBtnTitle));
            DataPort.tip.ViewSys(Language.Get(38089));
        }, (err) =>
        {
            DataPort.tip.ViewSys(SDK.Code2Msg(err));
        });
    }

    //绑定手机号
    public void OnInputCheckBoundMobile()
    {
        // Same check as OnInputCheckRegister2Account, but working on the bound-mobile inputs,
        // icons and reminders.
        if (!isMobile(boundMobileInputs[0].text))
        {
            boundMobileReminders[0].text = "<color=red>" + Language.Get(38082) + "</color>";
            ViewCheck(boundMobileChecks[0], true, 1);
            return;
        }

        ViewCheck(boundMobileChecks[0], true, 2);
        boundMobileReminders[0].text = string.Empty;
        //try 验证手机号码是否已经存在
        SDK.Instance.CheckMobile(boundMobileInputs[0].text,
        () =>
        {
            boundMobileReminders[0].text = Language.Get(38083);
            ViewCheck(boundMobileChecks[0], true, 0);
        }, (d) =>
        {
            if (d.ContainsKey("err"))
            {
                boundMobileReminders[0].text = "<color=red>" + d["err"] + "</color>";
            }
            else
            {
                boundMobileReminders[0].text = "<color=red>" + Language.Get(38050) + "</color>";
            }
            ViewCheck(boundMobileChecks[0], true, 1);
        });
    }

    /// <summary>
    /// Pairs the 4-character code with boundMobileInputs[0] for CheckToken2. Status 2 is shown
    /// until the callback sets 0 or 1.
    /// </summary>
    public void OnInputCheckBoundMobileToken()
    {
        if (boundMobileInputs[1].text.Length != 4)
        {
            boundMobileReminders[1].text = "<color=red>" + Language.Get(38071) + "</color>";
            ViewCheck(boundMobileChecks[1], true, 1);
            return;
        }
        ViewCheck(boundMobileChecks[1], true, 2);
        boundMobileReminders[0].text = string.Empty;

        SDK.Instance.CheckToken2(boundMobileInputs[0].text, boundMobileInputs[1].text,
        () =>
        {
            boundMobileReminders[1].text = Language.Get(38080);
            ViewCheck(boundMobileChecks[1], true, 0);
        }, (d) =>
        {
            if (d.ContainsKey("err"))
            {
                boundMobileReminders[1].text = "<color=red>" + d["err"] + "</color>";
            }
            else
            {
                boundMobileReminders[1].text = "<color=red>" + Language.Get(38050) + "</color>";
            }
            ViewCheck(boundMobileChecks[1], true, 1);
        });
    }

    /// <summary>
    /// Sends a code to the number in the bound-mobile form. On success the countdown coroutine
    /// disables the button for 60 seconds.
    /// </summary>
    public void OnClickSendVarificationCodeBoundMobile(Text txtBtnTitle)
    {
        string _mobile = boundMobileInputs[0].text;
        if (!isMobile(boundMobileInputs[0].text))
        {
            DataPort.tip.ViewSys(Language.Get(38082));
            return;
        }

        //发送验证码
        SDK.Instance.SendCode2(_mobile, () =>
        {
            txtBtnTitle.transform.parent.GetComponent<Button>().interactable = false;
            StartCoroutine(RoutineCountDownCodeResend(txtBtnTitle));
            DataPort.tip.ViewSys(Language.Get(38089));
        }, (err) =>
        {
            DataPort.tip.ViewSys(SDK.Code2Msg(err));
        });
    }

    //触发提交 修改密码事件
    public void OnChangePwd()
    {
        //原密码 新密码  重复输入新密码
        string _oldPwd = inputsChangePass[0].text;
        string _newPwd = inputsChangePass[1].text;
        string _newPwdCheck = inputsChangePass[2].text;

        //登陆参数检查
        if (_oldPwd.Length < 6)
        {
            // Old and new passwords both need at least 6 characters. "6" is passed as the argument
            // to the localized message so the message matches the check.
            DataPort.tip.ViewSys(Language.Get(38041, new string[] { "6" }));
            return;
        }
        if (_newPwd.Length < 6)
        {
            DataPort.tip.ViewSys(Language.Get(38042, new string[] { "6" }));
            return;
        }

        if (!_newPwd.Equals(_newPwdCheck))
        {
            DataPort.tip.ViewSys(Language.Get(38086));
            return;
        }

        //修改
        SDK.Instance.ChangePassword(_oldPwd, _newPwd,
        () =>
        {
            //更新保存的密码
            int keepPass = PlayerPrefs.GetInt(DataPort.func.GetPrefsKey(GamePrefs.KeepPassword), 0);
            // The saved password is only overwritten when KeepPassword is 1. Both prefs keys are
            // built through DataPort.func.GetPrefsKey.
            if (keepPass == 1)
            {
                PlayerPrefs.SetString(DataPort.func.GetPrefsKey(GamePrefs.GamePassword), _newPwd);
            }
            DataPort.tip.ViewSys(Language.Get(38044));
        }, (err) =>
        {
            DataPort.tip.ViewSys(SDK.Code2Msg(err));
        });

    }

    /// <summary>
    /// 检查修改密码
    /// </summary>
    public void OnChangeOldWd()
    {
        // This checks length only, at least 6 characters. Whether the old password is correct is
        // decided by the server during ChangePassword.
        string _oldPwd = inputsChangePass[0].text;

        if (_oldPwd.Length < 6)
        {
            remindersChangePass[0].text = "<color=red>" + Language.Get(38084) + "</color>";
            ViewCheck(checksChangePass[0], true, 1);
            return;
        }
        remindersChangePass[0].text = string.Empty;
        ViewCheck(checksChangePass[0], true, 0);
    }

    /// <summary>
    /// 检查新密码
    /// </summary>
    public void OnChangeNewWd()
    {
        // Uses the same 6-character minimum as OnChangePwd, so a field that passes here will not
        // be rejected by that method's length check.
        string _newPwd = inputsChangePass[1].text;

        if (_newPwd.Length < 6)
        {
            remindersChangePass[1].text = "<color=red>" + Language.Get(38085) + "</color>";
            ViewCheck(checksChangePass[1], true, 1);
            return;
        }
        remindersChangePass[1].text = string.Empty;
        ViewCheck(checksChangePass[1], true, 0);
    }

    /// <summary>
    /// 检查确认新密码
    /// </summary>
    public void OnChangeNewEntWd()
    {
        // Compares the repeat field with the new-password field using an exact, case-sensitive
        // Equals. Two empty fields count as a match.
        string _newPwd = inputsChangePass[1].text;
        string _newPwdEnter = inputsChangePass[2].text;

        if (!_newPwd.Equals(_newPwdEnter))
        {
            remindersChangePass[2].text = "<color=red>" + Language.Get(38086) + "</color>";
            ViewCheck(checksChangePass[2], true, 1);
            return;
        }

        remindersChangePass[2].text = string.Empty;
        ViewCheck(checksChangePass[2], true, 0);
    }
}
