using UnityEngine;

namespace App
{
	/// <summary>
	/// The game's services, reached as ServiceLocator&lt;GameContext&gt;.ServiceContainer.
	/// </summary>
	internal class GameContext
	{
		/// <summary>
		/// Prefix of the store product ids (Package.StoreProductID = prefix + "." + id).
		/// </summary>
		internal const string StoreId = "com.selmelix.instanttennis";

		internal EventBus Events { get; private set; }

		internal UIManager UIManager { get; private set; }

		internal SoundManager SoundManager { get; private set; }

		internal GameManager GameManager { get; private set; }

		internal GameSetup PlayerContext { get; private set; }

		internal ProfileManager ProfileManager { get; private set; }

		internal PollingStatusMonitor NetworkStatus { get; private set; }

		internal LoginManager LoginManager { get; private set; }

		internal InputManager Input { get; private set; }

		internal MotionInputController MotionInput { get; private set; }

		internal PackageRegistry PackageRegistry { get; private set; }

		/// <summary>
		/// Created at the first frame, once the context is reachable and the scene's packages are registered,
		/// so that the saved purchases and the product data apply to them.
		/// </summary>
		internal StoreController Store;

		private readonly GameObject host;

		private readonly GameContextRunner runner;

		private NetworkManager network;

		public GameContext()
		{
			// No service built here may read ServiceLocator<GameContext> while it is built:
			// the locator holds the context only once this constructor has returned.
			Events = new EventBus();
			SoundManager = new SoundManager();
			GameManager = new GameManager();
			PlayerContext = new GameSetup();
			ProfileManager = new ProfileManager();
			NetworkStatus = new PollingStatusMonitor();
			LoginManager = new LoginManager();
			Input = new InputManager();
			MotionInput = new MotionInputController();
			PackageRegistry = new PackageRegistry();
			UIManager = new UIManager();

			// DontDestroyOnLoad keeps the host, its runner and any network component across scene
			// loads.
			host = new GameObject("GameContext");
			Object.DontDestroyOnLoad(host);
			// The runner ticks the services each frame and creates Store on its first Start.
			runner = host.AddComponent<GameContextRunner>();
			runner.Context = this;
		}

		/// <summary>
		/// The network service, a component of the persistent GameContext object (added on first use).
		/// </summary>
		internal NetworkManager Network
		{
			get
			{
				// Unity's == also treats a destroyed component as null, so a new one is added
				// after destruction.
				if (network == null)
				{
					// NetworkManager.Awake runs inside AddComponent, so Connector and Dispatcher
					// exist by the time this returns.
					network = host.AddComponent<NetworkManager>();
				}
				return network;
			}
		}

		/// <summary>
		/// Runs the coroutines of the objects that are no MonoBehaviour.
		/// </summary>
		internal MonoBehaviour CoroutineHost
		{
			// The runner sits on the persistent host, so coroutines started here survive scene
			// changes.
			get { return runner; }
		}
	}
}
