/*
 * Holds one tower layer's data and draws it as a cell. TowerCellLayerVO is filled from JSON, or
 * copied from another VO with a new layer number. TowerCellLayer receives it through setData, and
 * updataUI compares its layer with the player's current layer from DataPort.tower to switch the
 * light, fire, current-layer and boss visuals. When the VO has a name and a roleId matching a base
 * pet, a CommonCell head is built under headCellParent. Effect instances from the prefabs given to
 * setData are kept in fields, so repeated updates reuse or destroy them instead of stacking
 * copies.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TowerCellLayerVO
{
    public string name;
    public int layerFriend;
    public int roleId;
    public int layer;

    /// <summary>
    /// Each key is optional, and a missing key leaves its field at the default (null or 0). The
    /// JSON "layer" value goes into layerFriend and also becomes the initial display layer.
    /// </summary>
    public TowerCellLayerVO(LitJson.JsonData jsonData)
    {
        IDictionary dict = jsonData;

        if (dict.Contains("name"))
        {
            name = dict["name"].ToString();
        }

        if (dict.Contains("roleId"))
        {
            roleId = int.Parse(dict["roleId"].ToString());
        }

        if (dict.Contains("layer"))
        {
            layerFriend = int.Parse(dict["layer"].ToString());
        }

        layer = layerFriend;
    }

    /// <summary>
    /// Copies name, roleId and layerFriend from _vo when it is not null, but always takes the
    /// display layer from _layer, so one source record can be shown at another layer number.
    /// </summary>
    public TowerCellLayerVO(TowerCellLayerVO _vo, int _layer)
    {
        if (_vo != null)
        {
            this.name = _vo.name;
            this.roleId = _vo.roleId;
            this.layerFriend = _vo.layerFriend;
        }

        this.layer = _layer;
    }
}

public class TowerCellLayer : MonoBehaviour
{
    [SerializeField] private GameObject gray;
    [SerializeField] private GameObject bossEff;
    [SerializeField] private GameObject boss;
    [SerializeField] private GameObject headFriendCont;
    [SerializeField] private Transform headCellParent;
    [SerializeField] private Text txtFriendName;
    [SerializeField] private Text txtLayer;
    [SerializeField] private Transform fxCurrCont;
    [SerializeField] private GameObject lightObj,flagObj;
    private GameObject fxRes;
    private GameObject fxFireRes;
    private GameObject fxCurr;
    private GameObject fxFireCurr;
    private TowerCellLayerVO vo = null;
    private CommonCell cellComm;


    private void Awake()
    {
		
        lightObj.gameObject.SetActive(false);
        flagObj.gameObject.SetActive(false);
        boss.gameObject.SetActive(false);
        bossEff.gameObject.SetActive(false);
        headFriendCont.gameObject.SetActive(false);
    }

    /// <summary>
    /// Must run before any other update, because updataUI reads vo without a null check.
    /// </summary>
    public void setData(TowerCellLayerVO _vo, GameObject _fxRes, GameObject _fxFireRes)
    {
        vo = _vo;
        fxRes = _fxRes;
        fxFireRes = _fxFireRes;
        updataUI();
    }

    private void updataUI()
    {
        // The head is hidden first and is shown again only once a matching base pet is found, so a
        // cell reused for an unnamed layer loses its old head.
        headFriendCont.gameObject.SetActive(false);
        if (vo.name != null && !vo.name.Equals(string.Empty))
        {
            string str = vo.name;
            txtFriendName.text = str;
            Base_pet pbdb = DataPort.pet.ListBase.Find((Base_pet _p) => { return _p.id == vo.roleId; });
            if (pbdb != null)
            {
                // Releases the previous head cell and its click handler before a new one is
                // created, so a reused cell does not hold two heads.
                if (cellComm != null)
                {
                    cellComm.onPointerClick = null;
                    cellComm.Clear();
                }
                cellComm = CommonCell.Create(headCellParent, new CommonCellData(pbdb));
                cellComm.setStar(false);
                cellComm.onPointerClick = this.onClick;
                headFriendCont.gameObject.SetActive(true);
            }
        }

        txtLayer.text = vo.layer.ToString();
        User_copyActTower tvo = DataPort.tower.getCurrLayer();
        // With current layer 7: a cell at 8 is lit and gets fire; a cell at 7 gets fire and the
        // current effect with the light off; a cell at 6 has any fire instance destroyed. The null
        // checks keep one instance per effect.
        if (tvo.layer < vo.layer)
        {
            lightObj.gameObject.SetActive(true);
            if (fxFireCurr == null)
            {
                fxFireCurr = Instantiate(fxFireRes);
                fxFireCurr.transform.SetParent(fxCurrCont, false);
            }
        }
        else
        {
            lightObj.gameObject.SetActive(false);
            if (tvo.layer == vo.layer && fxFireCurr == null)
            {
                fxFireCurr = Instantiate(fxFireRes);
                fxFireCurr.transform.SetParent(fxCurrCont, false);
            }
            else if (tvo.layer != vo.layer && fxFireCurr != null)
            {
                Destroy(fxFireCurr.gameObject);
                fxFireCurr = null;
            }
        }

        if (tvo.layer == vo.layer)
        {
            lightObj.gameObject.SetActive(false);
            if (fxCurr == null)
            {
                fxCurr = Instantiate(fxRes);
                fxCurr.transform.SetParent(fxCurrCont, false);
            }
        }
        else if (fxCurr != null)
        {
            Destroy(fxCurr.gameObject);
            fxCurr = null;
        }

        // Every non-zero multiple of 5 is a boss layer. The light is forced off here even above
        // the current layer, e.g. current 7 and cell 10.
        if (vo.layer != 0 && vo.layer % 5 == 0)
        {
            lightObj.gameObject.SetActive(false);
            boss.gameObject.SetActive(true);
            bossEff.gameObject.SetActive(true);
        }
        else
        {
            boss.gameObject.SetActive(false);
            bossEff.gameObject.SetActive(false);
        }
    }

    private void onClick(CommonCell obj)
    {

    }

    private void Destroy()
    {
        if (cellComm != null)
        {
            cellComm.onPointerClick = null;
            cellComm.Clear();
        }
    }
}
