/*
 * Shows one equipment slot in a draw result grid. setDataOpenEff waits, then flies a MoveSpar
 * effect from a fixed start point to this slot. When the flight ends, tweenEnd plays the opening
 * burst, runs the callback, and after half a second reveals the cell. setData skips the flight and
 * shows the final state directly. Quality 4 or higher selects the high-quality burst and loop
 * effects.
 */
using System;
using System.Collections;
using UnityEngine;

public class CardEquip_Cell : MonoBehaviour
{
    [SerializeField] private ParticleSystem eff_openNormal;
    [SerializeField] private ParticleSystem eff_openHight;
    [SerializeField] private ParticleSystem eff_hightLoop;

    [SerializeField] private MoveSpar moveEffRes;
    private MoveSpar moveEffInst;

    private Base_equip equip;
    private CommonCell cell;

    private Action CB;

    /// <summary>
    /// Start point passed to moveTo; the end point is this slot's own localPosition.
    /// </summary>
    private Vector2 startXY = new Vector2(0, -224f);

    private void Awake()
    {
        eff_openNormal.gameObject.SetActive(false);
        eff_openHight.gameObject.SetActive(false);
        eff_hightLoop.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Any flight left from an earlier call is destroyed. delayTime is the wait before launch and
    /// timer is the flight duration given to moveTo.
    /// </summary>
    public void setDataOpenEff(Base_equip _equip, float timer, float delayTime, Action _cb)
    {
        gameObject.SetActive(true);
        CB = _cb;
        equip = _equip;

        if (moveEffInst)
        {
            Destroy(moveEffInst.gameObject);
        }

        StartCoroutine(delayMoveTo(timer, delayTime));
    }

    private IEnumerator delayMoveTo(float timer, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        CardAnimManager.instance.playSound("ChouCardEquipJump", false);

        moveEffInst = Instantiate(moveEffRes);
        // Parenting to this slot's parent keeps the effect in the same local space as the target
        // position.
        moveEffInst.transform.SetParent(transform.parent, false);
        moveEffInst.moveTo(startXY, new Vector2(transform.localPosition.x, transform.localPosition.y), timer, 0,
            tweenEnd);
    }

    /// <summary>
    /// Shows the final cell and quality loop at once, removing any flight still in progress.
    /// </summary>
    public void setData(Base_equip _equip)
    {
        if (moveEffInst)
        {
            Destroy(moveEffInst.gameObject);
            moveEffInst = null;
        }
        gameObject.SetActive(true);
        equip = _equip;
        addCell();
        eff_hightLoop.gameObject.SetActive(equip.quality >= 4);
        eff_openHight.gameObject.SetActive(false);
        eff_openNormal.gameObject.SetActive(false);
        cell.gameObject.SetActive(true);
    }

    /// <summary>
    /// Called by moveTo when the flight finishes.
    /// </summary>
    public void tweenEnd()
    {
        gameObject.SetActive(true);
        setCell();
        StartCoroutine(destoryMoveEff());
    }

    /// <summary>
    /// The cell is hidden while the burst plays; destoryMoveEff shows it again.
    /// </summary>
    private void setCell()
    {
        addCell();
        if (equip.quality >= 4)
        {
            eff_openHight.gameObject.SetActive(true);
        }
        else
        {
            eff_openNormal.gameObject.SetActive(true);
        }

        cell.gameObject.SetActive(false);
        if (CB != null)
        {
            CB();
        }
    }

    /// <summary>
    /// Hiding always turns the loop off, but showing turns it on only for quality 4 or higher.
    /// </summary>
    public void setEffShow(bool isShow)
    {
        if (isShow)
        {
            if (equip.quality >= 4)
            {
                eff_hightLoop.gameObject.SetActive(true);
            }
        }
        else
        {
            eff_hightLoop.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The cell is created once and then only given new data.
    /// </summary>
    private void addCell()
    {
        if (cell == null)
        {
            cell = CommonCell.Create(transform, equip);
        }
        else
        {
            cell.Data = new CommonCellData(equip);
        }
    }

    /// <summary>
    /// Waits half a second so the burst can play, then removes the flight effect and reveals the
    /// cell.
    /// </summary>
    private IEnumerator destoryMoveEff()
    {
        yield return new WaitForSeconds(0.5f);
        if (moveEffInst && moveEffInst.gameObject)
        {
            Destroy(moveEffInst.gameObject);
        }

        moveEffInst = null;
        if (cell)
        {
            cell.gameObject.SetActive(true);
            eff_hightLoop.gameObject.SetActive(equip.quality >= 4);
        }
    }

    /// <summary>
    /// Deactivates the slot and its effects but keeps the cell so that addCell can reuse it.
    /// </summary>
    public void clear()
    {
        if (cell)
        {
            cell.gameObject.SetActive(false);
        }

        eff_openNormal.gameObject.SetActive(false);
        eff_openHight.gameObject.SetActive(false);
        eff_hightLoop.gameObject.SetActive(false);
        gameObject.SetActive(false);
        if (moveEffInst)
        {
            Destroy(moveEffInst.gameObject);
        }

        moveEffInst = null;
    }

    private void OnDestroy()
    {
        StopCoroutine(destoryMoveEff());
        if (cell)
        {
            cell.Clear();
        }

        cell = null;
    }
}
