/*
 * Shows one pooled, clickable item slot. It draws a CommonCellData record as an icon, frame,
 * count, level, phase, stars and rise badge, and passes pointer events to optional callbacks.
 * Cells come from an object pool that is built on first use from a bundled prefab. Create spawns a
 * cell and stretches it over the parent, and assigning Data redraws it. Clear must run before a
 * cell goes back to the pool, so the next user gets default visuals and no leftover callbacks.
 */
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;
using System;
using UnityEngine.EventSystems;

public class CommonCell : Selectable,IPointerClickHandler
{
	public System.Action<CommonCell> onPointerDown;
	public System.Action<CommonCell> onPointerUp;
	public System.Action<CommonCell> onPointerExit;
	public System.Action<CommonCell> onPointerClick;

	[SerializeField]
	private Image icon;
	[SerializeField]
	private Image mask;
	[SerializeField]
	private Image boarder;
	[SerializeField]
	private Image defaultBg;
	[SerializeField]
	private Image qualityPhase;//品质或者阶
	[SerializeField]
    private Image imgVip;
	[SerializeField]
	private Text txtNum;
	[SerializeField]
	private Text txtLv;
	[SerializeField]
	private Text txtPhase;
	[SerializeField]
	private RiseStar star;
	[SerializeField]
	private RiseImage rise;
	[SerializeField]
	private Sprite[] spMask;
	[SerializeField]
	private Sprite[] spBoarder;
	[SerializeField]
	private Sprite[] spQualityPhase;

    /// <summary>
    /// Mirrors the last grey state, so setGrey can skip repeated calls and Clear knows whether
    /// greying needs undoing.
    /// </summary>
    private bool isGrey;
	private CommonCellData data;
	public CommonCellData Data
	{
		get{ return data; }
		set{ 
			data = value;
			UpdateUI();
		}
	}
	/// <summary>
	/// The value -1 means the pool has not been made yet; CreatePool replaces it once, and every
	/// later Create reuses the same pool.
	/// </summary>
	static int poolID = -1;
	public static void CreatePool()
	{
		if (poolID == -1)
		{
			GameObject cellPrefab = LoadManager.GetBundleAsset<GameObject>("town/ui","CommonCell");
			poolID = ObjectPoolManager.CreatePool(cellPrefab, 10);
		}
	}

	public static CommonCell Create(Transform parent,CommonCellData commonCellData)
	{
		CommonCell cell = Create(parent);
		cell.Data = commonCellData;
		return cell;
	}

	public static CommonCell Create(Transform parent,object data)
	{
		CommonCell cell = Create(parent);
		cell.Data = new CommonCellData(data);
		return cell;
	}
	public static CommonCell Create(Transform parent)
	{
		CreatePool();
		RectTransform rectT = ObjectPoolManager.Spawn(poolID).transform as RectTransform;
		rectT.SetParent(parent,false);
		rectT.localScale = Vector3.one;
		rectT.localPosition = Vector3.zero;
		// Anchors of 0..1 with zero offsets stretch the cell to fill its parent exactly, whatever
		// the parent's size.
		rectT.anchorMin = Vector2.zero;
		rectT.anchorMax = Vector2.one;
		rectT.offsetMin = Vector3.zero;
		rectT.offsetMax = Vector3.zero;
		CommonCell cell = rectT.GetComponent<CommonCell>();
		return cell;
	}

	public void UpdateUI()
	{
		if (data == null)
		{
			return;
		}
		// The icon is hidden when the bundle name or the sprite name is empty, or when the lookup
		// returns no sprite.
		if (!string.IsNullOrEmpty( data.urlPicBundle) && !string.IsNullOrEmpty(data.urlPic))
		{
            icon.sprite = LoadManager.GetBundleAsset<Sprite>( data.urlPicBundle, data.urlPic);
		}
		else
		{
			icon.sprite = null;
		}
		icon.gameObject.SetActive( icon.sprite != null);
		mask.sprite = !data.fragment?spMask[0]:spMask[1];
		// The border index is offset from quality: fragments use quality + 14, phased items
		// quality + 7 and all others quality itself. For quality 3 that reads index 17, 10 or 3,
		// so spBoarder needs entries up to the highest quality plus 14.
		if (data.fragment)
		{
			boarder.sprite = spBoarder[data.quality+ 14];
		}
		else if(data.phase > 0)
		{
			boarder.sprite = spBoarder[data.quality + 7];
		}
		else
        {
            boarder.sprite = spBoarder[data.quality];

        }
        imgVip.gameObject.SetActive(false);
        // Only vip values above 3 show a title badge, found by matching condition to vip with
        // genre 1002.
        if (data.vip > 3)
        {
            imgVip.gameObject.SetActive(true);
            Base_title title = DataPort.title.GetBaseTitle.Find(d => { return d.condition == data.vip && d.genre == 1002; });
            imgVip.sprite = LoadManager.GetBundleAsset<Sprite>( "icon/title", title.urlPic);
        }
		qualityPhase.gameObject.SetActive(false);
		if (data.num > 0 && !data.hideNum)
		{
			txtNum.gameObject.SetActive(true);
			txtNum.text = Func.NumAddUintComm(data.num, true);
		}
		else
		{
			txtNum.gameObject.SetActive(false);
		}
		if (data.lv > 0 && !data.hideLv)
		{
			txtLv.gameObject.SetActive( true);
			txtLv.text = "L" + data.lv.ToString();
		}
		else
		{
			txtLv.gameObject.SetActive( false);
		}
		if (data.phase > 0)
		{
			txtPhase.gameObject.SetActive( true);
			txtPhase.text = "+" + data.phase.ToString();
		}
		else
		{
			txtPhase.gameObject.SetActive( false);
		}
		// Stars show for any positive grow, and for pet origins (User_pet or Base_pet) even at
		// grow 0; fragment and isHideStar then override both cases and hide them.
		if (data.grow > 0)
		{
			star.gameObject.SetActive( true);
			star.Grow = data.grow;
		}
		else if (data.originData != null)
		{
			if (data.originData.GetType() == typeof(User_pet) || data.originData.GetType() == typeof(Base_pet))
			{
				star.gameObject.SetActive( true);
				star.Grow = data.grow;
			}
			else
			{
				star.gameObject.SetActive( false);
			}
		}
		else 
		{
			star.gameObject.SetActive( false);
		}
		if (data.fragment)
		{
			star.gameObject.SetActive( false);
		}
		if (data.isHideStar)
		{
			star.gameObject.SetActive( false);
		}
		if (data.rise > 0)
		{
			rise.gameObject.SetActive( true);
			rise.Rise = data.rise;
		}
        else
        {
			rise.gameObject.SetActive( false);
        }
	}
	public void SetBorder(int width) {
		(transform as RectTransform).sizeDelta = new Vector2(width,width);
	}
	/// <summary>
	/// Greys the whole cell, then ungreys the mask, and the border too when isBorderGrey is false,
	/// and resets the icon alpha to 1. When greying, it greys the count, default background and
	/// icon again and drops the icon alpha to 0.5.
	/// </summary>
	public void setGrey(bool _isGrey, bool isBorderGrey = true)
    {
        if(isGrey == _isGrey)
        {
            return;
        }
		isGrey = _isGrey;
        Func.SetGrey(gameObject, _isGrey);
        if (!isBorderGrey)
        {
            Func.SetGrey(boarder.gameObject, false);
        }
		Func.SetGrey(mask.gameObject, false);
		Color iconColor  = icon.color;
		iconColor.a = 1;
		icon.color = iconColor;
        if (_isGrey)
        {
            Func.SetGrey(txtNum.gameObject);
            Func.SetGrey(defaultBg.gameObject);
            Func.SetGrey(icon.gameObject);
			iconColor  = icon.color;
			iconColor.a = 0.5f;
			icon.color = iconColor;
        }
    }
	public void SetBoarder(bool value)
	{
		boarder.gameObject.SetActive(value);
	}
	public void setDefaultBg(bool _isDefault)
	{
		defaultBg.gameObject.SetActive(_isDefault);
	}
	public void setStar(bool _isStar)
	{
		star.gameObject.SetActive(_isStar);
	}

	/// <summary>
	/// Restores full colour, the Normal selection state, the background, the border and the enabled
	/// flag before unspawning. It also drops all callbacks, so a later Create does not fire the
	/// previous owner's handlers.
	/// </summary>
	public void Clear()
	{
		if (isGrey)
		{
			Func.SetGrey(gameObject, false);
			isGrey = false;
			Color iconColor  = icon.color;
			iconColor.a = 1f;
			icon.color = iconColor;
		}
		DoStateTransition(SelectionState.Normal, true);

		setDefaultBg(true);
		SetBoarder(true);
		enabled = true;
		onPointerClick = null;
		onPointerDown = null;
		onPointerUp = null;
		onPointerExit = null;
		ObjectPoolManager.Unspawn(gameObject);
	}
	/// <summary>
	/// With no click callback, a cell that also lacks down and up callbacks opens the tip view for
	/// its original data; a cell with only down or up handlers just plays the sound.
	/// </summary>
	public virtual void OnPointerClick (PointerEventData eventData)
	{
		MasterAudio.PlaySound("Click2");
		if (onPointerClick != null)
		{
			onPointerClick(this);
		}
		else
		{
			if (onPointerDown == null && onPointerUp == null)
			{
				DataPort.tip.ViewData (data.originData);
			}
		}
	}
	public override void OnPointerDown (PointerEventData eventData)
	{
		base.OnPointerDown(eventData);
		if (onPointerDown != null)
		{
			onPointerDown(this);
		}
	}

	public override void OnPointerUp (PointerEventData eventData)
	{
		base.OnPointerUp(eventData);
		if (onPointerUp != null)
		{
			onPointerUp(this);
		}
	}
	public override void OnPointerExit ( PointerEventData eventData)
	{
		base.OnPointerExit(eventData);
		if (onPointerExit != null)
		{
			onPointerExit(this);
		}
	}
	protected override void OnDestroy ()
	{
		base.OnDestroy();
		 onPointerClick  =null;
		 onPointerDown  =null;
		 onPointerUp =null;;
	}
	/// <summary>
	/// Keeps the cell alive across scene loads, so pooled instances stay usable after a scene
	/// change.
	/// </summary>
	protected override void Awake()
	{
		DontDestroyOnLoad (gameObject);
	}
}
