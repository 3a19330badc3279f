using UnityEngine;
using UnityEngine.UI;

namespace ChangePlay {
    /// <summary>
    /// One party member's slot under the fight: head icon, hp bar and a tap to swap to that member.
    /// </summary>
    public class RoleCell : MonoBehaviour {
        [SerializeField]
        private Image icon;
        [SerializeField]
        private Image hpBar;
        [SerializeField]
        private GameObject dieMask;

        private FightRoleVo data;

        public void SetData(FightRoleVo _data) {
            data = _data;
            gameObject.SetActive(true);
            Base_pet pet = Singleton.Instance.DBH.SelectFirstDB<Base_pet>("base_pet", "id=" + data.eid, string.Empty);
            if (icon != null && pet != null) {
                AppLoad.LoadAsset("icon/head", "Fight", () => {
                    icon.sprite = LoadManager.GetBundleAsset<Sprite>("icon/head", pet.urlPic);
                });
            }
            UpdateHp();
        }

        void Update() {
            UpdateHp();
        }

        private void UpdateHp() {
            if (data == null) {
                return;
            }
            float rate = data.maxHp > 0 ? data.hp / data.maxHp : 0;
            if (hpBar != null) {
                hpBar.fillAmount = rate;
            }
            if (dieMask != null) {
                dieMask.SetActive(rate <= 0);
            }
        }

        public void OnClick() {
            if (data == null) {
                return;
            }
            FightChangePlay.I.Change(data.eid, false);
        }
    }
}
