// Stand-in for UnityEngine: renderers, materials, bounds, textures, shaders' globals, TextMesh and ParticleSystem.
// Plain holders of their values (nothing is drawn); TextMesh prints its text on the screen log.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 center;
		public Vector3 extents;

		public Bounds(Vector3 center, Vector3 size)
		{
			this.center = center;
			extents = size * 0.5f;
		}

		public Vector3 size
		{
			get { return extents * 2f; }
		}
	}

	public class Shader : Object
	{
		// Nothing is drawn, so no shader reads it.
		public static void SetGlobalFloat(string propertyName, float value)
		{
		}
	}

	public class Material : Object
	{
		private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Color GetColor(string propertyName)
		{
			return colors.TryGetValue(propertyName, out Color c) ? c : Color.white;
		}

		public void SetColor(string propertyName, Color value)
		{
			colors[propertyName] = value;
		}
	}

	public class Renderer : Component
	{
		private Material materialValue;
		// Host: the size of the drawn mesh in its own units (a unit mesh by default, e.g. Unity's sphere).
		public Vector3 meshSize = Vector3.one;

		// The world box around the mesh: centred on the object, scaled as the object.
		public Bounds bounds
		{
			// Rotation is ignored: the box is the scaled mesh size however the object turns,
			// unlike Unity, whose world bounds enclose the rotated mesh.
			get { return new Bounds(transform.position, Vector3.Scale(meshSize, transform.lossyScale)); }
		}

		// As Unity: reading it gives this renderer its own material.
		public Material material
		{
			get
			{
				if (materialValue == null)
					materialValue = new Material();
				return materialValue;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class TrailRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
	}

	public class Texture : Object
	{
	}

	// A picture's pixels (4 bytes each, blank when made); it keeps the bytes it is given.
	public class Texture2D : Texture
	{
		private byte[] data;

		public Texture2D(int width, int height)
		{
			data = new byte[width * height * 4];
		}

		/// <summary>
		/// Gives the kept array itself, unlike Unity, which returns a copy; writing into it changes
		/// this picture.
		/// </summary>
		public byte[] GetRawTextureData()
		{
			return data;
		}

		public void LoadRawTextureData(byte[] bytes)
		{
			data = bytes;
		}

		// Sends the pixels to the graphics card: there is none here, the bytes kept are the picture.
		public void Apply()
		{
		}
	}

	public static class RenderSettings
	{
		public static Color ambientSkyColor { get; set; } = Color.grey;
	}

	public class TextMesh : Component
	{
		private string textValue;
		public float characterSize = 1f;

		// Setting a new text on an active object shows a screen line: "[label] path: text".
		public string text
		{
			get { return textValue; }
			set
			{
				if (textValue == value)
					return;
				textValue = value;
				if (gameObject != null && gameObject.activeInHierarchy)
					ScreenLog.Write("[label] " + transform.Path + ": " + value);
			}
		}
	}

	public class ParticleSystem : Component
	{
		public struct EmissionModule
		{
			private readonly ParticleSystem system;

			internal EmissionModule(ParticleSystem system)
			{
				this.system = system;
			}

			public bool enabled
			{
				get { return system.emissionEnabled; }
				set { system.emissionEnabled = value; }
			}
		}

		public struct SubEmittersModule
		{
			private readonly ParticleSystem system;

			internal SubEmittersModule(ParticleSystem system)
			{
				this.system = system;
			}

			public ParticleSystem birth0 { get { return system.subEmitterBirth0 ?? (system.subEmitterBirth0 = system.CreateSubEmitter("birth0")); } }
			public ParticleSystem birth1 { get { return system.subEmitterBirth1 ?? (system.subEmitterBirth1 = system.CreateSubEmitter("birth1")); } }
		}

		internal bool emissionEnabled = true;
		// The sub-emitters the asset holds: child systems made on first use unless the host sets them.
		internal ParticleSystem subEmitterBirth0;
		internal ParticleSystem subEmitterBirth1;

		private ParticleSystem CreateSubEmitter(string childName)
		{
			var child = new GameObject(childName);
			child.transform.SetParent(transform, false);
			return child.AddComponent<ParticleSystem>();
		}
		public float startSize = 1f;
		public Color startColor = Color.white;
		public float duration = 1f;
		public float time;
		private bool playing;

		public bool isPlaying
		{
			get { return playing; }
		}

		public EmissionModule emission
		{
			get { return new EmissionModule(this); }
		}

		public SubEmittersModule subEmitters
		{
			get { return new SubEmittersModule(this); }
		}

		public void Play()
		{
			if (!playing)
				time = 0f;
			playing = true;
		}

		public void Stop()
		{
			playing = false;
		}

		internal override void EngineFrame(float deltaTime)
		{
			if (!playing)
				return;
			time += deltaTime;
			if (time >= duration)
			{
				time = duration;
				playing = false;
			}
		}
	}
}
