/*
 * Draws one slot from an ItemData: icon, quality strip, border, amount, upgrade text, star width,
 * growth badge, equip marker and grey tint. Cells come from a shared PoolManager pool that
 * CreateItem builds on first use and then stretches into a parent rect. Assigning Data clears the
 * previous contents, and UpdateView then redraws each assigned widget; most widgets are
 * null-checked, so a prefab may leave them out. The team and equip marker flags start on and
 * re-evaluate against the current data whenever they are set.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using PathologicalGames;

/// <summary>
/// One quality tier's border, chip border and shine sprites; borders is indexed by ItemData.color
/// minus one, and color 0 maps to the first entry.
/// </summary>
[System.Serializable]
public class ItemBorderVo
{
    public Sprite border;
    public Sprite borderChip;
    public Sprite shine;
}

public class ItemCell : MonoBehaviour, IItemCells
{
    public delegate void OnClickItemCell(ItemCell c);
    public const string POOLUI = "POOLMAINUI";
    // ui内部缓存池  
    private const string ITEMCELL = "ItemCell";
    // 格子资源名  
    [SerializeField] Image icon;
    // 图标
    [SerializeField] Image qualityPhase;
    // 品阶
    [SerializeField] Text txtAmount;
    // 数量
    [SerializeField] Text txtUp;
    // 强化
    [SerializeField] Image transStar;
    // 天赋
    [SerializeField] Material grayM;
    // 灰度材质球
    [SerializeField] Image borderImg;
    // 边框
    [SerializeField] Image shineImg;
    // 光芒
    [SerializeField] Image coverImg;
    [SerializeField] public Sprite cover;
    [SerializeField] public Sprite coverChip;
    [SerializeField] List<ItemBorderVo> borders;
    [SerializeField] Image petF, EquipF;
    // 出场队列显示、装备
    [SerializeField] Sprite[] phases;
    [SerializeField] Image[] greyImgs;
    /// <summary>
    /// Growth badge sprites, indexed by data.grown minus one; grown 0 hides the badge.
    /// </summary>
    [SerializeField] Sprite[] grownups;
    [SerializeField] Image grown;
    Color imgColor;
    bool isGrey;                            // 是否灰度
    bool isTSign = true;                 // 是否需要队伍关卡出场标记
    bool isESign = true;                 // 是否需要装备返回标记
    public OnClickItemCell delegateOnClick { get; set; }
    // 声明委托实例
    Button btn;
    protected ItemData data;
    [System.NonSerialized]
    public bool isTip = true;                           // 是否显示tip
    [System.NonSerialized]
    public bool isUseTweener = true;                    // tip函数是否使用Tween功能
    /// <summary>
    /// While false, an amount of exactly 1 shows as blank text; IsShowTxtAmount sets it.
    /// </summary>
    bool isShowTxtAmount;
    /// <summary>
    /// Last flag given to SetGrown; UpdateView reapplies it, so a hidden badge stays hidden across
    /// redraws.
    /// </summary>
    bool isGrownSign = true;

    /// <summary>
    /// True while the equip marker object is active, which means the last isNeedEquipSign
    /// evaluation showed it; false when EquipF is unassigned.
    /// </summary>
    public bool EquipSign
    {
        get
        {
            if (EquipF != null)
            {
                return EquipF.gameObject.activeSelf;
            }
            return false;
        }
    }

    public bool IsGrey { get { return isGrey; } }

    /// <summary>
    /// Shared by every cell; set once CreatePool has created the ItemCell prefab pool.
    /// </summary>
    static bool isCreatePool = false;
    /// <summary>
    /// A cell with no data starts cleared, so visuals saved in the prefab stay hidden until Data is
    /// assigned.
    /// </summary>
    public void Awake()
    {
        if (data == null)
        {
            Clear();
        }
    }

    public virtual ItemData Data
    {
        get { return data; }
        set
        {
            // Clearing first resets widgets that the new data's redraw may not touch, such as the
            // markers.
            if (data != null)
            {
                data = null;
                Clear();
            }

            // A null value reaches Clear through UpdateView, which leaves an empty cell.
            data = value;
            UpdateView();
        }
    }

    /// <summary>
    /// Makes sure the POOLUI spawn pool exists and holds an ItemCell prefab pool, loading the
    /// prefab from the town/ui bundle. A new pool survives scene loads, preloads 20 cells and culls
    /// despawned cells above 20. If the pool already has that prefab, nothing is created and
    /// isCreatePool stays false, so the lookup runs again on later calls.
    /// </summary>
    public static void CreatePool()
    {
        if (!isCreatePool)
        {
            if (!PoolManager.Pools.ContainsKey(POOLUI))
            {
                GameObject poolObj = new GameObject(POOLUI, typeof(SpawnPool));
                SpawnPool _pool = poolObj.GetComponent<SpawnPool>();
                _pool.dontDestroyOnLoad = true;

                PrefabPool itempool = new PrefabPool(LoadManager.GetBundleAsset<GameObject>("town/ui", ITEMCELL).transform);
                itempool.preloadAmount = 20;
                itempool.cullDespawned = true;
                itempool.cullAbove = 20;
                _pool.CreatePrefabPool(itempool);
                isCreatePool = true;
            }
            else
            {
                if (PoolManager.Pools[POOLUI].GetPrefabPool(LoadManager.GetBundleAsset<GameObject>("town/ui", ITEMCELL)) == null)
                {
                    PrefabPool itempool = new PrefabPool(LoadManager.GetBundleAsset<GameObject>("town/ui", ITEMCELL).transform);
                    itempool.preloadAmount = 20;
                    itempool.cullDespawned = true;
                    itempool.cullAbove = 20;
                    PoolManager.Pools[POOLUI].CreatePrefabPool(itempool);
                    isCreatePool = true;
                }
            }
        }
    }

    public static ItemCell CreateItem(RectTransform layer)
    {
        CreatePool();
        ItemCell go = PoolManager.Pools[POOLUI].Spawn(ITEMCELL).GetComponent<ItemCell>();
        // With worldPositionStays false, the prefab's local layout is kept and its world position
        // is dropped.
        go.transform.SetParent(layer, false);

        // 修改为撑满父节点的刷新方式
        RectTransform rect = go.GetComponent<RectTransform>();
        // A zero sizeDelta and zero offsets make the rect match its anchor rectangle inside the
        // layer.
        rect.sizeDelta = Vector2.zero;
        rect.localPosition = Vector3.zero;
        rect.offsetMin = new Vector2(0, 0);
        rect.offsetMax = new Vector2(0, 0);
        return go;
    }

    #region Public Function
    /// <summary>
    /// Makes the cell a width-by-width square and copies the size into a LayoutElement, adding one
    /// if absent, so layout groups size it the same way; for example, 80 gives an 80x80 cell.
    /// </summary>
    public void SetBorder(int width)
    {
        GetComponent<RectTransform>().sizeDelta = new Vector2(width, width);
        var le = GetComponent<LayoutElement>();
        if (le == null)
        {
            le = gameObject.AddComponent<LayoutElement>();
        }
        le.preferredWidth = width;
        le.preferredHeight = width;
    }

    public void SetButtonEnabled(bool enabled)
    {
        // A disabled Button component raises no clicks.
        GetComponent<Button>().enabled = enabled;
    }

    // 更新数据
    public void UpdateData()
    {
        // Rebuilds the display data from the same source object through the object overload of
        // CreateItemData, which picks up changed level or count. Values that only the string
        // overload sets, such as clip, are not carried over.
        if (data != null)
        {
            object o = data.originData;
            data = ItemData.CreateItemData(o);
            UpdateView();
        }
    }
    // 设置成长性
    public void SetGrown(bool flag)
    {
        // Returns early when the prefab has no growth image, and the flag is not stored.
        if (grown == null) { return; }
        isGrownSign = flag;
        // Needs data to be set. grown 2 shows grownups[1]; grown 0 or a false flag hides the
        // badge.
        if (data.grown != 0 && isGrownSign)
        {
            grown.gameObject.SetActive(true);
            grown.sprite = grownups[data.grown - 1];
        }
        else
        {
            grown.gameObject.SetActive(false);
        }
    }

    #endregion

    #region Private Function
    /// <summary>
    /// Redraws the present widgets from data in a fixed order. SetGrown and the equip marker
    /// refresh at the end read data, so they run only after the null check above.
    /// </summary>
    protected virtual void UpdateView()
    {
        if (data == null)
        {
            Clear();
            return;
        }

        if (icon != null)
        {
            // Loading failures are swallowed, and the icon keeps its earlier sprite and
            // visibility.
            try
            {
                Sprite sp = null;
                sp = LoadManager.GetBundleAsset<Sprite>("icon", data.urlPic);
                icon.sprite = sp;
                icon.gameObject.SetActive(true);
            }
            catch
            {
            }
        }

        if (qualityPhase != null)
        {
            if (data.phase > 0)
            {
                // The sprite follows color and the width follows phase: phase 3 gives a 69x16
                // strip.
                qualityPhase.sprite = phases[data.color - 1];
                (qualityPhase.transform as RectTransform).sizeDelta = new Vector2(23f * (float)data.phase, 16);
                qualityPhase.gameObject.SetActive(true);
            }
            else
            {
                qualityPhase.gameObject.SetActive(false);
            }
        }

        if (txtAmount != null)
        {
            // -1 marks an entry that shows its info text in place of a count.
            if (data.amount == -1)
            {
                txtAmount.text = data.info;
            }
            else if (data.amount == 1 && !isShowTxtAmount)
            {
                txtAmount.text = string.Empty;
            }
            else
            {
                txtAmount.text = data.amount.ToString();
            }
        }

        if (txtUp != null)
        {
            if (data.upTxt == null || isClip)
            {
                txtUp.text = string.Empty;
            }
            else
            {
                txtUp.text = data.upTxt;
            }
        }

        // Stars are shown by width: with a rect 20 units high and star 3, the width becomes 60.
        // Clip items keep their current width.
        if (transStar != null && !isClip)
        {
            RectTransform rt = transStar.GetComponent<RectTransform>();
            Vector2 size = rt.sizeDelta;
            size.x = size.y * data.star;
            rt.sizeDelta = size;
        }

        // shineImg and coverImg are used here without checks, so a prefab that has borderImg must
        // also assign both.
        if (borderImg != null)
        {
            shineImg.gameObject.SetActive(true);
            borderImg.gameObject.SetActive(true);

            coverImg.sprite = isClip ? coverChip : cover;
            // Color 0 shares the tier-1 sprites; color 4 uses borders[3].
            int tempIndex = data.color;
            if (tempIndex == 0) {
                tempIndex = 1;
            }
            shineImg.sprite = borders[tempIndex - 1].shine;
            borderImg.sprite = isClip ? borders[tempIndex - 1].borderChip : borders[tempIndex - 1].border;
        }
        SetGrown(isGrownSign);

        bool isNeedSign = false;
        if (!isClip && isTSign && data.originData != null && data.originData.GetType() == typeof(User_pet))
        {
            User_pet upet = data.originData as User_pet;
            isNeedSign = false;
        }

        if (petF != null)
        {
            petF.gameObject.SetActive(isNeedSign);
        }

        // Writing the property to itself runs its setter, which re-evaluates the equip marker for
        // the new data.
        isNeedEquipSign = isNeedEquipSign;
    }

    /// <summary>
    /// True for clip entries, such as those that CreateItemData builds from a pf award. It selects
    /// the chip border and cover and blanks upgrade text and stars.
    /// </summary>
    protected virtual bool isClip
    {
        get
        {
            if (data == null)
            {
                return false;
            }
            else
            {
                return data.clip;
            }
        }
    }

    /// <summary>
    /// Disables the amount Text component instead of clearing it; nothing in this class turns it
    /// back on.
    /// </summary>
    public void HiddenTxtAmount()
    {
        if (txtAmount != null && txtAmount.isActiveAndEnabled)
        {
            txtAmount.enabled = false;
        }
    }

    /// <summary>
    /// Takes effect on the next UpdateView; the current text is not redrawn.
    /// </summary>
    public void IsShowTxtAmount(bool flag = false)
    {
        isShowTxtAmount = flag;
    }

    #endregion

    #region Property
    // 设置/取消队伍关卡出场标记
    public bool isNeedTeamSign
    {
        get { return isTSign; }
        // Stores the flag and re-evaluates the team marker at once; data must be set, because
        // originData is read.
        set
        {
            isTSign = value;

            bool isNeedSign = false;
            if (!isClip && isTSign && data.originData != null && data.originData.GetType() == typeof(User_pet))
            {
                User_pet upet = data.originData as User_pet;
                isNeedSign = false;
            }

            if (petF != null)
            {
                petF.gameObject.SetActive(isNeedSign);
            }

        }
    }
    // 设置/取消装备界面装备标记
    public bool isNeedEquipSign
    {
        get { return isESign; }
        // Stores the flag and shows EquipF only for a non-clip User_equip whose position is
        // non-zero while the flag is on; data must be set.
        set
        {
            isESign = value;
            bool isNeedSign = false;
            if (!isClip && isESign && data.originData != null && data.originData.GetType() == typeof(User_equip))
            {
                User_equip uequip = data.originData as User_equip;
                isNeedSign = uequip.position == 0 ? false : true;
            }

            if (EquipF != null)
            {
                EquipF.gameObject.SetActive(isNeedSign);
            }
        }
    }
    #endregion

    #region Private Function
    // 清空内容并回收
    protected virtual void Clear()
    {
        // Also runs from Awake and from the Data setter; the growth badge and grey state are not
        // reset here.
        data = null;
        if (icon != null)
        {
            icon.sprite = null;
            icon.gameObject.SetActive(false);
        }

        if (txtAmount != null)
        {
            txtAmount.text = string.Empty;
        }

        if (txtUp != null)
        {
            txtUp.text = string.Empty;
        }

        if (transStar != null)
        {
            RectTransform rt = transStar.GetComponent<RectTransform>();
            Vector2 size = rt.sizeDelta;
            size.x = 0;
            rt.sizeDelta = size;
        }

        if (shineImg != null)
        {
            shineImg.gameObject.SetActive(false);
        }

        if (qualityPhase != null)
        {
            qualityPhase.gameObject.SetActive(false);
        }

        if (petF != null)
        {
            petF.gameObject.SetActive(false);
        }

        if (EquipF != null)
        {
            EquipF.gameObject.SetActive(false);
        }

        if (coverImg != null)
        {
            coverImg.sprite = cover;
        }

        if (borderImg != null)
        {
            borderImg.gameObject.SetActive(false);
        }
    }

    public void OnClick()
    {
        // Passes this cell to the delegate and does nothing when none is set.
        if (delegateOnClick != null)
        {
            delegateOnClick(this);
        }
    }
    protected virtual void OnDestroy()
    {
        // Drops the delegate and data so a destroyed cell keeps no references to them.
        delegateOnClick = null;
        data = null;
        if (btn != null)
        {
            btn.onClick.RemoveAllListeners();
        }
    }
    #endregion

    #region 提示与灰度

    public void SetTip(bool tip, bool tipUseTweener = true)
    {
        // Only stores the flags; this class shows no tip itself.
        isTip = tip;
        isUseTweener = tipUseTweener;
    }

    public void SetGrey(bool grey, bool black = true)
    {
        // Returns when the state already matches, so while the cell is grey the black flag is
        // ignored; SetGrey(false) must come first to switch the tint.
        if (grey == isGrey)
        {
            return;
        }
        isGrey = grey;
        if (isGrey)
        {
            // 灰度处理
            Color _c;
            if(black){
                _c= Color.black;
            }else{
                // Light grey, 170 of 255 on each channel.
                _c=new Color(170f / 255f, 170f / 255f, 170f / 255f, 1f);
            }
            foreach (var item in greyImgs)
            {
                item.material = grayM;
                item.color=_c;
            }
        }
        else
        {
            // 清除灰度处理
            foreach (var item in greyImgs)
            {
                // A null material returns each image to the default UI material.
                item.material = null;
                item.color = Color.white;
            }
        }
    }

    #endregion

}
