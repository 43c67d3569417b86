// Stand-in for UnityEngine: Component, Behaviour and MonoBehaviour (lifecycle called by name, see Lifecycle.cs).
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		[NonSerialized] internal GameObject gameObjectValue;
		[NonSerialized] internal bool lcAwoken;
		[NonSerialized] internal bool lcEnabledNotified;
		[NonSerialized] internal bool lcStarted;

		public GameObject gameObject
		{
			get { return gameObjectValue; }
		}

		public Transform transform
		{
			get { return gameObjectValue?.transform; }
		}

		public override string name
		{
			get { return gameObjectValue?.name; }
			set { if (gameObjectValue != null) gameObjectValue.name = value; }
		}

		public T GetComponent<T>() { return gameObjectValue.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObjectValue.GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return gameObjectValue.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return gameObjectValue.GetComponentsInChildren<T>(false); }
		public T GetComponentInParent<T>() { return gameObjectValue.GetComponentInParent<T>(); }

		public void SendMessageUpwards(string methodName) { gameObjectValue.SendMessageUpwards(methodName); }
		public void SendMessageUpwards(string methodName, object value) { gameObjectValue.SendMessageUpwards(methodName, value); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { gameObjectValue.SendMessageUpwards(methodName, value, options); }

		// Engine-side work of one frame for built-in components (Rigidbody, Animator, ParticleSystem).
		internal virtual void EngineFrame(float deltaTime)
		{
		}

		internal override void DestroyNow()
		{
			if (isDestroyed)
				return;
			// Destroying a Transform here destroys its whole GameObject, unlike Unity, which
			// refuses and logs an error.
			if (this is Transform)
			{
				gameObjectValue.DestroyNow();
				return;
			}
			Lifecycle.Disable(this);
			Lifecycle.DestroyComponent(this);
		}
	}

	public class Behaviour : Component
	{
		private bool enabledValue = true;

		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (enabledValue == value)
					return;
				enabledValue = value;
				if (gameObjectValue != null)
					Lifecycle.RefreshComponent(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time)
		{
			PlayerLoop.AddInvoke(this, methodName, time);
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return PlayerLoop.StartCoroutine(this, routine);
		}

		public void StopAllCoroutines()
		{
			PlayerLoop.StopCoroutines(this, null);
		}
	}
}
