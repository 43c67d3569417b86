// Stand-in for the OneTouchConnect plug-in (Bonjour service discovery: OneTouchConnectInterface and
// OneTouchConnectEventHandler). Services are published and found within this process only: browsing reports every
// published service of its type, and the ones published later while it browses. ServiceInfo is the plug-in's record.
using System.Collections.Generic;
using UnityEngine;

public class OneTouchConnectEventHandler : MonoBehaviour
{
	public delegate void ServiceChangeEventHandler(ServiceInfo info);

	public static event ServiceChangeEventHandler ServiceFound;

	// The services found by the current or last browse that are still published.
	public static List<ServiceInfo> getServices = new List<ServiceInfo>();

	internal static void Found(ServiceInfo info)
	{
		getServices.Add(info);
		if (ServiceFound != null)
			ServiceFound(info);
	}
}

public static class OneTouchConnectInterface
{
	private static readonly List<KeyValuePair<string, ServiceInfo>> published = new List<KeyValuePair<string, ServiceInfo>>();
	private static ServiceInfo own;
	private static string browsedType;

	// Publishes this device's service at its own address.
	public static void PublishAService(string name, string type, int port)
	{
		UnregisterAService();
		own = new ServiceInfo { name = name, ipAddress = Network.player.ipAddress, portNumber = port };
		Publish(type, own);
	}

	public static void UnregisterAService()
	{
		if (own != null)
			Unpublish(own);
		own = null;
	}

	public static void BrowseForServices(string type)
	{
		browsedType = type;
		OneTouchConnectEventHandler.getServices.Clear();
		foreach (KeyValuePair<string, ServiceInfo> service in published.ToArray())
			if (service.Key == type)
				OneTouchConnectEventHandler.Found(service.Value);
	}

	public static void StopSearching()
	{
		browsedType = null;
	}

	public static void OnApplicationQuit()
	{
		StopSearching();
		UnregisterAService();
	}

	// Host or peer: publishes a service of another device of this machine (its address names it).
	internal static void Publish(string type, ServiceInfo info)
	{
		published.Add(new KeyValuePair<string, ServiceInfo>(type, info));
		if (browsedType == type)
			OneTouchConnectEventHandler.Found(info);
	}

	internal static void Unpublish(ServiceInfo info)
	{
		published.RemoveAll(service => service.Value == info);
		OneTouchConnectEventHandler.getServices.Remove(info);
	}
}
