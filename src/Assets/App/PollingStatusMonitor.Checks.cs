using UnityEngine;

namespace App
{
	internal partial class PollingStatusMonitor
	{
		// LAN / Wi-Fi reachable (needed to find and host rooms).
		protected bool CheckReachable()
		{
			// On Android the answer comes from TelvaTec. Elsewhere only a LAN connection counts,
			// so carrier data alone reads as unreachable.
			if (Application.platform == RuntimePlatform.Android)
				return TelvaTec.CheckLanReachable();
			return Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork;
		}

		// Any connection at all (store, online services).
		protected bool CheckOnline()
		{
			if (Application.platform == RuntimePlatform.Android)
				return TelvaTec.CheckInternetReachable();
			// Carrier data or LAN both count as online here.
			return Application.internetReachability != NetworkReachability.NotReachable;
		}
	}
}
