/*
 * Asks an Android Java helper, through Unity's AndroidJavaClass bridge, whether the internet or
 * LAN is reachable, disposing the class handle after each call.
 */
using UnityEngine;

public class TelvaTec  {

	internal static bool CheckInternetReachable()
	{
		using (AndroidJavaClass classDefinition = new AndroidJavaClass("com.selmelix.telvatec.NetworkUtils")) {
			return classDefinition.CallStatic<bool>("CanReachInternet");
		}
	}
	
	
	internal static bool CheckLanReachable()
	{
		using (AndroidJavaClass classDefinition = new AndroidJavaClass("com.selmelix.telvatec.NetworkUtils")) {
			return classDefinition.CallStatic<bool>("CanReachLan");
		}
	}
}
