// Stand-in for the channel SDK's DeviceInfo (com.pelsalio.starutil): what this machine reports about itself.
using System;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using UnityEngine;

namespace com.pelsalio.starutil
{
	public class DeviceInfo
	{
		public string deviceid;
		public string SystemHardward;
		public string SystemSoftware;
		public string resolution;
		public string network;
		public string TelcomOper;

		/// <summary>Read afresh on each access, as the screen and the network may change.</summary>
		public static DeviceInfo deviceInfo
		{
			get
			{
				DeviceInfo info = new DeviceInfo();
				info.deviceid = Environment.MachineName;
				info.SystemHardward = RuntimeInformation.OSArchitecture.ToString();
				info.SystemSoftware = RuntimeInformation.OSDescription;
				info.resolution = Screen.width + "*" + Screen.height;
				info.network = NetworkInterface.GetIsNetworkAvailable() ? "lan" : "none";
				// No telephone carrier on this machine.
				info.TelcomOper = string.Empty;
				return info;
			}
		}
	}
}
