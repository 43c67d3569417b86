// Stand-in for UnityEngine: Rigidbody (falls with gravity when not kinematic), Collision, Physics raycasts against the
// ground planes the host declares, Ray/RaycastHit/LayerMask, and Camera (perspective projection to and from the screen).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode
	{
		Force = 0,
		Impulse = 1
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1f;
		public float drag;
		public bool useGravity = true;
		public bool isKinematic;
		public bool detectCollisions = true;

		public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force)
		{
			AddForce(new Vector3(x, y, z), mode);
		}

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic)
				return;
			switch (mode)
			{
				case ForceMode.Impulse: velocity += force / mass; break;
				default: velocity += force / mass * Time.fixedDeltaTime; break;
			}
		}

		internal override void EngineFrame(float deltaTime)
		{
			if (isKinematic)
				return;
			if (useGravity)
				velocity += Physics.gravity * deltaTime;
			if (drag > 0f)
				velocity *= Math.Max(0f, 1f - drag * deltaTime);
			transform.position += velocity * deltaTime;
		}
	}

	public class Collision
	{
	}

	public struct Ray
	{
		private Vector3 directionValue;
		public Vector3 origin { get; set; }

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			directionValue = direction.normalized;
		}

		public Vector3 direction
		{
			get { return directionValue; }
			set { directionValue = value.normalized; }
		}

		public Vector3 GetPoint(float distance)
		{
			return origin + directionValue * distance;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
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
				hitInfo = new RaycastHit { point = ray.GetPoint(d), normal = ray.direction.y < 0f ? Vector3.up : Vector3.down, distance = d };
				hit = true;
			}
			return hit;
		}
	}

	public class Camera : Behaviour
	{
		private static Camera mainValue;
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;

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
			if (orthographic)
				return new Ray(transform.TransformPoint(new Vector3(v.x * orthographicSize * aspect, v.y * orthographicSize, 0f)), transform.forward);
			float h = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);
			return new Ray(transform.position, transform.rotation * new Vector3(v.x * h * aspect, v.y * h, 1f));
		}

		// Screen pixels (x, y) and z = distance along the view axis.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float nx, ny;
			if (orthographic)
			{
				nx = local.x / (orthographicSize * aspect);
				ny = local.y / orthographicSize;
			}
			else
			{
				float h = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);
				float z = Math.Abs(local.z) < 1e-6f ? 1e-6f : local.z;
				nx = local.x / (z * h * aspect);
				ny = local.y / (z * h);
			}
			return new Vector3((nx + 1f) * 0.5f * Screen.width, (ny + 1f) * 0.5f * Screen.height, local.z);
		}

		private static Vector3 ScreenToCameraDirection(Vector3 position)
		{
			return new Vector3(position.x / Screen.width * 2f - 1f, position.y / Screen.height * 2f - 1f, 0f);
		}
	}
}
