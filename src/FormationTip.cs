/*
 * Tip bubble that shows itself when the formation could be improved and hides itself otherwise. It
 * re-checks every time fight power changes.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class FormationTip : MonoBehaviour
{
    [SerializeField]
    private FormationType formationType;

    [SerializeField]
    private LanguageLabel txtFormationTip;

    [SerializeField]
    private RectTransform rectT;

    [SerializeField]
    private bool isChectQuilty = true;
    private float[] tip = new float[] { 188f, 289f};
    void Awake()
    {
        // The handler is attached in Awake and removed in OnDestroy. It keeps running while the
        // object is hidden, so UpdateUI can show it again.
        DataPort.pet.onUpdateUserFightPower += OnValueChanged;
        UpdateUI();
    }

    private void OnValueChanged()
    {
        UpdateUI();
    }

    private void UpdateUI()
    {
        List<User_pet> listUserPetInPosition = DataPort.pet.GetUserPetsInPosition(formationType);
        List<User_pet> listAllUserPet = DataPort.pet.GetAllUserPet();
        listAllUserPet = listAllUserPet.FindAll(p => p.lv > 0);
        int num = listUserPetInPosition.Count;
        // First rule: fewer than 3 pets in position while more pets above level 0 are owned. For
        // example, 2 placed and 5 owned shows the tip.
        if (num < 3 && listAllUserPet.Count > num)
        {
            gameObject.SetActive(true);
            if (txtFormationTip != null)
                txtFormationTip.text = DataPort.pet.IsHasCanCallHero() ? Language.Get(46013) : Language.Get(46014);

            // The background width follows the text's preferred width plus 20 of padding.
            rectT.SetSize(txtFormationTip.preferredWidth + 20f, rectT.rect.height);
            return;
        }
        else
        {
            // Second rule, when enabled: take the highest-quality owned pet that is not placed. If
            // any placed pet that is not a role pet has lower quality, show the upgrade tip. For
            // example, placed qualities 2, 3 and 4 against a best unplaced quality of 4 shows it.
            if (isChectQuilty)
            {
                List<User_pet> listNot = GetLIistUserPetNotUp(listAllUserPet);
                if (listNot.Count > 0)
                {
                    listNot.Sort((x, y) =>
                    {
                        return -x.BasePet.quality.CompareTo(y.BasePet.quality);
                    });
                    User_pet userPetNot = listNot[0];
                    for (int i = 0; i < num; i++)
                    {
                        if (listUserPetInPosition[i].IsRole()) continue;
                        if (listUserPetInPosition[i].BasePet.quality < userPetNot.BasePet.quality)
                        {
                            if (txtFormationTip != null)
                                txtFormationTip.text = Language.Get(46015);
                            rectT.SetSize(txtFormationTip.preferredWidth + 20f, rectT.rect.height);
                            gameObject.SetActive(true);
                            return;
                        }
                    }
                }
            }
        }

        // Reached when neither rule applies.
        gameObject.SetActive(false);
    }

    // 得到未上阵的 宠物list
    List<User_pet> GetLIistUserPetNotUp(List<User_pet> _listUserPet)
    {
        // The position field checked depends on formationType. A value of 0 or below counts as not
        // placed in that formation.
        List<User_pet> listNotInPosition = _listUserPet.FindAll(p => {
            switch (formationType)
            {
                case FormationType.PIG:
                    return p.positionPig <= 0;
                case FormationType.MAID:
                    return p.positionMaid <= 0;
                case FormationType.LADDER:
                    return p.positionLadder <= 0;
                default:
                    return p.position <= 0;
            }
        });
        return listNotInPosition;
    }

    void OnDestroy()
    {
        DataPort.pet.onUpdateUserFightPower -= OnValueChanged;
    }
}
