/*
 * Shows a save dialog for a list of Base_dress and Base_ride items and saves them as equipped
 * through Dress.EquipDressAndRide. UpdateUI splits the items that are not owned into buyable and
 * non-buyable groups and lays out up to five cells for each. It also sums the buyable prices into
 * expectSpar and collapses empty rows. When every item is already owned, it sets saveDirectly, and
 * OnAfterShow saves without waiting for input. Both save buttons end in ContinueClose, which runs
 * the static CB, hides the role models through RideUpController.Instance and hides the dialog; the
 * close button clears CB instead.
 */
using System;
using System.Collections.Generic;
using FluorineFx;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class RideUpSaveController : UIViewController<List<object>>
{
    #region Member variables
    private const float TOTAL_H = 600;
    /// <summary>
    /// Height of the buyable row. When nothing is buyable, the second row moves up by this amount
    /// and the container shrinks by it.
    /// </summary>
    private const float CON_BUY_H = 240;
    /// <summary>
    /// Height of the non-buyable row, taken off the container height when that group is empty.
    /// </summary>
    private const float CON_CANTBUY_H = 180;

    [SerializeField]
    private GameObject[] bgContainers;
    [SerializeField]
    private Transform container;
    [SerializeField]
    private GameObject[] conRow;
    /// <summary>
    /// Ten slots: 0 to 4 hold buyable items and 5 to 9 hold non-buyable ones.
    /// </summary>
    [SerializeField]
    private GameObject[] conComCell;
    /// <summary>
    /// Price labels that line up with slots 0 to 4.
    /// </summary>
    [SerializeField]
    private Text[] txtSpar;
    [SerializeField]
    private Text txtTotalSpar;
    [SerializeField]
    private Text txtReminder;
    [SerializeField]
    private LanguageLabel txtBtnCancel;
    [SerializeField]
    private LanguageLabel txtBtnConfirm;

    private List<CommonCell> comCells = new List<CommonCell>();

    /// <summary>
    /// Total price of the buyable items shown. OnClickBtnBuyAndSave checks it against the user's
    /// spar.
    /// </summary>
    private int expectSpar = 0;
    private bool saveDirectly;
    /// <summary>
    /// Run by ContinueClose after a save. OnClickBtnClose sets it to null.
    /// </summary>
    public static Action CB;
    private static Action bye;

    #endregion
    public override void UpdateUI()
    {
        base.UpdateUI();

        List<object> canBuyDress = new List<object>();
        List<object> cannotBuyDress = new List<object>();


        foreach (object obj in data)
        {
            Type t = obj.GetType();
            if (t == typeof (Base_dress))
            {
                Base_dress bd=obj as Base_dress;
                if (!DataPort.dress.IsContainDressId(bd.id))
                {
                    // An unowned item is non-buyable when its shopId is 0 or its vip value is at
                    // or above the user's vip. Otherwise it can be bought.
                    if (bd.shopId == 0 || (obj as Base_dress).vip >= DataPort.user.GetUser().vip)
                    {
                        cannotBuyDress.Add(bd);
                    }
                    else
                    {
                        canBuyDress.Add(bd);
                    }
                }
            }
            else if (t == typeof (Base_ride))
            {
                Base_ride br = obj as Base_ride;
                if (!DataPort.ride.IsContainRideId(br.id))
                {
                    if (br.shopId == 0 || (obj as Base_ride).vip >=DataPort.user.GetUser().vip)
                    {
                        cannotBuyDress.Add(br);
                    }
                    else
                    {
                        canBuyDress.Add(obj);
                    }
                }
            }
        }

        // Every item is already owned, so there is nothing to buy: the backgrounds are hidden and
        // OnAfterShow saves at once. Because the method returns here, the two collapse branches
        // below never both run.
        if (canBuyDress.Count == 0 && cannotBuyDress.Count == 0)
        {
            foreach (GameObject go in bgContainers)
            {
                go.SetActive(false);
            }
            saveDirectly = true;
            return;
        }

        expectSpar = 0;

        if (canBuyDress.Count > 0)
        {
            // At most five buyable items get a cell and a price; any beyond that are neither shown
            // nor counted, and unused slots are hidden. For example, prices 100 and 250 give
            // expectSpar 350.
            for (int i = 0; i < 5; i++)
            {
                if (i < canBuyDress.Count)
                {
                    Type t = canBuyDress[i].GetType();
                    Base_shop bs;
                    if (t == typeof (Base_dress))
                    {
                        bs = Singleton.Instance.DBH.GetBaseData<Base_shop>((canBuyDress[i] as Base_dress).shopId);
                    }
                    else
                    {
                        bs = Singleton.Instance.DBH.GetBaseData<Base_shop>((canBuyDress[i] as Base_ride).shopId);
                    }

                    expectSpar += bs.price;
                    txtSpar[i].text = bs.price.ToString();

                    CommonCell cc = CommonCell.Create(conComCell[i].transform, canBuyDress[i]);
                    comCells.Add(cc);
                }
                else
                {
                    conComCell[i].SetActive(false);
                }
            }

            long curSpar = DataPort.user.data.spar;
            // The total turns red when current spar is below expectSpar.
            txtTotalSpar.text = (curSpar - expectSpar >= 0
                ? expectSpar.ToString()
                : "<color=red>" + expectSpar + "</color>");
        }
        else
        {
            this.conRow[0].SetActive(false);
            RectTransform rt3 = conRow[1].transform as RectTransform;
            Vector2 sd3 = rt3.anchoredPosition;
            sd3.y += CON_BUY_H;
            rt3.anchoredPosition = sd3;
            rt3 = this.container as RectTransform;
            sd3 = rt3.sizeDelta;
            sd3.y -= CON_BUY_H;
            rt3.sizeDelta = sd3;
        }

        if (cannotBuyDress.Count > 0)
        {
            for (int i = 0; i < 5; i++)
            {
                if (i < cannotBuyDress.Count)
                {
                    CommonCell cc = CommonCell.Create(conComCell[i + 5].transform, cannotBuyDress[i]);
                    cc.setGrey(true, true);
                    comCells.Add(cc);
                }
                else
                {
                    conComCell[i + 5].SetActive(false);
                }
            }
        }
        else
        {
            this.conRow[1].SetActive(false);
            RectTransform rt3 = container as RectTransform;
            Vector2 sd3 = rt3.sizeDelta;
            sd3.y -= CON_CANTBUY_H;
            rt3.sizeDelta = sd3;
        }

        // When something has to be paid, the purchase texts and both buttons are shown. Otherwise
        // the confirm button moves to the centre and the cancel button is hidden.
        if (expectSpar > 0)
        {
            this.txtReminder.text = Language.Get(177);
            this.txtBtnConfirm.text = Language.Get(3);
            this.txtBtnCancel.text = Language.Get(30020);
        }
        else
        {
            this.txtReminder.text = Language.Get(30021);
            this.txtBtnConfirm.text = Language.Get(30022);
            (this.txtBtnConfirm.transform.parent as RectTransform).SetAnchorPositionX(0);
            this.txtBtnCancel.transform.parent.gameObject.SetActive(false);
        }
    }

    protected override void OnAfterShow()
    {
        base.OnAfterShow();

        // A local timeout closes the dialog through OnClickBtnClose, which also drops CB.
        Server.SocketServer.AddHandleOnce("local_timeout",
            (j) => { OnClickBtnClose(); });

        if (saveDirectly)
        {
            // Invoke with zero delay defers the save so it does not run inside OnAfterShow.
            Invoke("OnClickBtnBuyAndSave", 0.0f);
        }
    }

    private void ContinueClose()
    {
        if (CB != null)
        {
            CB();
        }

        RideUpController.Instance.HideModels();
        UIViewSwitcher.SetState("DressUpSave", ViewState.Hide);
    }

    /// <summary>
    /// Saves only the items already owned and skips the unbought ones. Ids are joined with leading
    /// commas and the first comma is cut: 12 and 15 give ",12,15", then "12,15". With nothing
    /// owned, it closes without a server call.
    /// </summary>
    public void OnClickBtnNotBuy()
    {
        string didstr = string.Empty;
        string bridstr = string.Empty;

        foreach (object obj in data)
        {
            Type t = obj.GetType();
            if (t == typeof (Base_dress))
            {
                Base_dress bd = (obj as Base_dress);
                if (DataPort.dress.IsContainDressId(bd.id))
                {
                    didstr += ("," + bd.id);
                }
            }
            else if (t == typeof (Base_ride))
            {
                Base_ride br = (obj as Base_ride);
                if (DataPort.ride.IsContainRideId(br.id))
                {
                    bridstr += ("," + br.id);
                }
            }
        }
        didstr = didstr.Length > 0 ? didstr.Substring(1) : string.Empty;
        bridstr = bridstr.Length > 0 ? bridstr.Substring(1) : string.Empty;

        if (didstr.Length > 0 || bridstr.Length > 0)
        {
            var dataUp = new JsonData();
            dataUp["did"] = didstr;
            dataUp["rid"] = bridstr;
            SocketController.api("Dress.EquipDressAndRide", dataUp,
                (j) =>
                {
                    ContinueClose();
                },true);
        }
        else
        {
            ContinueClose();
        }
    }

    public void OnClickBtnBuyAndSave()
    {
        long curSpar = DataPort.user.data.spar;
        // Saves every item, bought or owned, only when spar covers expectSpar. Otherwise a prompt
        // offers to open the Charge screen, and nothing is saved.
        if (curSpar - expectSpar >= 0)
        {
            string didstr = string.Empty;
            string bridstr = string.Empty;

            foreach (object obj in data)
            {
                Type t = obj.GetType();
                if (t == typeof (Base_dress))
                {
                    Base_dress bd = (obj as Base_dress);
                    didstr += ("," + bd.id);
                }
                else if (t == typeof (Base_ride))
                {
                    Base_ride br = (obj as Base_ride);
                    bridstr += ("," + br.id);
                }
            }

            didstr = didstr.Length > 0 ? didstr.Substring(1) : string.Empty;

            bridstr = bridstr.Length > 0 ? bridstr.Substring(1) : string.Empty;

            var dataUp = new JsonData();
            dataUp["did"] = didstr;
            dataUp["rid"] = bridstr;
            SocketController.api("Dress.EquipDressAndRide", dataUp,
                (j) =>
                {
                    ContinueClose();
                }, true);
        }
        else
        {
            DataPort.tip.ViewAnswer(Language.Get(30023),
                    () => { MainController.OpenUI("Charge"); }, null);
        }
    }

    /// <summary>
    /// Hides the dialog without saving. Clearing CB means the caller's close callback does not run
    /// later.
    /// </summary>
    public void OnClickBtnClose()
    {
        CB = null;
        UIViewSwitcher.SetState("DressUpSave", ViewState.Hide);
    }

    private void OnDestroy()
    {
        // Releases each cell created in UpdateUI.
        foreach (CommonCell cc in comCells)
        {
            cc.Clear();
        }
    }
}
