/*
 * Displays a pet's growth as one stretched star image. Setting Grow finds the Base_grow entry for
 * that grow value and picks a sprite by its phase. It then sets Star, which resizes the image to
 * starSizeW times the star count along the chosen axis.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarImage : MonoBehaviour
{
    public const int SPLIT_STAR = 1;

    public StarAlignment alignment;

    [SerializeField]
    private Sprite[] spStars;
	public Image starImg;
    private int grow;
    public int Grow
    {
        set
        {
            this.grow = value;            
            var datas = DataPort.pet.ListBaseGrow;
            var tmpGrow = datas.Find(delegate(Base_grow d)
                {
                    return d.grow == grow;
                });
            // Phase counts from 1, and phases past the sprite count use the last sprite. For
            // example, with 5 sprites, phase 3 uses index 2 and phase 8 uses index 4.
            int maxGlevel = tmpGrow.phase - 1;
            starImg.sprite = spStars[(maxGlevel >= spStars.Length ? spStars.Length-1 : maxGlevel)];
            Star = tmpGrow.star;
        }
    }
    private int star;
    public int Star
    {
        set
        {
            star = value;
			Vector2 t = (starImg.transform as RectTransform).sizeDelta;
            if (alignment == StarAlignment.HORIZONTAL)
            {
                // For example, 3 stars at the default 52 makes the width 156; the other dimension
                // is kept.
                t.x = starSizeW * star;
            }
            else
            {
				t.y = starSizeW * star;
            }
			(starImg.transform as RectTransform).sizeDelta = t;
        }
    }
    [SerializeField]
    private int starSizeW = 52;
}
