using System.Collections;
using LitJson;

namespace DORVILIO.Walk.Net
{
	/// <summary>
	/// What a town avatar wears, sent on entering a room and on each change ("SE"): dress the
	/// worn outfit ids and ride the mount, as the walk server passes them on.
	/// </summary>
	public class EquieData
	{
		public string dress = string.Empty;
		public string ride = string.Empty;

		/// <summary>
		/// Writes the fields into jsonData and hands it back.
		/// </summary>
		public JsonData ToJsonData(JsonData jsonData)
		{
			jsonData["dress"] = dress;
			jsonData["ride"] = ride;
			return jsonData;
		}

		public static EquieData FromJsonData(JsonData jsonData)
		{
			EquieData data = new EquieData();
			IDictionary ti = jsonData;
			if (ti.Contains("dress"))
				data.dress = jsonData["dress"].ToString();
			if (ti.Contains("ride"))
				data.ride = jsonData["ride"].ToString();
			return data;
		}
	}
}
