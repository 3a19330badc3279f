/*
 * One selectable award slot on a turn disc. setData stores the award, a quality level, the slot
 * index and a click callback, then builds or reuses a CommonCell and calls UpdateUI. UpdateUI
 * rebuilds the whole visual state from those fields, the IsSelect flag and the user's stored
 * betting areas. Clicks from the cell or from onClick toggle IsSelect and then report this slot to
 * the callback, unless the slot was already chosen in the user's data.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class ActivCellTurnDisc : MonoBehaviour {
		[SerializeField]
		private GameObject selectNormal, selectStone;
		[SerializeField]
		private GameObject EffRedNormalRes, EffRedStoneRes;
		[SerializeField]
		private RuntimeAnimatorController[] animContsNormal, animContsStone;
		
		[SerializeField]
		private Transform cellParent;
		[SerializeField]
		private ActivCellTurnDiscQuality quality;
		
		private int effQuality;
		private GameObject EffCurr;
		private bool isNormalEff;
		private bool _isSelect;
		private CommonCell cell;
		private string award;
		private int index;
		private Action<ActivCellTurnDisc> clickCB;
		private bool _isSelectOld;
		private User_planBetting userData;

		/// <summary>
		/// Starts with both selection frames and the quality badge hidden until setData or IsSelect
		/// drives UpdateUI.
		/// </summary>
		private void Awake(){
				selectStone.gameObject.SetActive (false);
				selectNormal.gameObject.SetActive (false);
				quality.setQuality (-1);
		}

		public int Index(){
				return index;
		}

		public void setData(string _award, int _quality, int _index, Action<ActivCellTurnDisc> _clickCB){
				clickCB = _clickCB;
				index = _index;
				award = _award;
				effQuality = _quality;
				// The cell is created only once per slot, so later setData calls just replace its
				// data and keep the same click handler.
				if(cell == null){
						cell = CommonCell.Create (cellParent);
						cell.onPointerClick = onClickCell;
				}
				cell.Data = new CommonCellData (award);
				UpdateUI ();
		}

		public void UpdateUI(){
				// Reset first, so a slot counts as previously chosen only when the current user
				// record lists its index.
				_isSelectOld = false;
				userData = DataPort.planBetting.GetUser ();
				if (userData != null && userData.area != null) {
						_isSelectOld = userData.area.Contains(index.ToString ());
				}
				
				// Quality 3 and above gets an animated frame, and the controller array index is
				// quality minus 3 (quality 4 uses element 1). Lower values hide any existing
				// effect.
				if (effQuality >= 3) {
						int i = effQuality - 3;
						Animator anim = null;
						// Cells of type "pf" use the stone effect prefab. When the prefab kind
						// changes, the old instance is destroyed and replaced, and isNormalEff
						// records which kind is live.
						if (cell.Data.strType.Equals ("pf")) {
								if(EffCurr == null){
										EffCurr = GameObject.Instantiate (EffRedStoneRes);
										EffCurr.transform.SetParent (cellParent, false);
								} else if (isNormalEff){
										GameObject.Destroy (EffCurr.gameObject);
										EffCurr = GameObject.Instantiate (EffRedStoneRes);
										EffCurr.transform.SetParent (cellParent, false);
								}
						
								anim = EffCurr.transform.FindChild ("kuang/shan_kuang").GetComponent<Animator>();
								if (anim != null && anim.runtimeAnimatorController != animContsStone [i]) {
										anim.runtimeAnimatorController = animContsStone [i];
								}
								isNormalEff = false;
						} else {
								if(EffCurr == null){
										EffCurr = GameObject.Instantiate (EffRedNormalRes);
										EffCurr.transform.SetParent (cellParent, false);
								} else if (!isNormalEff){
										GameObject.Destroy (EffCurr.gameObject);
										EffCurr = GameObject.Instantiate (EffRedNormalRes);
										EffCurr.transform.SetParent (cellParent, false);
								}
								anim = EffCurr.transform.FindChild ("shan/bianshan/bianshan").GetComponent<Animator>();
								if (anim != null && anim.runtimeAnimatorController != animContsNormal [i]) {
										anim.runtimeAnimatorController = animContsNormal [i];
								}
								isNormalEff = true;
						}
						
						EffCurr.gameObject.SetActive(true);
						RectTransform rectT = EffCurr.GetComponent<RectTransform>();
						rectT.anchoredPosition = new Vector2(0, 0);
						rectT.localScale = new Vector3(0.8f, 0.8f, 1);
				} else {
						if (EffCurr)
								EffCurr.gameObject.SetActive (false);
				}
				
				// The frame and the quality-5 badge show for either a current toggle or an earlier
				// stored choice. The first '_'-separated part of the award picks the stone or the
				// normal frame.
				if (_isSelect || _isSelectOld) {
						string[] afarr = award.ToArray('_', true);
						if (afarr != null && afarr [0].Equals ("pf")) {
								selectStone.gameObject.SetActive (true);
								selectNormal.gameObject.SetActive(false);
						} else {
								selectStone.gameObject.SetActive (false);
								selectNormal.gameObject.SetActive(true);
						}
						quality.setQuality (5);
				} else {
						quality.setQuality (-1);
						selectStone.gameObject.SetActive (false);
						selectNormal.gameObject.SetActive(false);
				}
		}

		public bool IsSelectOld {
				get{
						return _isSelectOld;
				}
		}

		/// <summary>
		/// Setting this refreshes the visuals immediately, so callers never need to call UpdateUI
		/// after toggling.
		/// </summary>
		public bool IsSelect {
				set { 
						_isSelect = value;
						UpdateUI();
				}
				get {
						return _isSelect;
				}
		}

		public void onClick(){
				if (IsSelectOld) {
						return;
				}
				onClickCell (cell);
		}

		/// <summary>
		/// Slots chosen earlier ignore clicks. Otherwise the toggle happens before the callback, so
		/// the callback sees the new IsSelect value.
		/// </summary>
		private void onClickCell(CommonCell _cell){
				if (IsSelectOld) {
						return;
				}
				IsSelect = !_isSelect;
				if (clickCB != null) {
						clickCB (this);
				}
		}
		
		/// <summary>
		/// Clears the cell and drops the callback so no click can reach the owner after this object
		/// is gone.
		/// </summary>
		private void OnDestroy(){
				if (cell != null) {
						cell.Clear ();
						cell = null;
				}
				clickCB = null;
		}
}
