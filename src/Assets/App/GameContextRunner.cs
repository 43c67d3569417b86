using UnityEngine;

namespace App
{
	/// <summary>
	/// The persistent MonoBehaviour of the GameContext: ticks the services that are no MonoBehaviour.
	/// </summary>
	internal class GameContextRunner : MonoBehaviour
	{
		internal GameContext Context;

		private void Start()
		{
			// Start runs after the constructor has returned. The null check keeps an existing
			// store.
			if (Context != null && Context.Store == null)
			{
				Context.Store = new StoreController(GameContext.StoreId);
			}
		}

		private void Update()
		{
			// Context is assigned right after AddComponent, before the first Update.
			if (Context == null)
			{
				return;
			}
			Context.NetworkStatus.Update();
			Context.Input.PollKeys();
			Context.MotionInput.Sample();
		}
	}
}
