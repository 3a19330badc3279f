/*
 * Fills an artifact's property-info popup. With an empty _pro, it sums three pairs of Property
 * values: the artifact's own, the soul bonus for its slv, and the disk bonus for its slot. It then
 * shows them with the artifact's info text. Otherwise it passes _pro straight to the controller
 * and shows _baseArtifact.open.
 */
using UnityEngine;

public class SuperEquipPropertyInfo : UIViewController<User_artifact> {
    [SerializeField]
    private HeroPropertyInfoController heroPropertyInfoController;
    [SerializeField]
    private UnityEngine.UI.Text txtInfo;
    [SerializeField]
    private UnityEngine.UI.Text txtInfoY;


    private User_artifact user_artifact;

    public void SetData(User_artifact _user_artifact, bool isShow, string _pro, Base_artifact _baseArtifact) {
        gameObject.SetActive(isShow);
        if (!isShow) {
            return;
        }

        user_artifact = _user_artifact;

        // _pro is dereferenced here, so it must not be null.
        if (_pro.Equals(string.Empty)) {
            //属性
            Property[] p = DataPort.artifact.GetArtifactProperty(user_artifact);
            // Entries 0 and 1 form two groups, summed pairwise with the other sources and passed
            // to UpdateUI in that order.
            Property p1 = p[0];
            Property p2 = p[1];

            //基础属性
            Property[] soulp = DataPort.artifact.GetArtifactPropertySoul(user_artifact.aid, user_artifact.slv);
            p1 += soulp[0];
            p2 += soulp[1];

            // 英魂属性
            Property[] pp = DataPort.artifact.GetUserDiskProperty(DataPort.artifact.queueNotSort, _user_artifact.aid - 1);
            // The disk bonus is read for slot aid - 1.
            p1 += pp[0];
            p2 += pp[1];

            heroPropertyInfoController.UpdateUI(p1, p2);

            txtInfo.text = user_artifact.BaseArtifact.info;
            txtInfoY.text = string.Empty;
        } else {

            heroPropertyInfoController.UpdateUI(_pro);
            txtInfo.text = string.Empty;
            txtInfoY.text = _baseArtifact.open;
        }
    }

}
