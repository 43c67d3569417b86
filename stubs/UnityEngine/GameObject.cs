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

		public GameObject(string name)
		{
			this.name = name;
			transformValue = new Transform();
			AttachComponent(transformValue);
			PlayerLoop.Register(this);
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components)
				AddComponent(t);
		}

		public Transform transform
		{
			get { return transformValue; }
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
			// Only the attribute's first type is added here, whereas Unity adds every type a
			// RequireComponent names.
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (req.m_Type0 != null && GetComponent(req.m_Type0) == null)
					AddComponent(req.m_Type0);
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

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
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
		/// <summary>
		/// The options argument is ignored, so no error is logged when nothing receives the
		/// message, unlike Unity with SendMessageOptions.RequireReceiver.
		/// </summary>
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

		/// <summary>
		/// The name is compared whole here, whereas Unity reads a name containing '/' as a path
		/// through the hierarchy.
		/// </summary>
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
