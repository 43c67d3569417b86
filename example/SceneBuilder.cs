// The host's scene: GameObjects built as the Unity scene holds them. Objects are made inactive, their inspector values
// set, every serialized reference left empty is filled with a blank child of its type, then the roots are activated
// (Awake, OnEnable), as the player does when it loads a scene.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace InstantTennis.Example
{
	internal sealed class SceneBuilder
	{
		private readonly List<GameObject> _roots = new List<GameObject>();

		// A root object of the scene (inactive until Finish).
		internal GameObject Root(string name, params Type[] components)
		{
			GameObject go = new GameObject(name);
			go.SetActive(false);
			_roots.Add(go);
			foreach (Type t in components)
				go.AddComponent(t);
			return go;
		}

		// A child object; components are added while the root is inactive, so Awake waits for Finish.
		internal static GameObject Child(GameObject parent, string name, params Type[] components)
		{
			GameObject go = new GameObject(name);
			go.transform.parent = parent.transform;
			go.transform.localPosition = Vector3.zero;
			foreach (Type t in components)
				go.AddComponent(t);
			return go;
		}

		internal static T Child<T>(GameObject parent, string name) where T : Component
		{
			return Child(parent, name, typeof(T)).GetComponent<T>();
		}

		// Fills the serialized references left empty, then activates the roots in order.
		internal void Finish()
		{
			foreach (GameObject root in _roots)
				foreach (Component c in root.GetComponentsInChildren<Component>(true))
					Fill(c);
			foreach (GameObject root in _roots)
				root.SetActive(true);
		}

		private static void Fill(Component component)
		{
			for (Type t = component.GetType(); t != null && t.Assembly != typeof(GameObject).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.IsDefined(typeof(NonSerializedAttribute), false))
						continue;
					if (f.GetValue(component) is UnityEngine.Object existing && existing)
						continue;
					if (f.FieldType == typeof(GameObject))
						f.SetValue(component, Child(component.gameObject, f.Name));
					else if (typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract && f.FieldType != typeof(Transform))
						f.SetValue(component, Child(component.gameObject, f.Name, f.FieldType).GetComponent(f.FieldType));
					else if (f.FieldType == typeof(Transform))
						f.SetValue(component, Child(component.gameObject, f.Name).transform);
				}
		}
	}
}
