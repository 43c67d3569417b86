// Stand-in for UnityEngine: the engine's calls of script methods by name (Awake, OnEnable, Start, Update, OnDisable,
// OnDestroy, Invoke, SendMessage), found by reflection from the runtime type up to MonoBehaviour, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Lifecycle
	{
		private const BindingFlags Flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		private static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

		// parameterCount -1: zero or one parameter (SendMessage); otherwise exactly that count.
		internal static MethodInfo Find(Type type, string name, int parameterCount)
		{
			var key = (type, name, parameterCount);
			if (cache.TryGetValue(key, out MethodInfo found))
				return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(Flags))
				{
					if (m.Name != name || m.IsGenericMethodDefinition)
						continue;
					int n = m.GetParameters().Length;
					if (parameterCount >= 0 ? n == parameterCount : n <= 1)
					{
						found = m;
						break;
					}
				}
				if (found != null)
					break;
			}
			cache[key] = found;
			return found;
		}

		internal static bool Call(object target, string name)
		{
			MethodInfo m = Find(target.GetType(), name, 0);
			if (m == null)
				return false;
			Run(target, m, null);
			return true;
		}

		internal static bool CallWith(object target, string name, object value)
		{
			MethodInfo m = null;
			if (value != null)
			{
				m = Find(target.GetType(), name, 1);
				if (m != null && !m.GetParameters()[0].ParameterType.IsInstanceOfType(value))
					m = null;
			}
			if (m == null)
				m = Find(target.GetType(), name, 0);
			if (m == null)
				return false;
			Run(target, m, m.GetParameters().Length == 1 ? new[] { value } : null);
			return true;
		}

		private static void Run(object target, MethodInfo m, object[] args)
		{
			object result;
			try
			{
				result = m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				PlayerLoop.ReportException(e.InnerException ?? e);
				return;
			}
			if (result is IEnumerator routine && target is MonoBehaviour mb)
				mb.StartCoroutine(routine);
		}

		internal static bool SendToObject(GameObject go, string name, object value)
		{
			bool received = false;
			foreach (Component c in go.ComponentList.ToArray())
				if (!c.isDestroyed && CallWith(c, name, value))
					received = true;
			return received;
		}

		internal static void CollectTree(Transform t, List<GameObject> list)
		{
			list.Add(t.gameObject);
			for (int i = 0; i < t.childCount; i++)
				CollectTree(t.GetChild(i), list);
		}

		// All Awakes due in the subtree first, then OnEnable/OnDisable as the activity now asks.
		internal static void Refresh(GameObject root)
		{
			var gos = new List<GameObject>();
			CollectTree(root.transform, gos);
			foreach (GameObject go in gos)
				foreach (Component c in go.ComponentList.ToArray())
					if (!c.lcAwoken && !c.isDestroyed && go.activeInHierarchy)
					{
						c.lcAwoken = true;
						Call(c, "Awake");
					}
			foreach (GameObject go in gos)
				foreach (Component c in go.ComponentList.ToArray())
					RefreshComponent(c);
		}

		internal static void RefreshComponent(Component c)
		{
			if (c.isDestroyed || c.gameObjectValue == null)
				return;
			bool active = c.gameObjectValue.activeInHierarchy;
			if (active && !c.lcAwoken)
			{
				c.lcAwoken = true;
				Call(c, "Awake");
			}
			bool should = active && c.lcAwoken && !c.isDestroyed && (!(c is Behaviour b) || b.enabled);
			if (should && !c.lcEnabledNotified)
			{
				c.lcEnabledNotified = true;
				Call(c, "OnEnable");
			}
			else if (!should && c.lcEnabledNotified)
			{
				c.lcEnabledNotified = false;
				Call(c, "OnDisable");
				if (!active && c is MonoBehaviour mb)
					PlayerLoop.StopCoroutines(mb, null);
			}
		}

		internal static void Disable(Component c)
		{
			if (!c.lcEnabledNotified)
				return;
			c.lcEnabledNotified = false;
			Call(c, "OnDisable");
		}

		internal static void DestroyComponent(Component c)
		{
			if (c.isDestroyed)
				return;
			if (c.lcAwoken)
				Call(c, "OnDestroy");
			c.isDestroyed = true;
			if (c is MonoBehaviour mb)
			{
				PlayerLoop.StopCoroutines(mb, null);
				PlayerLoop.CancelInvoke(mb, null);
			}
			c.gameObjectValue?.ComponentList.RemoveAll(x => ReferenceEquals(x, c));
		}
	}
}
