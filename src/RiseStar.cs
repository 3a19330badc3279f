/*
 * Shows a row of star images for a pet growth value. Setting Grow finds the Base_grow row whose
 * grow matches, uses its phase to pick the star sprite and its star count as the number of images
 * to show, then shifts the container left by an amount that grows with that count.
 */
using UnityEngine;
using UnityEngine.UI;

public class RiseStar : MonoBehaviour
{
    public const int SPLIT_STAR = 1;

    public RiseAlignmentStar alignment;

    [SerializeField]
    private Sprite[] spStars;
    [SerializeField]
    private Image[] imgArr;

    private int grow;
    public int Grow
    {
        set
        {
            this.grow = value;

            var datas = DataPort.pet.ListBaseGrow;
            var tmpGrow = datas.Find(
                delegate(Base_grow d)
                {
                    return d.grow == grow;
                });
            // phase is 1-based: phase 1 uses spStars[0], and phase 0 gives -1, which hides every
            // star.
            SetImage(tmpGrow.phase-1, tmpGrow.star);
        }
    }

    private void SetImage(int index, int num)
    {
        if (index == -1 || num == 0)
        {
            foreach (var img in imgArr)
            {
                img.gameObject.SetActive(false);
            }
        }
        else
        {
            Sprite tmpSp = spStars[index];
            for (int i = 0; i < imgArr.Length; i++)
            {
                // Images past num are hidden, so a lower count clears stars left from an earlier
                // value.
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

            // For 3 stars the container x becomes -(15 + 7.5 * 2) = -30; each extra star moves it
            // 7.5 further left.
            if(num > 0)
                container.SetAnchorPositionX(-1 * (15 + 7.5f*(num-1)));
        }
    }

    [SerializeField]
    private RectTransform container;
}
