// Stand-in for UnityEngine: GameObject, the scene object holding a Transform and components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> ComponentList = new List<Component>();
		[NonSerialized] private bool activeSelfValue = true;
		[NonSerialized] private readonly Transform transformValue;
		public string tag = "Untagged";
		[NonSerialized] internal bool keepOnLoad;
		public int layer;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, false)
		{
			Register();
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components)
				AddComponent(t);
		}

		internal GameObject(string name, bool register)
		{
			this.name = name;
			transformValue = new Transform();
			AttachComponent(transformValue);
		}

		internal void Register()
		{
			PlayerLoop.Register(this);
		}

		public Transform transform
		{
			get { return transformValue; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return activeSelfValue; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (isDestroyed)
					return false;
				for (Transform t = transformValue; t != null; t = t.parent)
					if (!t.gameObject.activeSelfValue)
						return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelfValue == value || isDestroyed)
				return;
			activeSelfValue = value;
			RefreshLifecycle();
		}

		internal void SetActiveSilently(bool value)
		{
			activeSelfValue = value;
		}

		public bool CompareTag(string value)
		{
			return tag == value;
		}

		internal void AttachComponent(Component c)
		{
			c.gameObjectValue = this;
			ComponentList.Add(c);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type needed in new[] { req.m_Type0, req.m_Type1 })
					if (needed != null && GetComponent(needed) == null)
						AddComponent(needed);
			var c = (Component)Activator.CreateInstance(componentType, true);
			AttachComponent(c);
			RefreshLifecycle();
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in ComponentList)
				if (!c.isDestroyed && type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in ComponentList)
				if (!c.isDestroyed && c is T t)
					return t;
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (Component c in ComponentList)
				if (!c.isDestroyed && c is T t)
					list.Add(t);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			CollectInChildren(transformValue, includeInactive, list);
			return list.ToArray();
		}

		private static void CollectInChildren<T>(Transform t, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !t.gameObject.activeInHierarchy)
				return;
			foreach (Component c in t.gameObject.ComponentList)
				if (!c.isDestroyed && c is T found)
					list.Add(found);
			for (int i = 0; i < t.childCount; i++)
				CollectInChildren(t.GetChild(i), includeInactive, list);
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = transformValue; t != null; t = t.parent)
			{
				if (!t.gameObject.activeInHierarchy)
					continue;
				T found = t.gameObject.GetComponent<T>();
				if (found != null)
					return found;
			}
			return default(T);
		}

		public T[] GetComponentsInParent<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			for (Transform t = transformValue; t != null; t = t.parent)
				if (includeInactive || t.gameObject.activeInHierarchy)
					list.AddRange(t.gameObject.GetComponents<T>());
			return list.ToArray();
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Lifecycle.SendToObject(this, methodName, value);
		}

		public void SendMessageUpwards(string methodName)
		{
			SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessageUpwards(string methodName, object value)
		{
			SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessageUpwards(string methodName, SendMessageOptions options)
		{
			SendMessageUpwards(methodName, null, options);
		}

		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			for (Transform t = transformValue; t != null; t = t.parent)
				Lifecycle.SendToObject(t.gameObject, methodName, value);
		}

		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			Lifecycle.SendToObject(this, methodName, value);
			for (int i = 0; i < transformValue.childCount; i++)
				transformValue.GetChild(i).gameObject.BroadcastMessage(methodName, value, options);
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in PlayerLoop.LiveObjects())
				if (go.name == name && go.activeInHierarchy)
					return go;
			return null;
		}

		// Runs Awake/OnEnable/OnDisable due after a change of activity in this subtree.
		internal void RefreshLifecycle()
		{
			Lifecycle.Refresh(this);
		}

		internal override void DestroyNow()
		{
			if (isDestroyed)
				return;
			var gos = new List<GameObject>();
			Lifecycle.CollectTree(transformValue, gos);
			foreach (GameObject go in gos)
				foreach (Component c in go.ComponentList.ToArray())
					Lifecycle.Disable(c);
			foreach (GameObject go in gos)
				foreach (Component c in go.ComponentList.ToArray())
					Lifecycle.DestroyComponent(c);
			transformValue.AttachSilently(null);
			foreach (GameObject go in gos)
			{
				go.isDestroyed = true;
				PlayerLoop.Unregister(go);
			}
		}
	}
}
