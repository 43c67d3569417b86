// Stand-in for UnityEngine: Object, the base of every engine object (name, destroyed state, Instantiate, Destroy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] private string objectName;
		[NonSerialized] internal bool isDestroyed;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		internal static bool IsAlive(Object o)
		{
			return !ReferenceEquals(o, null) && !o.isDestroyed;
		}

		public static implicit operator bool(Object o)
		{
			return IsAlive(o);
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aliveA = IsAlive(a), aliveB = IsAlive(b);
			if (!aliveA || !aliveB)
				return aliveA == aliveB;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return other is Object o ? this == o : (other == null && !IsAlive(this));
		}

		public override int GetHashCode()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		public override string ToString()
		{
			// Only the short type name is shown here, whereas Unity writes the full name with its
			// namespace, as in "Cube (UnityEngine.GameObject)".
			return name + " (" + GetType().Name + ")";
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}

		public static Object Instantiate(Object original)
		{
			if (!IsAlive(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				Object copy = (Object)original.MemberwiseClone();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject clone = Cloner.CloneTree(source, null, map);
			clone.name = source.name + "(Clone)";
			clone.transform.position = source.transform.position;
			clone.transform.rotation = source.transform.rotation;
			Cloner.CopyFields(map);
			clone.RefreshLifecycle();
			return map[original];
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Instantiate(original);
			Transform t = (copy as GameObject)?.transform ?? (copy as Component)?.transform;
			if (t != null)
			{
				t.position = position;
				t.rotation = rotation;
			}
			return copy;
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float delay)
		{
			if (!IsAlive(obj))
				return;
			// A delay of zero or less destroys the object at once here, whereas Unity waits until
			// after the current Update loop before it destroys the object.
			if (delay > 0f)
				PlayerLoop.ScheduleDestroy(obj, Time.time + delay);
			else
				obj.DestroyNow();
		}

		public static void DestroyImmediate(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void DestroyObject(Object obj)
		{
			Destroy(obj, 0f);
		}

		// Marks the object's root to stay when the host loads another scene (PlayerLoop.UnloadScene).
		public static void DontDestroyOnLoad(Object target)
		{
			// A child's root is marked here, whereas Unity applies DontDestroyOnLoad only to root
			// objects and warns about any other object.
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null)
				go.transform.root.gameObject.keepOnLoad = true;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject go in PlayerLoop.LiveObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.ComponentList)
						if (c is T t)
							return t;
			return null;
		}

		internal virtual void DestroyNow()
		{
			isDestroyed = true;
		}
	}

	// Clones a GameObject tree for Object.Instantiate: fields are copied as Unity serializes them, references into the tree remapped.
	internal static class Cloner
	{
		internal static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name);
			go.tag = source.tag;
			go.layer = source.layer;
			go.SetActiveSilently(source.activeSelf);
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			if (parent != null)
				go.transform.AttachSilently(parent);
			foreach (Component c in source.ComponentList)
			{
				if (c is Transform)
					continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				go.AttachComponent(copy);
				map[c] = copy;
			}
			for (int i = 0; i < source.transform.childCount; i++)
				CloneTree(source.transform.GetChild(i).gameObject, go.transform, map);
			return go;
		}

		internal static void CopyFields(Dictionary<Object, Object> map)
		{
			foreach (var pair in map)
			{
				if (!(pair.Key is Component) || pair.Key is Transform)
					continue;
				for (Type t = pair.Key.GetType(); t != null && t != typeof(object); t = t.BaseType)
				{
					bool engineType = t.Assembly == typeof(Object).Assembly;
					foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					{
						if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
							continue;
						if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
							continue;
						if (typeof(Delegate).IsAssignableFrom(f.FieldType))
							continue;
						f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
					}
				}
			}
		}

		private static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o)
				return map.TryGetValue(o, out Object m) ? m : o;
			if (value is Array array)
			{
				var copy = (Array)array.Clone();
				if (!array.GetType().GetElementType().IsValueType)
					for (int i = 0; i < copy.Length; i++)
						if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object me))
							copy.SetValue(me, i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object e in list)
					copy.Add(e is Object eo && map.TryGetValue(eo, out Object me) ? me : e);
				return copy;
			}
			// An instance of a plain class is not copied: the clone shares it with the original,
			// whereas Unity's serialization gives the clone its own copy.
			return value;
		}
	}
}
