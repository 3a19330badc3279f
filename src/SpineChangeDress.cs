/*
 * Swaps clothing on a Spine character in four parts, numbered 1 to 4, by replacing slot
 * attachments with ones from separately loaded skeleton data. dressDCache maps each part to a
 * dress bundle name, where an empty string means the part is undressed; Awake fills all four keys
 * with empty strings. changeDress loads the bundles for dressed parts and stores their skeleton
 * data in the four fields. changeBody then walks every slot and hands it to AttachmentBody with
 * the data for its part. InitEquipUrl names the base skin that undressing restores.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;


public class SpineChangeDress : MonoBehaviour
{
    [HideInInspector]
    public SkeletonDataAsset skeletonDataSource1;
    [HideInInspector]
    public SkeletonDataAsset skeletonDataSource2;
    [HideInInspector]
    public SkeletonDataAsset skeletonDataSource3;
    [HideInInspector]
    public SkeletonDataAsset skeletonDataSource4;

    private SkeletonRenderer skeletonRenderer;
    private string urlBefore = "default";//皮肤文件夹
    private string assetStr = "Dress_SkeletonData";//皮肤数据
    private string initEquipUrl = string.Empty;//初始化皮肤
    //轮除设置收集服装装备图集
    private Dictionary<int, string> dressDCache = new Dictionary<int, string>();

    public string InitEquipUrl
    {
        get => initEquipUrl;
        set
        {
            // The setter uses skeletonRenderer, so Awake must have run first.
            initEquipUrl = value;
            skeletonRenderer.skeleton.SetSkin(initEquipUrl);
            skeletonRenderer.skeleton.SetSlotsToSetupPose();
        }
    }
    void Awake()
    {
        skeletonRenderer = GetComponent<SkeletonRenderer>();

        clearDressCache();
    }

    /// <summary>
    /// 换装
    /// </summary>
    /// <param name="dressD"></param>
    public void changeDress(Dictionary<int, string> dressD = null)
    {
        // A passed dictionary replaces the cache by reference and must hold keys 1 to 4, since the
        // lookups below index them directly.
        if (dressD != null) dressDCache = dressD;

        List<string> spineUrlList = new List<string>();

        //根据部位更换
        if (dressDCache[1] != string.Empty) spineUrlList.Add("spine/dress/" + dressDCache[1]);
        if (dressDCache[2] != string.Empty) spineUrlList.Add("spine/dress/" + dressDCache[2]);
        if (dressDCache[3] != string.Empty) spineUrlList.Add("spine/dress/" + dressDCache[3]);
        if (dressDCache[4] != string.Empty) spineUrlList.Add("spine/dress/" + dressDCache[4]);


        // With no part dressed, nothing is loaded and the base skin is reapplied at once.
        if (dressDCache[1] == string.Empty && dressDCache[2] == string.Empty && dressDCache[3] == string.Empty && dressDCache[4] == string.Empty)
        {
            //直接还原
            skeletonRenderer.skeleton.SetSkin(initEquipUrl);
            skeletonRenderer.skeleton.SetSlotsToSetupPose();
        }
        else
        {
            // Loading is asynchronous. A part's skeleton data field is overwritten only when that
            // part is dressed, so earlier values remain in the others.
            AppLoad.LoadAsset(spineUrlList.ToArray(), "spineDress", () =>
            {
                if (dressDCache[1] != string.Empty) skeletonDataSource1 = LoadManager.GetBundleAsset<SkeletonDataAsset>("spine/dress/" + dressDCache[1], assetStr);
                if (dressDCache[2] != string.Empty) skeletonDataSource2 = LoadManager.GetBundleAsset<SkeletonDataAsset>("spine/dress/" + dressDCache[2], assetStr);
                if (dressDCache[3] != string.Empty) skeletonDataSource3 = LoadManager.GetBundleAsset<SkeletonDataAsset>("spine/dress/" + dressDCache[3], assetStr);
                if (dressDCache[4] != string.Empty) skeletonDataSource4 = LoadManager.GetBundleAsset<SkeletonDataAsset>("spine/dress/" + dressDCache[4], assetStr);

                changeBody();
            });
        }
    }

    /// <summary>
    /// 还原全部衣服
    /// </summary>
    public void revertDressAll()
    {
        skeletonRenderer.skeleton.SetSkin(initEquipUrl);
        skeletonRenderer.skeleton.SetSlotsToSetupPose();
    }

    /// <summary>
    /// 清空换装图集装备缓存
    /// </summary>
    void clearDressCache()
    {
        dressDCache[1] = string.Empty;
        dressDCache[2] = string.Empty;
        dressDCache[3] = string.Empty;
        dressDCache[4] = string.Empty;
    }

    void changeBody()
    {
        //开始替换spine皮肤
        int num = skeletonRenderer.skeleton.slots.Count;
        string slotName = string.Empty;
        string url1 = urlBefore;
        string url2 = urlBefore;
        string url3 = urlBefore;
        string url4 = urlBefore;

        // An undressed part falls back to the base skin name, but AttachmentBody then only resets
        // the slot, so the name goes unused for such parts.
        if (dressDCache[1] == string.Empty) url1 = initEquipUrl;
        if (dressDCache[2] == string.Empty) url2 = initEquipUrl;
        if (dressDCache[3] == string.Empty) url3 = initEquipUrl;
        if (dressDCache[4] == string.Empty) url4 = initEquipUrl;

        for (int i = 0; i < num; i++)
        {
            slotName = skeletonRenderer.skeleton.Slots.Items[i].data.name;
            // A slot goes to the first part whose tag its name contains, checked in the order _1,
            // _2, _3; any other slot is treated as part 4, so "hand_12" counts as part 1.
            if (slotName.IndexOf("_1") != -1)
            {
                AttachmentBody(url1, slotName, dressDCache[1], skeletonDataSource1);
            }
            else if (slotName.IndexOf("_2") != -1)
            {
                AttachmentBody(url2, slotName, dressDCache[2], skeletonDataSource2);
            }
            else if (slotName.IndexOf("_3") != -1)
            {
                AttachmentBody(url3, slotName, dressDCache[3], skeletonDataSource3);
            }
            else
            {
                AttachmentBody(url4, slotName, dressDCache[4], skeletonDataSource4);
            }
        }
    }


    void AttachmentBody(string urlDress, string slotName, string dressDCache, SkeletonDataAsset _skeletonDataSource)
    {
        if (dressDCache != string.Empty)
        {
            // The path names skin, slot and attachment. For slot arm_2 of a dressed part it is
            // default/arm_2/arm_2, resolved in that part's skeleton data.
            string url = urlDress + "/" + slotName + "/" + slotName;
            skeletonRenderer.skeleton.FindSlot(slotName).Attachment = SpineAttachment.GetAttachment(url, _skeletonDataSource);
        }
        else
        {
            skeletonRenderer.skeleton.FindSlot(slotName).SetToSetupPose();
        }
    }
}
