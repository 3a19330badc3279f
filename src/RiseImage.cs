/*
 * Shows an equipment rise level as a row of images. Setting Rise looks up the Base_equip_rise
 * entry whose lv matches. It picks a sprite by the entry's quality and turns on as many images as
 * its strength.
 */
using UnityEngine;
using UnityEngine.UI;

public class RiseImage : MonoBehaviour
{
    public const int SPLIT_RISE = 1;

    public RiseAlignment alignment;

    [SerializeField]
    private Sprite[] spRise;
    [SerializeField]
    private Image[] imgArr;

    private int rise;
    public int Rise
    {
        set
        {
            this.rise = value;
            var datas = DataPort.equip.ListBaseEquipRise;
            this.bRise = datas.Find(
                delegate(Base_equip_rise d)
                {
                    return d.lv == value;
                });
            // When no entry matches the value, the images keep their previous state.
            if (bRise != null)
            {
                var tmpQuality = bRise.quality;
                // A quality at or past the sprite count becomes -1, which hides every image. For
                // example, with 4 sprites, quality 4 hides all of them.
                var index = tmpQuality >= spRise.Length ? -1 : tmpQuality;
                SetImage(index, bRise.strength);
            }
        }
    }

    private Base_equip_rise bRise;
    private void SetImage(int index, int num)
    {
        // A strength of 0 also hides every image.
        if (index == -1 || num == 0)
        {
            foreach (var img in imgArr)
            {
                img.gameObject.SetActive(false);
            }
        }
        else
        {
            Sprite tmpSp = spRise[index];
            for (int i = 0; i < imgArr.Length; i++)
            {
                // Images beyond strength are hidden; a strength above imgArr.Length shows all of
                // them.
                if (i < num)
                {
                    Image img = imgArr[i];
                    img.sprite = tmpSp;
                    img.gameObject.SetActive(true);
                }
                else
                {
                    imgArr[i].gameObject.SetActive(false);
                }
            }
        }
    }
}
