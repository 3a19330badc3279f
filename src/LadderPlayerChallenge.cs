/*
 * Draws one opponent card on the ladder challenge screen. Assigning Vo fills in the name, a
 * portrait of the main pet picked from the opponent's team, the rank and the fight power, and
 * shows the sweep button only for low challengers. Portrait clicks and the challenge and sweep
 * buttons are forwarded through actionCell, actionChallenge and actionSweep, which the owner sets.
 * OnDestroy clears these actions, the view model's pet list and the portrait.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LadderPlayerChallenge : MonoBehaviour
{
    public LanguageLabel playerName;
    public Transform playerIcon;
    public LanguageLabel rankingData;
    public LanguageLabel battleData;
    public Button buttonChallenge;
    public Button buttonSweep;
    private LadderPlayerChallengeVo _vo;

    private CommonCell cell;
    public Action<LadderPlayerChallengeVo> actionCell;
    public Action<string> actionSweep;
    public Action<string> actionChallenge;

    void Start()
    {

    }

    private void init()
    {
        playerName.text = _vo.name;
        // For low challengers, each pet in the view model's list is set to the player's own level
        // before the portrait is built.
        if (_vo.isLowChallenge)
        {
            foreach (var item in _vo.pets)
            {
                item.lv = DataPort.user.GetUser().lv;
            }
        }
        if (cell == null)
        {
            cell = CommonCell.Create(playerIcon, DataPort.pet.GetMainRoleByList(_vo.pets));
        }
        else
        {
            cell.Data = new CommonCellData(DataPort.pet.GetMainRoleByList(_vo.pets));
        }
        // Only opponents that are not low challengers get a clickable portrait wired to
        // onClickCell.
        if (!Vo.isLowChallenge)
        {
            cell.onPointerClick = onClickCell;
            cell.enabled = true;
        }
        else
        {
            cell.enabled = false;
        }

        // "N0" formats with group separators and no decimals; 12345 shows as "12,345" under an
        // English culture.
        rankingData.text = _vo.isLowChallenge ? Language.Get(25023, null, '#') : Language.Get(25024, new string[] { _vo.rank.ToString("N0") }, '#');
        battleData.text = Language.Get(25025, new string[] { _vo.fight.ToString("N0") }, '#');
        buttonSweep.gameObject.SetActive(_vo.isLowChallenge);
    }

    private void onClickCell(CommonCell data)
    {
        if (actionCell != null)
        {
            actionCell.Invoke(Vo);
        }
    }

    void Update()
    {

    }

    public LadderPlayerChallengeVo Vo
    {
        get
        {
            return _vo;
        }
        set
        {
            _vo = value;
            init();
        }
    }

    /// <summary>
    /// actionChallenge must be set whenever Vo is non-null; it receives the opponent's uid string.
    /// </summary>
    public void challenge()
    {
        if (_vo != null)
        {
            actionChallenge(_vo.uid);
        }
    }

    public void sweep()
    {
        if (_vo != null)
        {
            actionSweep(_vo.uid);
        }
    }
    void OnDestroy()
    {
        actionCell = null;
        actionSweep = null;
        actionChallenge = null;
        if (_vo != null)
        {
            _vo.remove();
        }
        _vo = null;
        // Unity's bool conversion on the component is false both for null and for an already
        // destroyed object.
        if (cell)
        {
            cell.Clear();
        }
        cell = null;
    }
}
