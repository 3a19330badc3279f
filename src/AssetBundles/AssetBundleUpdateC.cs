/*
 * Keeps a static handle to the live component from Awake until OnDestroy, and on request switches
 * on the logo object assigned in the inspector.
 */
using UnityEngine;

namespace AssetBundles
{
    public class AssetBundleUpdateC : MonoBehaviour
    {
        [SerializeField]
        private LogoScript logoScript;

        public AssetBundles.AssetBundleUpdate assetBundleUpdate;

        public static AssetBundleUpdateC instance = null;

        void Awake()
        {
            instance = this;
        }

		public void SetLogoScript()
		{
            logoScript.gameObject.SetActive(true);
		}

        void OnDestroy()
        {
            instance = null;
        }
    }
}
