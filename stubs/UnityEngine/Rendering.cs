// Stand-in for the Unity engine's rendering holders: renderers, materials, lights, cameras,
// particles and textures keep the state the game sets; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width, height;
	}

	public enum TextureFormat { ARGB32, RGB24 }

	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		/// <summary>Copies a block of the active render target; the target holds no pixels here.</summary>
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }
		public void Apply() { }
	}

	public sealed class RenderTexture : Texture
	{
		public static RenderTexture active;

		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
	}

	public sealed class Sprite : Object
	{
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
	}

	public class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[2];
		public Color startColor = Color.white, endColor = Color.white;

		public void SetVertexCount(int count) { System.Array.Resize(ref positions, count); }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public float startWidth = 1, endWidth = 1;

		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
	}

	public class TrailRenderer : Renderer
	{
		public float time = 1;
	}

	public sealed class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public enum LightShadows { None, Hard, Soft }

	public sealed class Light : Behaviour
	{
		public LightShadows shadows;
		public float intensity = 1;
		public Color color = Color.white;
	}

	public sealed class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.objects)
					if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() != null) return go.GetComponent<Camera>();
				return null;
			}
		}

		public RenderTexture targetTexture;
		public float orthographicSize = 5;
		public float aspect = 1;

		/// <summary>
		/// Render does nothing here, while Unity draws the camera's view into its target.
		/// </summary>
		public void Render() { }
	}

	/// <summary>Keeps whether it plays and how many particles were emitted.</summary>
	public sealed class ParticleSystem : Component
	{
		public float emissionRate = 10;
		public float duration = 1;
		/// <summary>
		/// particleCount only grows in this stub. Unity's count is of live particles and falls as
		/// they die.
		/// </summary>
		public int particleCount;
		bool playing;

		public bool isPlaying { get { return playing; } }

		public void Play() { Play(true); }
		public void Play(bool withChildren)
		{
			playing = true;
			if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) p.playing = true;
		}
		public void Stop() { playing = false; }
		public void Emit(int count) { particleCount += count; }
		public void Emit(Vector3 position, Vector3 velocity, float size, float lifetime, Color color) { particleCount++; }
		/// <summary>
		/// Simulate leaves the system unchanged, while Unity advances it by t seconds.
		/// </summary>
		public void Simulate(float t, bool withChildren, bool restart) { }
	}
}
