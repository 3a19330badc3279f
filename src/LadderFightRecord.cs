/*
 * Draws one row of the ladder fight record list. Assigning vo redraws the row: the win or lose
 * icon, the rank-change arrow, a pet portrait cell, level, fight power, elapsed days and a rank
 * badge. The portrait cell is created on the first assignment and given new data on later ones, so
 * a table view can recycle the row. Portrait data comes from the record fields plus the skill of
 * the base_pet row whose id matches the record's pid. OnDestroy unhooks and clears that portrait
 * cell.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
public class LadderFightRecord : MonoBehaviour
{
    private LadderFightRecordVo _vo;
    [SerializeField]
    private Transform playerIcon;
    [SerializeField]
    private Text playerName;
    [SerializeField]
    private Text lvText;
    [SerializeField]
    private Text fight;
    [SerializeField]
    private Text time;
    [SerializeField]
    private Image currentResultIcon;
    [SerializeField]
    private Image currentFloatIcon;
    [SerializeField]
    private Image background;
    [SerializeField]
    private Image theThreeIcon;
    private CommonCell cell;
    [SerializeField]
    private Image THIcon;
    [SerializeField]
    private Text rankText;
    [SerializeField]
    private Image otherRankbackground;
    [SerializeField]
    private Sprite[] rankBackground;
    [SerializeField]
    private Sprite[] upDownIcon;
    [SerializeField]
    private Sprite[] leastThree;
    [SerializeField]
    private Sprite[] winLostIcon;
    private string[] DAY_STR = { "今天", "天前" };
    public LadderFightRecordVo vo
    {
        get
        {
            return _vo;
        }
        // Setting vo redraws the row at once, so the serialized fields must be wired before the
        // first assignment.
        set
        {
            _vo = value;
            uiUpdate();
        }
    }
    void Awake()
    {

    }
    void Start()
    {

    }
    private void uiUpdate()
    {
        if (_vo != null)
        {
            // fightResult is a numeric string used as an index into winLostIcon; for example "1"
            // selects winLostIcon[1].
            var flag = Convert.ToInt32(_vo.fightResult);
            currentResultIcon.sprite = winLostIcon[flag];
            // The arrow is turned back on at every refresh because a recycled row may have hidden
            // it for an earlier record.
            currentFloatIcon.gameObject.SetActive(true);
            currentResultIcon.SetNativeSize();
            // RankChange gives "Up", "Down", "Level" or "error"; upDownIcon[1] is used for Up and
            // upDownIcon[0] for Down.
            string floatIconFlag = _vo.RankChange();
            if (floatIconFlag == "Up")
            {
                currentFloatIcon.sprite = upDownIcon[1];
            }
            else if (floatIconFlag == "Down")
            {
                currentFloatIcon.sprite = upDownIcon[0];
            }
            else if (floatIconFlag == "Level")
            {
                currentFloatIcon.gameObject.SetActive(false);
            }
            // Raid records and records without a pre-fight rank show no arrow, whatever RankChange
            // returned.
            if (_vo.isRaids == 1 || floatIconFlag == "error")
            {
                currentFloatIcon.gameObject.SetActive(false);
            }
            // The portrait cell is created once per row and its click handler is subscribed only
            // then, so reuse does not add duplicate handlers.
            if (cell == null)
            {
                CommonCellData data = new CommonCellData(getUserPetData(_vo));
                data.hideLv = true;
                cell = CommonCell.Create(playerIcon, data);
                cell.onPointerClick += OnClickCell;
            }
            else
            {
                CommonCellData cellData = new CommonCellData(getUserPetData(_vo));
                cellData.hideLv = true;
                cell.Data = cellData;
            }
            // The portrait component is switched off after every refresh, whether it was just
            // created or reused.
            cell.enabled = false;
            // For raid records vo.lv returns the player's current level rather than the level
            // stored in the record.
            lvText.text = Language.Get(25014, new string[] { _vo.lv.ToString() }, '#');
            fight.text = _vo.fight.ToString();
            time.text = formationLastDay(_vo.time);
            playerName.text = _vo.name;
            // Ranks 1 to 3 index leastThree and rankBackground by rank minus one, so rank 2 uses
            // index 1 (rank must be at least 1 here). Any other rank uses the last rankBackground
            // sprite and shows the number as text.
            if (_vo.rank <= 3)
            {
                theThreeIcon.sprite = leastThree[_vo.rank - 1];
                background.sprite = rankBackground[_vo.rank - 1];
                theThreeIcon.gameObject.SetActive(true);
                theThreeIcon.SetNativeSize();
                THIcon.gameObject.SetActive(false);
                rankText.gameObject.SetActive(false);
                otherRankbackground.gameObject.SetActive(false);
            }
            else
            {
                theThreeIcon.gameObject.SetActive(false);
                background.sprite = rankBackground[rankBackground.Length - 1];
                THIcon.gameObject.SetActive(true);
                rankText.gameObject.SetActive(true);
                rankText.text = _vo.rank.ToString();
                otherRankbackground.gameObject.SetActive(true);
            }
        }
    }

    private void OnClickCell(CommonCell obj)
    {
    }

    /// <summary>
    /// Builds a display-only User_pet from the record fields, with card 0, position 1 and exp 0
    /// fixed, and the skill taken from the base_pet row with the same id as vo.pid.
    /// </summary>
    private User_pet getUserPetData(LadderFightRecordVo vo)
    {
        Base_pet mainPet = Singleton.Instance.DBH.SelectFirstDB<Base_pet>("base_pet", "`id` = " + vo.pid.ToString());
        User_pet retPet = new User_pet() { id = vo.id, uid = vo.uid, pid = vo.pid, lv = vo.lv, grow = vo.grow, skill = mainPet.skill, card = 0, position = 1, exp = 0 };
        return retPet;
    }

    /// <summary>
    /// Works out the midnight that starts the replay's day and the midnight after it. If the
    /// current server time is before that next midnight, the fight is shown as today (text 25012).
    /// Otherwise whole days = (dayZero minus replay midnight) / 86400. For example, a fight at
    /// 15:00 three days ago gives 3 × 86400 / 86400 = 3.
    /// </summary>
    private string formationLastDay(int time)
    {
        DateTime timeOfReplay = Func.StampToDateTime(time.ToString());
        DateTime timeReplayZero = new DateTime(timeOfReplay.Year, timeOfReplay.Month, timeOfReplay.Day, 0, 0, 0);
        DateTime next = timeReplayZero.AddDays(1);
        int retreplayTimeZero = Func.DateTimeToStamp(timeReplayZero);
        int retTimeTomorrowZero = Func.DateTimeToStamp(next);
        int curtimeStamp = Singleton.Instance.curServerTime;
        int timeZeroOfToday = Singleton.Instance.dayZero;
        if (curtimeStamp < retTimeTomorrowZero)
        {
            return Language.Get(25012, null, '#');
        }
        int differenceDay = (timeZeroOfToday - retreplayTimeZero) / (60 * 60 * 24);
        return Language.Get(25013, new string[] { differenceDay.ToString() }, '#');
    }

    /// <summary>
    /// Releases the portrait cell that the first vo assignment created.
    /// </summary>
    void OnDestroy()
    {
        cell.onPointerClick -= OnClickCell;
        cell.Clear();
        _vo = null;
    }
}
