/*
 * Draws one inlay slot of the selected equipment from an EquipStoneSlotCellVo, which holds the
 * equipment and a slot position, and passes clicks to OnPointerClickCell. A slot is open when its
 * position is below BaseEquipLv.slot. Open slots show the inlaid gem's icon or stay blank, while
 * closed ones show the lock and an unlock text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// 装备栏位的宝石栏位类。
	public class EquipStoneSlotCell : UIViewController<EquipStoneSlotCellVo>, IPointerClickHandler
	{	
		#region Inspector fields

		/// <summary>
		/// 开启文字。
		/// </summary>
		[SerializeField]
		private Text txtOpen;
		
		[SerializeField]
		private Image imgStone;


        [SerializeField]
        private GameObject red;

        [SerializeField]
        private GameObject obj_lock;

        /// <summary>
        /// EquipStoneController sets this on every slot refresh; OnDestroy sets it to null.
        /// </summary>
        public Action<EquipStoneSlotCell> OnPointerClickCell;

        #endregion

        #region Unity API

		#endregion

        void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
        {
            if (OnPointerClickCell != null)
            {
                OnPointerClickCell(this);
            }
        }

		#region Event handlers
		#endregion

		/// <summary>
		/// 从数据端获取数据，更新界面。
		/// </summary>
        public override void UpdateUI()
		{
			base.UpdateUI();

            // Every redraw clears the red mark, and the owner switches it back on when an upgrade
            // is possible.
            SetRedMessage(false);
			// With no equipment selected, the icon and text are hidden.
			if (Data.equip == null)
			{
				txtOpen.gameObject.SetActive(false);
				imgStone.gameObject.SetActive(false);
				return;
			}

			Base_equip_lv currentBreakup = Data.equip.BaseEquipLv;

			if (currentBreakup != null)
			{
				// 基本状态为隐藏掉提示文字。
				txtOpen.gameObject.SetActive(false);
                if (obj_lock != null)
                {
                    obj_lock.SetActive(false);
                }
				// 突破的等级可以镶嵌的宝石数量。
				var stoneActiveNum = currentBreakup.slot;

				var position = Data.position;
				// For example, with slot 2, positions 0 and 1 are open and positions 2 and 3 are
				// locked.
				if (position <= stoneActiveNum - 1)
				{
                    // 装备已穿戴。
                    User_equip equip = Data.equip;
					
					if (equip != null)
					{
                        // 装备的宝石。
                        Dictionary<int, User_gem> gems = equip.Gems;
                        // 当前 position 的宝石是否被镶嵌。
                        if (gems.ContainsKey(position))
						{
							// The icon comes from the "icon/gem" bundle, using the gem's urlPic.
							imgStone.sprite = LoadManager.GetBundleAsset<Sprite>("icon/gem", gems[position].BaseGem.urlPic);
							imgStone.gameObject.SetActive(true);
							txtOpen.gameObject.SetActive(false);
                            if (obj_lock != null)
                            {
                                obj_lock.SetActive(false);
                            }
						}
						else
						{
							imgStone.gameObject.SetActive(false);
							txtOpen.gameObject.SetActive(false);
                            if (obj_lock != null)
                            {
                                obj_lock.SetActive(false);
                            }
						}
					}
				}
				else
				{
					imgStone.gameObject.SetActive(false);
                    if (obj_lock != null)
                    {
                        obj_lock.SetActive(true);
                    }
					txtOpen.gameObject.SetActive(true);
					// A locked slot's text reads Number2String.QUALITY[position + 1], so position
					// 2 uses entry 3.
					txtOpen.text = Language.Get(12067, new string[] { Number2String.QUALITY[position + 1] });
				}
			}
		}

		public User_gem GetEquipSlotGem()
		{
			User_gem userGem = null;
			// Returns null when there is no equipment or no gem at this position.
			if (Data.equip == null)
			{
				return userGem;
			}
			var equip = Data.equip;
			if (equip != null && equip.Gems.ContainsKey(Data.position))
			{
				userGem = equip.Gems[Data.position];
			}
			return userGem;
		}

		public int GetCurrentPosition()
		{
			return Data.position;
		}

        public void SetRedMessage(bool value)
        {
            if (red != null)
            {
                red.gameObject.SetActive(value);
            }
        }

        private void OnDestroy()
        {
            OnPointerClickCell = null;
        }
	}
