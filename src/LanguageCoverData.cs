/// <summary>
/// Supplies the login, update and in-game UI text for the active language as an integer-keyed
/// table, and looks up fonts by language. The CoverLanguage property builds the table lazily on its
/// first read. It picks the English set when LanguageConfig.ID equals the enum's default value and
/// the zh_hant set when it equals zh_hant, and leaves the table empty for any other value. That
/// same first read also rewrites the GUILD_DUTY and CAREER arrays from entries 81 to 86, so their
/// initial literals only hold until the table has been touched. GetCover is the read path: it looks
/// up a key, turns escaped newline pairs into real line breaks and can splice caller strings into
/// the text at a separator character. GetFontLanguage picks a Resources folder by language and a
/// font file name by a small type code.
/// </summary>
public class LanguageCoverData : UnityEngine.MonoBehaviour {
    public LanguageCoverData() {
    }
    /// <summary>
    /// Cache behind CoverLanguage, where null means not yet built. Once filled it is never reset,
    /// so a later change of LanguageConfig.ID does not change the text that is returned.
    /// </summary>
    private static System.Collections.Generic.Dictionary<int, string> coverLanguage = null;
    /// <summary>
    /// Guild rank labels indexed 0 to 2. The first read of CoverLanguage replaces this array with
    /// entries 81, 82 and 83 in the active language, so code that reads it before then sees these
    /// literal values.
    /// </summary>
    public static string[] GUILD_DUTY = new string[]{"普通成员", "长老", "会长"};
    /// <summary>
    /// Class labels with an empty slot 0, so values 1 to 3 index straight in. The first read of
    /// CoverLanguage replaces this array with an empty string followed by entries 84, 85 and 86.
    /// For a language with no entries, all four slots end up empty.
    /// </summary>
    public static string[] CAREER = new string[]{string.Empty, "战士", "射手", "法师"};
    /// <summary>
    /// Read-only, lazily built table. Each key may appear only once per language branch, because
    /// Dictionary.Add throws ArgumentException on a duplicate key, and that would surface on the
    /// first read of this property.
    /// </summary>
    public static System.Collections.Generic.Dictionary<int, string> CoverLanguage {
        get {
            if (coverLanguage == null) {
                // The field is assigned before it is filled. The GetCover calls further down read
                // this property again, and this way they find it non-null and use this same
                // dictionary instead of starting another build.
                coverLanguage = new System.Collections.Generic.Dictionary<int, string>();
                // default(LanguageType) is the enum's zero value, and that value selects the
                // English strings. Key numbers are shared across branches, so a new key must be
                // added to every branch, or GetCover returns an empty string for it in the
                // languages that lack it.
                if (LanguageConfig.ID == default(LanguageType)) {
                    coverLanguage.Add(1, "Switch User");
                    coverLanguage.Add(2, "Server List");
                    coverLanguage.Add(3, "Select Server");
                    coverLanguage.Add(4, "Last Login: ");
                    coverLanguage.Add(5, "Unselected");
                    coverLanguage.Add(6, "Register");
                    coverLanguage.Add(7, "Guest Login");
                    coverLanguage.Add(8, "Notice");
                    coverLanguage.Add(9, "Login");
                    coverLanguage.Add(10, "Username:");
                    coverLanguage.Add(11, "Password:");
                    coverLanguage.Add(12, "Enter Username");
                    coverLanguage.Add(13, "Remember Password");
                    coverLanguage.Add(14, "Forgot?");
                    coverLanguage.Add(15, "Login");
                    coverLanguage.Add(16, "New User");
                    coverLanguage.Add(17, "Re-type:");
                    coverLanguage.Add(18, "Read and Accept");
                    coverLanguage.Add(19, "User Agreement");
                    coverLanguage.Add(20, "Reset Password");
                    coverLanguage.Add(21, "Send to Email");
                    coverLanguage.Add(22, "Send to Phone");
                    coverLanguage.Add(23, "Verification:");
                    coverLanguage.Add(24, "Register a game account to sign in");
                    coverLanguage.Add(25, "New Password:");
                    coverLanguage.Add(26, "Enter Username:");
                    coverLanguage.Add(27, "Select");
                    coverLanguage.Add(28, "Enter verification code");
                    coverLanguage.Add(29, "Enter verification code");
                    coverLanguage.Add(30, "Cellphone Register");
                    coverLanguage.Add(31, "Phone No.:");
                    coverLanguage.Add(32, "Veri. Code:");
                    coverLanguage.Add(33, "Set Password:");
                    coverLanguage.Add(34, "Send Code");
                    coverLanguage.Add(35, "Skip");
                    coverLanguage.Add(36, "Register");
                    coverLanguage.Add(37, "Enter Cellphone No. (11 digits)");
                    coverLanguage.Add(38, "Enter 4 digits verification code");
                    coverLanguage.Add(39, "Enter Password");
                    coverLanguage.Add(40, "Cellphone Register");
                    coverLanguage.Add(41, "Register");
                    coverLanguage.Add(42, "4 to 12 characters, Letters or Numbers only");
                    coverLanguage.Add(43, "Case sensitive, Letters or Numbers, 6+ characters");
                    coverLanguage.Add(44, "Enter password again to confirm");
                    coverLanguage.Add(45, "Used to retrieve your password");
                    coverLanguage.Add(46, "Get");
                    coverLanguage.Add(47, "Version:");
                    // The [#] marker is where GetCover inserts the first element of its
                    // replaceStrings argument when called with the default '#' separator. For
                    // example, passing {"abc"} splits this into "Delete account [" and "]?
                    // Irreversible." and yields "Delete account [abc]? Irreversible."
                    coverLanguage.Add(48, "Delete account [#]? Irreversible.");
                    coverLanguage.Add(49, "Username must be 4 characters or longer");
                    coverLanguage.Add(50, "Password must be 6 characters or longer");
                    coverLanguage.Add(51, "Two new passwords do not match, try again.");
                    coverLanguage.Add(52, "Please agree to User Agreement first.");
                    coverLanguage.Add(53, "Username available");
                    coverLanguage.Add(54, "Network issue, check and try again");
                    coverLanguage.Add(55, "Please use 6 or more characters for password");
                    coverLanguage.Add(56, "New Passwords do not match");
                    coverLanguage.Add(57, "Used to retrieve your password");
                    coverLanguage.Add(58, "Incorrect Email format");
                    coverLanguage.Add(59, "Email available");
                    coverLanguage.Add(60, "Sent. Please check linked Email.");
                    coverLanguage.Add(61, "Sent. Please check linked Cellphone.");
                    coverLanguage.Add(62, " Sec");
                    coverLanguage.Add(63, "Resend");
                    coverLanguage.Add(64, "Username must be 6 characters or longer");
                    coverLanguage.Add(65, "Enter 4 digits verification code");
                    coverLanguage.Add(66, "Successfully changed!");
                    coverLanguage.Add(67, "Enter correct username");
                    coverLanguage.Add(68, "Username already exists");
                    coverLanguage.Add(69, "Successfully verified!");
                    coverLanguage.Add(70, "Data error, please close and restart the game!");
                    coverLanguage.Add(71, "Enter correct Cellphone No.");
                    coverLanguage.Add(72, "Cellphone No. available");
                    coverLanguage.Add(73, "Verification Code sent, check cellphone.");
                    coverLanguage.Add(74, "Incorrect Cellphone No.");
                    coverLanguage.Add(75, "Please login before linking");
                    coverLanguage.Add(76, "Cellphone Linked");
                    coverLanguage.Add(77, "None");
                    coverLanguage.Add(78, "Gems");
                    coverLanguage.Add(79, "Pal");
                    coverLanguage.Add(80, "Foe");
                    coverLanguage.Add(81, "Member");
                    coverLanguage.Add(82, "Elder");
                    coverLanguage.Add(83, "Leader");
                    coverLanguage.Add(84, "Fighter");
                    coverLanguage.Add(85, "Archer");
                    coverLanguage.Add(86, "Mage");
                    coverLanguage.Add(87, " ");
                    coverLanguage.Add(88, "AP fully recovered! It's time to roll again.");
                    coverLanguage.Add(89, "Master, free AP is ready to collect, come now!");
                    coverLanguage.Add(90, "Master, get your free AP now to continue the adventure!");
                    coverLanguage.Add(91, "Master, free AP is here, and your team awaits!");
                    coverLanguage.Add(92, "Master, maids miss you, please come visit them!");
                    coverLanguage.Add(93, "Info");
                    coverLanguage.Add(94, "Ok");
                    coverLanguage.Add(95, "Return");
                    coverLanguage.Add(96, "Please check network connection and try again.");
                    coverLanguage.Add(97, "Weak network signal, please check.");
                    coverLanguage.Add(98, "New version detected, more fun, click Return to Download.");
                    // The \n here is a real line break in the C# literal, and the \" pairs are
                    // escaped quotes, so GetCover's replacement of backslash-n pairs finds nothing
                    // to change in this entry.
                    coverLanguage.Add(99, "Network disconnected, reconnected now? \n(or tap \"Return\" to exit game)");
                    coverLanguage.Add(100, "Checking game version, please wait…\n");
                    coverLanguage.Add(101, "Preparing game resources…");
                    coverLanguage.Add(102, "Cannot connect to the internet, please check then try again.");
                    coverLanguage.Add(103, "Resource file not found, please uninstall and re-install.");
                    coverLanguage.Add(104, "Resource file extracting failed, please uninstall and re-install.");
                    coverLanguage.Add(105, "Resource extracting error, please uninstall and re-install.");
                    coverLanguage.Add(106, "Failed to load resources file, grant permission or re-install.");
                    // Entries 107 to 114 carry composite-format placeholders such as {0} and {1}.
                    // GetCover does not fill them and returns them as written, so they must be
                    // filled with string.Format or similar after the lookup.
                    coverLanguage.Add(107, "Local code:({0}), resources size table error!)");
                    coverLanguage.Add(108, "Local code:({0}), update table error!)");
                    coverLanguage.Add(109, "No Package:::URL:{0},Error::{1}");
                    coverLanguage.Add(110, "Local code:({0}), failed to retrieve local resources!)");
                    coverLanguage.Add(111, "Local code:({0}), failed to download network resources(1)!)");
                    coverLanguage.Add(112, "Local code:({0}), failed to load resources(1)!)");
                    coverLanguage.Add(113, "Partial resources download failed, please restart or re-install game.");
                    // When passed through string.Format, the {0:0.0} placeholder rounds to one
                    // decimal, so a size of 12.34 shows as 12.3.
                    coverLanguage.Add(114, "New game version available({0:0.0}M), suggest update under Wi-Fi connection (Tap [Return] to exit game without updating)");
                    coverLanguage.Add(115, "Retry ");
                    // Keys 116 and 117 hold empty strings in this branch. GetCover returns
                    // string.Empty for them, the same result as for a missing key, so a caller
                    // cannot tell the two cases apart.
                    coverLanguage.Add(116, string.Empty);
                    coverLanguage.Add(117, string.Empty);
                    coverLanguage.Add(118, "Athena");
                    coverLanguage.Add(119, "This is our last stand!");
                    coverLanguage.Add(120, "Nightingale");
                    coverLanguage.Add(121, "For everyone we hold dear!");
                    coverLanguage.Add(122, "Denaris");
                    coverLanguage.Add(123, "Your destructions end here!");
                    coverLanguage.Add(124, "Demon King");
                    coverLanguage.Add(125, "You reached me, but it will be in vain!");
                    coverLanguage.Add(126, "Bow to my power and die!");
                    coverLanguage.Add(127, "No…cannot…I will not be destroyed!");
                    coverLanguage.Add(128, "Downloading files and updating the game…");
                    coverLanguage.Add(129, "Your epic adventure will begin soon…\nLet's remember the heroes of the last great war…");
                    coverLanguage.Add(130, "Don't show today");
                    coverLanguage.Add(131, "Preparing game files…(no data usage)");
                    coverLanguage.Add(132, "Downloading files and updating the game…");
                    coverLanguage.Add(133, "changed");
                    coverLanguage.Add(134, "Network timed out, please check the connection.");
                    coverLanguage.Add(135, "Please login");
                    coverLanguage.Add(136, "Enter username");
                    coverLanguage.Add(137, "Enter password");
                    coverLanguage.Add(138, "Username doesn't exist!");
                    coverLanguage.Add(139, "Incorrect password!");
                    coverLanguage.Add(140, "Between 4-12 characters, Letters or Numbers only");
                    coverLanguage.Add(141, "Username must contain 4 or more characters.");
                    coverLanguage.Add(142, "Username must contain 12 or fewer characters.");
                    coverLanguage.Add(143, "Incorrect email address format.");
                    coverLanguage.Add(144, "Username already exists!");
                    coverLanguage.Add(145, "The email is already linked to another username.");
                    coverLanguage.Add(146, "Enter email");
                    coverLanguage.Add(147, "Email is already linked.");
                    coverLanguage.Add(148, "Please try again after 60 seconds.");
                    coverLanguage.Add(149, "Verification code sent to email, please check.");
                    coverLanguage.Add(150, "Enter correct verification code from the email.");
                    coverLanguage.Add(151, "Username is not linked to an email.");
                    coverLanguage.Add(152, "Username is not linked to any Phone number.");
                } else if (LanguageConfig.ID == LanguageType.zh_hant) {
                    coverLanguage.Add(1, "切換帳號");
                    coverLanguage.Add(2, "服務器列表");
                    coverLanguage.Add(3, "點擊選區");
                    coverLanguage.Add(4, "上次登入:");
                    coverLanguage.Add(5, "未選");
                    coverLanguage.Add(6, "遊戲注冊");
                    coverLanguage.Add(7, "遊客登入");
                    coverLanguage.Add(8, "公告");
                    coverLanguage.Add(9, "登入帳號");
                    coverLanguage.Add(10, "賬  號:");
                    coverLanguage.Add(11, "密  碼:");
                    coverLanguage.Add(12, "請輸入手機號或者帳號");
                    coverLanguage.Add(13, "記住密碼");
                    coverLanguage.Add(14, "忘記密碼?");
                    coverLanguage.Add(15, "登入");
                    coverLanguage.Add(16, "注冊新賬號");
                    coverLanguage.Add(17, "確定密碼:");
                    coverLanguage.Add(18, "我已仔細閱讀並同意");
                    coverLanguage.Add(19, "《遊戲用戶服務條款》");
                    coverLanguage.Add(20, "找回密碼 ");
                    coverLanguage.Add(21, "發送到郵箱");
                    coverLanguage.Add(22, "發送到手機");
                    coverLanguage.Add(23, "驗證方式:");
                    coverLanguage.Add(24, "手機注冊後可使用手機號直接登陸.");
                    coverLanguage.Add(25, "新的密碼: ");
                    coverLanguage.Add(26, "請輸入要找回的帳號或手機號");
                    coverLanguage.Add(27, "請選擇驗證方式");
                    coverLanguage.Add(28, "請輸入收到的驗證碼");
                    coverLanguage.Add(29, "請輸入新的用戶密碼");
                    coverLanguage.Add(30, "手機快注");
                    coverLanguage.Add(31, "手機門號:");
                    coverLanguage.Add(32, "驗證碼:");
                    coverLanguage.Add(33, "設置密碼:");
                    coverLanguage.Add(34, "發送驗證碼");
                    coverLanguage.Add(35, "跳 過");
                    coverLanguage.Add(36, "注 冊");
                    coverLanguage.Add(37, "請輸入您的手機門號（11位）");
                    coverLanguage.Add(38, "請輸入手機收到的4位驗證碼");
                    coverLanguage.Add(39, "請快速設置您的密碼");
                    coverLanguage.Add(40, "手機注冊");
                    coverLanguage.Add(41, "帳號注冊");
                    coverLanguage.Add(42, "須由字母、數字組合而成(4-12位)");
                    coverLanguage.Add(43, "字母、數字、符號組成，最短6位，區分大小寫");
                    coverLanguage.Add(44, "請再次輸入您的密碼");
                    coverLanguage.Add(45, "用于找回您的賬號密碼 (可選)");
                    coverLanguage.Add(46, "還可獲得");
                    coverLanguage.Add(47, "版本號:");
                    coverLanguage.Add(48, "確認刪除帳號[#]嗎?");
                    coverLanguage.Add(49, "賬號長度不小于4個字符");
                    coverLanguage.Add(50, "密碼長度不小于6個字符");
                    coverLanguage.Add(51, "2次密碼不一致");
                    coverLanguage.Add(52, "請先同意《遊戲用戶服務條款》");
                    coverLanguage.Add(53, "賬號可以使用");
                    coverLanguage.Add(54, "網絡檢驗失敗");
                    coverLanguage.Add(55, "請輸入6位以上密碼字符");
                    coverLanguage.Add(56, "密碼不一致");
                    coverLanguage.Add(57, "用于找回您的賬號密碼 (可選)");
                    coverLanguage.Add(58, "郵箱格式不正確");
                    coverLanguage.Add(59, "郵箱可以注冊");
                    coverLanguage.Add(60, "發送成功，請查看已綁定郵箱");
                    coverLanguage.Add(61, "發送成功,請查看已綁定手機");
                    coverLanguage.Add(62, " 秒");
                    coverLanguage.Add(63, "重新發送");
                    coverLanguage.Add(64, "賬號長度不小于6個字符");
                    coverLanguage.Add(65, "請輸入4位驗證碼");
                    coverLanguage.Add(66, "修改成功");
                    coverLanguage.Add(67, "請輸入正確的賬號或手機號");
                    coverLanguage.Add(68, "用戶存在");
                    coverLanguage.Add(69, "驗證碼正確");
                    coverLanguage.Add(70, "數據格式有問題，請重啓遊戲!");
                    coverLanguage.Add(71, "請輸入正確手機門號");
                    coverLanguage.Add(72, "手機可以使用");
                    coverLanguage.Add(73, "驗證碼發送成功,請查詢手機");
                    coverLanguage.Add(74, "手機門號不正確");
                    coverLanguage.Add(75, "請先登入後再綁定帳號");
                    coverLanguage.Add(76, "綁定成功");
                    coverLanguage.Add(77, "無");
                    coverLanguage.Add(78, "鑽石");
                    coverLanguage.Add(79, "結拜");
                    coverLanguage.Add(80, "仇人");
                    coverLanguage.Add(81, "普通成員");
                    coverLanguage.Add(82, "長老");
                    coverLanguage.Add(83, "會長");
                    coverLanguage.Add(84, "戰士");
                    coverLanguage.Add(85, "射手");
                    coverLanguage.Add(86, "法師");
                    coverLanguage.Add(87, "區");
                    coverLanguage.Add(88, "體力已經完全恢複了，是時候大開殺戒了。");
                    coverLanguage.Add(89, "團長，體力禮包送到，今天也要加油哦！");
                    coverLanguage.Add(90, "團長，帶上您的體力禮包，繼續冒險吧~");
                    coverLanguage.Add(91, "團長大人，您有新的體力禮包哦！");
                    coverLanguage.Add(92, "親，妹子還在等著你哦！求摸頭哦！");
                    coverLanguage.Add(93, "提示");
                    coverLanguage.Add(94, "確定 ");
                    coverLanguage.Add(95, "返回 ");
                    coverLanguage.Add(96, "請檢查網絡後重試 ");
                    coverLanguage.Add(97, "檢查到網絡信號較差,請檢查網絡!");
                    coverLanguage.Add(98, "檢測到新版本，更多新功能，點擊返回【下載】");
                    coverLanguage.Add(99, "網絡受限，是否重連?\n(選擇\"返回\"退出遊戲)");
                    coverLanguage.Add(100, "正請求網絡，判斷資源版本，請稍後。\n");
                    coverLanguage.Add(101, "解析素材中...");
                    coverLanguage.Add(102, "網絡受限制，請檢查本地網絡後再試");
                    coverLanguage.Add(103, "資源版本文件不存在，請聯系客服");
                    coverLanguage.Add(104, "資源版本文件解析出錯，請聯系客服");
                    coverLanguage.Add(105, "解釋資源出錯，請聯系客服");
                    coverLanguage.Add(106, "加載資源分包出錯，請聯系客服");
                    coverLanguage.Add(107, "本地代碼:({0}), 資源大小列表異常!)");
                    coverLanguage.Add(108, "本地代碼:({0}), 更新列表異常!)");
                    coverLanguage.Add(109, "不跟包:::URL:{0},Error::{1}");
                    coverLanguage.Add(110, "本地代碼:({0}), 獲取本地資源異常!)");
                    coverLanguage.Add(111, "本地代碼:({0}), 網絡資源下載失敗(1)!)");
                    coverLanguage.Add(112, "本地代碼:({0}), 加載資源異常!)");
                    coverLanguage.Add(113, "部份資源下載失敗，確認重新下載失敗的資源！或重新啓動遊戲");
                    coverLanguage.Add(114, "有新的遊戲版本({0:0.0}M)，建議在無線網絡下更新(選擇[返回]則退出遊戲)");
                    coverLanguage.Add(115, "重試 ");
                    coverLanguage.Add(116, "抵制不良遊戲 拒絕盜版遊戲 注意自我保護 謹防上當受騙\n適度遊戲益腦 沈迷遊戲傷身 合理安排時間 享受健康生活");
                    coverLanguage.Add(117, "批準文號:新廣出審[2017]779號   出版物號:ISBN 978-7-7979-4398-7\n遊戲著作權人: 示例互娛工作室 出版服務單位: 範例數位書局");
                    coverLanguage.Add(118, "光明大将军");
                    coverLanguage.Add(119, "大家绝不能后退！");
                    coverLanguage.Add(120, "影夜");
                    coverLanguage.Add(121, "岂可让你们在此乱来！");
                    coverLanguage.Add(122, "幻儿");
                    coverLanguage.Add(123, "一口气消灭魔王吧！");
                    coverLanguage.Add(124, "红魔王");
                    coverLanguage.Add(125, "这就是我的力量！！");
                    coverLanguage.Add(126, "试试这个吧！");
                    coverLanguage.Add(127, "不！我不可能被打败的！");
                    coverLanguage.Add(128, "正在下载最新版本更新文件...");
                    coverLanguage.Add(129, "精彩的冒险马上开始，请您稍等片刻\n正在为您加载一场史诗级战役（不消耗流量）");
                    coverLanguage.Add(130, "今日不再提醒");
                    coverLanguage.Add(131, "正在解壓本地資源...(解壓不會消耗網絡流量)");
                    coverLanguage.Add(132, "正在下載最新版本更新文件...");
                    coverLanguage.Add(133, "修改");
                    coverLanguage.Add(134, "本地网络超时");
                    coverLanguage.Add(135, "Please login");
                    coverLanguage.Add(136, "请输入用户名");
                    coverLanguage.Add(137, "请输入密码!");
                    coverLanguage.Add(138, "用户不存在!");
                    coverLanguage.Add(139, "密码错误!");
                    coverLanguage.Add(140, "Between 4-12 characters, Letters or Numbers only");
                    coverLanguage.Add(141, "账号必须大于4个字符!");
                    coverLanguage.Add(142, "账号必须小于12个字符!");
                    coverLanguage.Add(143, "邮箱格式错误!");
                    coverLanguage.Add(144, "用户已经存在!");
                    coverLanguage.Add(145, "邮箱已经被注册，请换一个吧");
                    coverLanguage.Add(146, "请输入邮箱!");
                    coverLanguage.Add(147, "新邮箱已经绑定过!");
                    coverLanguage.Add(148, "60秒后再试!");
                    coverLanguage.Add(149, "验证码已经发送,请到邮箱查询");
                    coverLanguage.Add(150, "请输入正确验证码");
                    coverLanguage.Add(151, "帐号未绑定邮箱");
                    coverLanguage.Add(152, "帐号未绑定手机");
                }
                // Runs after either branch, and also for an unmatched language, so the public
                // arrays follow the table just built. The GetCover calls here re-enter
                // CoverLanguage, which returns at once because the field is already non-null.
                GUILD_DUTY = new string[]{GetCover(81, null, '#'), GetCover(82, null, '#'), GetCover(83, null, '#')};
                // Slot 0 stays empty so that positions 1 to 3 line up with entries 84 to 86,
                // matching the layout of the field's initial value.
                CAREER = new string[]{string.Empty, GetCover(84, null, '#'), GetCover(85, null, '#'), GetCover(86, null, '#')};
            }
            // Later reads skip the build and return the cached dictionary. Every caller shares
            // this one instance, so adding or removing entries through it changes what all later
            // GetCover calls see.
            return coverLanguage;
        }
    }
    /// <summary>
    /// Loads a font from Resources by joining a language folder with the file name from GetFontStr.
    /// Resources.Load returns null when no asset exists at the path, and that null is passed
    /// straight back to the caller.
    /// </summary>
    public static UnityEngine.Font GetFontLanguage(int _type = 0) {
        UnityEngine.Font font = null;
        // The zh_hans folder serves the default language value and, through the final else, every
        // language other than zh_hant. Only zh_hant gets its own folder; for example, type 1 under
        // zh_hant loads "Font/zh_hant/32buleBtnR".
        if (LanguageConfig.ID == default(LanguageType)) {
            font = UnityEngine.Resources.Load<UnityEngine.Font>("Font/zh_hans/" + GetFontStr(_type));
        } else if (LanguageConfig.ID == LanguageType.zh_hant) {
            font = UnityEngine.Resources.Load<UnityEngine.Font>("Font/zh_hant/" + GetFontStr(_type));
        } else {
            font = UnityEngine.Resources.Load<UnityEngine.Font>("Font/zh_hans/" + GetFontStr(_type));
        }
        return font;
    }
    /// <summary>
    /// Maps a font type code to a file name. Only 0 and 1 have names; any other code falls through
    /// the switch and leaves the empty string, so GetFontLanguage then asks for the bare folder
    /// path, such as "Font/zh_hans/".
    /// </summary>
    private static string GetFontStr(int _type = 0) {
        string fontName = string.Empty;
        int fontType = _type;
        switch (fontType) {
        case 0:
            fontName = "32yellowR";
            break;
        case 1:
            fontName = "32buleBtnR";
            break;
        }
        return fontName;
    }
    /// <summary>
    /// Returns the text for key, reading CoverLanguage so the table is built on first use. Missing
    /// keys and null entries both give string.Empty rather than an exception. When replaceStrings
    /// is given, the text is cut at each split character and the pieces are rejoined with
    /// replaceStrings[i] placed after piece i.
    /// </summary>
    public static string GetCover(int key, string[] replaceStrings = null, char split = '#') {
        string text;
        // TryGetValue keeps an unknown key from throwing, and the null check turns a null value
        // stored in the dictionary into the same empty result.
        if (!CoverLanguage.TryGetValue(key, out text) || text == null) {
            return string.Empty;
        }
        // Turns each two-character backslash-n sequence into a real newline, for text that holds
        // the escape as literal characters. The built-in entries already use real line breaks, so
        // this only changes text holding the escaped form.
        text = text.Replace("\\n", "\n");
        // A null replaceStrings skips all splitting. The text is returned with only the newline
        // change, even if it contains split characters.
        if (replaceStrings != null) {
            // Consecutive separators produce empty pieces, and each still gets its replacement.
            // For example, "a##b" with {"X","Y"} splits into "a", "", "b" and becomes "aXYb".
            string[] parts = text.Split(new char[]{split});
            // No separator in the text means a single piece, so the text comes back unchanged and
            // replaceStrings is ignored.
            if (parts.Length <= 1) {
                return text;
            }
            string result = string.Empty;
            // Take text "a#b#c" with replaceStrings {"X"}. The pieces are "a", "b" and "c"; i=0
            // adds "a" plus "X", i=1 adds "b" with nothing because 1 is past the array, and i=2
            // adds "c", giving "aXbc". With {"X","Y","Z"} the result is "aXbYcZ", because a
            // replacement past the last separator is still appended after the final piece.
            for (int count = parts.Length, i = 0; i < count; i++) {
                // When replaceStrings is shorter than the number of separators, the later
                // separators are removed with nothing put in their place. An empty array therefore
                // yields the text with every separator deleted.
                result = result + parts[i] + (i >= replaceStrings.Length ? string.Empty : replaceStrings[i]);
            }
            return result;
        }
        // Reached only when replaceStrings is null, so this text has had only the newline change
        // applied.
        return text;
    }
}
