// Stand-in for UnityEngine: the device and player globals (Screen, Application, SystemInfo, Network.player, Resources),
// asset bundle downloads (WWW, Caching, AssetBundle: nothing is downloaded here) and AndroidJavaClass (Android only).
using System;
using System.IO;

namespace UnityEngine
{
	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		// Host: the screen size in pixels.
		public static int width { get; set; } = 2048;
		public static int height { get; set; } = 1536;
		public static float dpi { get; set; } = 264f;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

		public static Resolution currentResolution
		{
			get { return new Resolution { width = width, height = height, refreshRate = 60 }; }
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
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

		public static bool isEditor
		{
			get { return false; }
		}

		public static bool isMobilePlatform
		{
			get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; }
		}

		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }
		public static string version { get; set; } = "1.0";

		// Set by Quit: the host stops its frame loop.
		public static bool quitRequested { get; private set; }

		public static void Quit()
		{
			quitRequested = true;
		}

		public static void OpenURL(string url)
		{
			ScreenLog.Write("[url] " + url);
		}
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get; set; } = "standin-device-0001";
		public static string deviceModel { get; set; } = "Stand-in device";
		public static string deviceName { get; set; } = "standin";
		public static string operatingSystem { get; set; } = Environment.OSVersion.ToString();
	}

	public struct NetworkPlayer
	{
		public string ipAddress { get; set; }
	}

	public static class Network
	{
		// Host: this device's address on the local network.
		public static string localAddress { get; set; } = "127.0.0.1";

		public static NetworkPlayer player
		{
			get { return new NetworkPlayer { ipAddress = localAddress }; }
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone
		{
			get { return true; }
		}

		public float progress
		{
			get { return 1f; }
		}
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

	public static class Caching
	{
		// Nothing is ever downloaded here, so nothing is cached.
		public static bool IsVersionCached(string url, int version)
		{
			return false;
		}
	}

	// A download: there is no server to reach, so it ends at once with an error.
	public class WWW : IDisposable
	{
		public string url { get; private set; }
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public string error { get { return "Cannot connect to destination host"; } }
		public AssetBundle assetBundle { get { return null; } }
		public string text { get { return ""; } }

		public WWW(string url)
		{
			this.url = url;
		}

		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			return new WWW(url);
		}

		public void Dispose()
		{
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
