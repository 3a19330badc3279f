/*
 * Shows the ladder fight record list in a TableView. getData reads the "LadderFightRecord" payload
 * from UIViewPipeline. If the payload has a "record" array, each element is parsed into a
 * LadderFightRecordVo, the table gets delegates for fixed-height rows that are built or reused,
 * and the table reloads. If the payload has "noRecord" instead, a placeholder text is shown. Each
 * row gets its record by assigning vo, which redraws it.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class LadderFightRecordController : MonoBehaviour
{
    /// <summary>
    /// Row height returned for every index by the size delegate.
    /// </summary>
    public const int HEIGHT = 152;
    [SerializeField]
    private TableView view;
    [SerializeField]
    private LadderFightRecord cellRes;
    [SerializeField]
    private Text text_nonRecord;
    private List<LadderFightRecordVo> _listVo;
    private List<LadderFightRecord> _listRecord;
    void Awake()
    {

    }
    void Start()
    {

    }

    public void getData()
    {
        JsonData container = UIViewPipeline.Get("LadderFightRecord", false) as JsonData;
        init(container);
    }
    private void init(JsonData obj)
    {
        // When the payload has neither "record" nor "noRecord", neither the list nor the
        // placeholder is shown.
        var container = obj as IDictionary;
        if (container.Contains("record"))
        {
            initListVo(obj["record"]);
            updataview();
            view.ReloadData();
        }
        else if (container.Contains("noRecord"))
        {
            text_nonRecord.gameObject.SetActive(true);
            text_nonRecord.text = Language.Get(25015, null, '#');
        }
    }

    private void initListVo(JsonData obj)
    {

        IDictionary container = obj as IDictionary;
        // The first call sizes the list to the record count with null slots. Every call then
        // overwrites by index and appends anything past the current size.
        if (_listVo == null)
        {
            _listVo = new List<LadderFightRecordVo>();
            for (int i = 0; i < container.Count; i++)
            {
                _listVo.Add(null);
            }
        }
        for (int i = 0; i < container.Count; i++)
        {
            LadderFightRecordVo vo = new LadderFightRecordVo();
            vo.setData(obj[i]);
            if (i < _listVo.Count)
            {
                _listVo[i] = vo;
            }
            else
            {
                _listVo.Add(vo);
            }
        }
    }

    void Update()
    {

    }

    private void updataview()
    {
        // The delegates read _listVo when the table calls them, so they must be installed after
        // initListVo has filled it.
        view.delegateNumberOfCells = (TableView t) =>
        {
            return _listVo.Count;
        };

        view.delegateSizeOfIndex = (TableView t, int i) =>
        {
            return HEIGHT;
        };

        view.delegateTransformOfIndex = (TableView t, int i) =>
        {
            // DequeueReusabelCell returns a recycled row or null; on null a new row is
            // instantiated from the cellRes prefab.
            RectTransform trans = t.DequeueReusabelCell(i);
            LadderFightRecord cell = null;
            if (trans == null)
            {
                cell = GameObject.Instantiate<LadderFightRecord>(cellRes);
                trans = cell.GetComponent<RectTransform>();
            }
            else
            {
                cell = trans.GetComponent<LadderFightRecord>();
            }
            // Assigning vo redraws the recycled or new row with the record at this index.
            cell.vo = _listVo[i];
            return trans;
        };
    }
    void OnDestroy()
    {
        if (_listVo != null)
        {
            _listVo.Clear();
        }
    }
    public void onClickClose()
    {
        MainController.CloseUI("LadderFightRecord",false);
    }

}
