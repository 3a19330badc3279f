namespace AssetBundles
{
	public class Utility
	{
		/// <summary>
		/// The name of the running platform's manifest bundle.
		/// </summary>
		public static string GetPlatformName()
		{
#if UNITY_ANDROID
			return "Android";
#elif UNITY_IOS
			return "iOS";
#else
			return "Windows";
#endif
		}
	}
}
