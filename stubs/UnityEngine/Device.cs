// Stand-in for UnityEngine: the device and player globals (Screen, Application, SystemInfo, Network.player, Resources),
// asset bundle downloads (WWW, AssetBundle: nothing is downloaded here) and AndroidJavaClass (Android only).
using System;
using System.IO;

namespace UnityEngine
{
	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		// The screen size in pixels.
		public static int width { get; } = 2048;
		/// <summary>
		/// Both sizes are fixed here at 2048 by 1536, while Unity reports the size of the actual
		/// screen or window.
		/// </summary>
		public static int height { get; } = 1536;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

		public static Resolution currentResolution
		{
			get { return new Resolution { width = width, height = height }; }
		}
	}

	public enum RuntimePlatform
	{
		Android = 11,
		LinuxPlayer = 13
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaLocalAreaNetwork
	}

	public static class Application
	{
		private static string dataPath;

		// Host: the folder where the game saves its data (default: a fresh temporary folder).
		public static string persistentDataPath
		{
			get
			{
				if (dataPath == null)
				{
					dataPath = Path.Combine(Path.GetTempPath(), "InstantTennis-" + Guid.NewGuid().ToString("N"));
					Directory.CreateDirectory(dataPath);
				}
				return dataPath;
			}
			set
			{
				dataPath = value;
				if (value != null)
					Directory.CreateDirectory(value);
			}
		}

		// Host: the platform the player reports (never Android here).
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;

		// Host: the network the device reports.
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get; } = "standin-device-0001";
		public static string deviceModel { get; } = "Stand-in device";
	}

	public struct NetworkPlayer
	{
		public string ipAddress { get; set; }
	}

	public static class Network
	{
		// This device's address on the local network.
		private const string LocalAddress = "127.0.0.1";

		public static NetworkPlayer player
		{
			get { return new NetworkPlayer { ipAddress = LocalAddress }; }
		}
	}

	public class AsyncOperation : YieldInstruction
	{
	}

	public static class Resources
	{
		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation();
		}
	}

	public class AssetBundle : Object
	{
		public void Unload(bool unloadAllLoadedObjects)
		{
		}
	}

	// A download: there is no server to reach, so it ends at once with an error.
	public class WWW
	{
		public bool isDone { get { return true; } }
		public string error { get { return "Cannot connect to destination host"; } }
		public AssetBundle assetBundle { get { return null; } }

		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			return new WWW();
		}
	}

	// Java classes exist only on Android, which the player here never is.
	public class AndroidJavaClass : IDisposable
	{
		private readonly string className;

		public AndroidJavaClass(string className)
		{
			this.className = className;
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			throw new InvalidOperationException("AndroidJavaClass " + className + "." + methodName + ": Java is only available on Android");
		}

		public void Dispose()
		{
		}
	}
}
