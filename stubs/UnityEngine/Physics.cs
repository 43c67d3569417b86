// Stand-in for UnityEngine: Rigidbody (falls with gravity when not kinematic), Collision, Physics raycasts against the
// ground planes the host declares, Ray/RaycastHit/LayerMask, and Camera (perspective projection to and from the screen).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode
	{
		Impulse = 1
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
		public bool detectCollisions = true;

		// An impulse on a body of mass 1: the velocity changes at once.
		public void AddForce(float x, float y, float z, ForceMode mode)
		{
			if (!isKinematic)
				velocity += new Vector3(x, y, z);
		}

		internal override void EngineFrame(float deltaTime)
		{
			if (isKinematic)
				return;
			velocity += Physics.gravity * deltaTime;
			transform.position += velocity * deltaTime;
		}
	}

	public class Collision
	{
	}

	public struct Ray
	{
		public Vector3 origin { get; }
		public Vector3 direction { get; }

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}

		public Vector3 GetPoint(float distance)
		{
			return origin + direction * distance;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public float distance { get; set; }
	}

	public struct LayerMask
	{
		private static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

		// A layer index by name; a name not seen before gets the next free user layer (8 and up).
		public static int NameToLayer(string layerName)
		{
			int i = names.IndexOf(layerName);
			if (i >= 0 || string.IsNullOrEmpty(layerName))
				return i;
			names.Add(layerName);
			return names.Count - 1;
		}
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		private static readonly List<KeyValuePair<int, float>> groundPlanes = new List<KeyValuePair<int, float>>();

		// Host: a horizontal collider plane at height y on a layer (e.g. the court's ground on layer "Court").
		public static void AddGroundPlane(int layer, float y)
		{
			groundPlanes.Add(new KeyValuePair<int, float>(layer, y));
		}

		public static void ClearGroundPlanes()
		{
			groundPlanes.Clear();
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = default(RaycastHit);
			bool hit = false;
			foreach (var plane in groundPlanes)
			{
				if ((layerMask & (1 << plane.Key)) == 0 || Math.Abs(ray.direction.y) < 1e-6f)
					continue;
				float d = (plane.Value - ray.origin.y) / ray.direction.y;
				if (d < 0f || d > maxDistance || (hit && d >= hitInfo.distance))
					continue;
				hitInfo = new RaycastHit { point = ray.GetPoint(d), distance = d };
				hit = true;
			}
			return hit;
		}
	}

	public class Camera : Behaviour
	{
		private const float FieldOfView = 60f;
		private static Camera mainValue;

		// The first enabled camera tagged "MainCamera" (the host may also set it).
		public static Camera main
		{
			get
			{
				if (mainValue)
					return mainValue;
				foreach (GameObject go in PlayerLoop.LiveObjects())
					if (go.tag == "MainCamera" && go.activeInHierarchy)
					{
						Camera c = go.GetComponent<Camera>();
						if (c != null && c.enabled)
							return c;
					}
				return null;
			}
			set { mainValue = value; }
		}

		public float aspect
		{
			get { return Screen.height == 0 ? 1f : (float)Screen.width / Screen.height; }
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 v = ScreenToCameraDirection(position);
			float h = (float)Math.Tan(FieldOfView * Mathf.Deg2Rad * 0.5f);
			return new Ray(transform.position, transform.rotation * new Vector3(v.x * h * aspect, v.y * h, 1f));
		}

		// Screen pixels (x, y) and z = distance along the view axis.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = (float)Math.Tan(FieldOfView * Mathf.Deg2Rad * 0.5f);
			float z = Math.Abs(local.z) < 1e-6f ? 1e-6f : local.z;
			float nx = local.x / (z * h * aspect);
			float ny = local.y / (z * h);
			return new Vector3((nx + 1f) * 0.5f * Screen.width, (ny + 1f) * 0.5f * Screen.height, local.z);
		}

		private static Vector3 ScreenToCameraDirection(Vector3 position)
		{
			return new Vector3(position.x / Screen.width * 2f - 1f, position.y / Screen.height * 2f - 1f, 0f);
		}
	}
}
