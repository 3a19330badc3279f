using UnityEngine;
using UnityEngine.UI;

namespace Viz.PoolManage
{
    public static class ResourceLoadManager
    {
        /// <summary>
        /// Puts the title's icon from the title bundle on img, at its own size when nativeSize.
        /// </summary>
        public static void DownLoadAndGetTitleImg(string icon, Image img, bool nativeSize)
        {
            if (img == null) return;
            img.sprite = LoadManager.GetBundleAsset<Sprite>("icon/title", icon);
            if (nativeSize)
            {
                img.SetNativeSize();
            }
        }
    }
}
