/*
 * Shows the result of an artifact upgrade: the artifact's stat bonuses before the new level, what
 * the new level adds, and the old and new artifact icons. UpdateUI sums role and hero properties
 * from the upgrade and star-upgrade rows of this artifact below its current level, then reads the
 * current level's upgrade row as the added amount.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;

public class SuperEquipUpgradeSucceed : UIViewController<User_artifact>
{
	[SerializeField] private HeroPropertyInfoController		propRole;
	[SerializeField] private HeroPropertyInfoController		propHero;
	[SerializeField] private Image[]						img_data;
	
	void Start()
	{
		
	}
	
	void Update()
	{
		
	}
	
	public override void UpdateUI()
	{
		MasterAudio.PlaySound("GetTitle");
		base.UpdateUI();
		var								last		= Data.Copy();
		// Rows below the current level give the totals before this upgrade; at lv 3, the rows for
		// lv 1 and 2 are summed.
		List<Base_artifact_upgrade>		listOldQua	= DataPort.artifact.ListBaseArtifactUpgrade.FindAll((d) => d.aid == last.aid && d.lv < last.lv);
		List<Base_artifact_star_upgrade>listOldGra	= DataPort.artifact.ListBaseArtifactStarUpgrade.FindAll((d) => d.aid == last.aid && d.lv < last.lv);
		Base_artifact_upgrade			curlOldQua	= DataPort.artifact.ListBaseArtifactUpgrade.Find((d) => d.aid == last.aid && d.lv == last.lv);
		
		// Index 0 collects role stats and index 1 collects hero stats; empty JSON fields are
		// skipped.
		Property[]						vOld		= new Property[2] { new Property(), new Property() };						
        for( int i =0 ; i < listOldQua.Count; ++i)
        {
            for (int j = 0; j <= 1; ++j)
            {
                if (j == 0 && !string.IsNullOrEmpty(listOldQua[i].property_role))
                {
                    var v = new Property();
                    v.InitValueFromJson(listOldQua[i].property_role, string.Empty, false, false);
                    vOld[0] += v;
                }
                else if (j == 1 && !string.IsNullOrEmpty(listOldQua[i].property_hero))
                {
                    var v = new Property();
                    v.InitValueFromJson(listOldQua[i].property_hero, string.Empty, false, false);
                    vOld[1] += v;
                }
            }
        }

        for (int i = 0; i < listOldGra.Count; ++i)
        {
            for (int j = 0; j <= 1; ++j)
            {
                if (j == 0 && !string.IsNullOrEmpty(listOldGra[i].property_role))
                {
                    var v = new Property();
                    v.InitValueFromJson(listOldGra[i].property_role, string.Empty, false, false);
                    vOld[0] += v;
                }
                else if (j == 1 && !string.IsNullOrEmpty(listOldGra[i].property_hero))
                {
                    var v = new Property();
                    v.InitValueFromJson(listOldGra[i].property_hero, string.Empty, false, false);
                    vOld[1] += v;
                }
            }
        }

        // Filled from the current level's upgrade row only, so it holds the amount this level
        // adds, shown with a "+" after the old total.
        Property[] vCur = new Property[2] { new Property(), new Property() };
        for (int i = 0; i <= 1; ++i)
        {
            if (i == 0 && !string.IsNullOrEmpty(curlOldQua.property_role))
            {
                vCur[0].InitValueFromJson(curlOldQua.property_role, string.Empty, false, false);
            }
            else if (i == 1 && !string.IsNullOrEmpty(curlOldQua.property_hero))
            {
                vCur[1].InitValueFromJson(curlOldQua.property_hero, string.Empty, false, false);
            }
        }

        propRole.UpdateUIBy2Prop(vOld[0], vCur[0], "{p1}", "+{p2}");
        propHero.UpdateUIBy2Prop(vOld[1], vCur[1], "{p1}", "+{p2}");
		
		// Icons are named by aid and level, so aid 2 at lv 3 shows "2_2" and then "2_3".
		img_data[0].sprite = LoadManager.GetBundleAsset<Sprite>("icon/artifact", Data.aid + "_" + (Data.lv - 1));
		img_data[0].SetNativeSize();
		img_data[1].sprite = LoadManager.GetBundleAsset<Sprite>("icon/artifact", Data.aid + "_" + Data.lv);
		img_data[1].SetNativeSize();
	}
}
