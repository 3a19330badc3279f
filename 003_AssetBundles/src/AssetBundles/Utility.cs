using UnityEngine;

namespace AssetBundles
{
	public class Utility
	{
		/// <summary>
		/// The folder of the running platform's bundles, which is also the name of its manifest
		/// bundle.
		/// </summary>
		public static string GetPlatformName()
		{
			switch (Application.platform)
			{
				case RuntimePlatform.Android:
					return "Android";
				case RuntimePlatform.IPhonePlayer:
					return "iOS";
				case RuntimePlatform.OSXPlayer:
					return "OSX";
				default:
					return "Windows";
			}
		}
	}
}
