// Stand-in for Unity's cameras, renderers, materials, textures and particle systems: value holders, no drawing.
// Cameras map orthographically between screen and world; a screenshot is a blank PNG.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public static Camera main
		{
			get { Camera[] all = allCameras; return all.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? all.FirstOrDefault(); }
		}
		public static Camera[] allCameras { get { return Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>().Where(c => c.enabled).ToArray(); } }

		public float orthographicSize { get; set; } = 5f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float depth { get; set; }
		public RenderTexture targetTexture { get; set; }
		public float pixelWidth { get { return Screen.width; } }
		public float pixelHeight { get { return Screen.height; } }
		public Rect pixelRect { get { return new Rect(0, 0, Screen.width, Screen.height); } }
		public float aspect { get { return pixelWidth / pixelHeight; } }

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 rel = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3((rel.x / (orthographicSize * aspect) + 1f) * 0.5f * pixelWidth, (rel.y / orthographicSize + 1f) * 0.5f * pixelHeight, rel.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 rel = new Vector3((position.x / pixelWidth * 2f - 1f) * orthographicSize * aspect, (position.y / pixelHeight * 2f - 1f) * orthographicSize, position.z);
			return transform.position + transform.rotation * rel;
		}
		/// <summary>
		/// An empty body: nothing is drawn, even with a targetTexture set, unlike Unity, which
		/// renders the camera's view.
		/// </summary>
		public void Render() { }
	}

	public class Renderer : Component
	{
		Material _material;
		public bool enabled { get; set; } = true;
		public bool castShadows { get; set; }
		public Material material { get { return _material ??= new Material(); } set { _material = value; } }
		/// <summary>
		/// Always a unit box around the transform, scaled and rotated by it; Unity takes a
		/// renderer's bounds from its mesh or sprite.
		/// </summary>
		public Bounds bounds { get { return Physics.BoxBounds(transform, Vector3.zero, Vector3.one); } }
	}

	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		internal Vector3[] _positions = new Vector3[0];
		internal Color _startColor, _endColor;
		internal float _startWidth, _endWidth;
		public bool useWorldSpace { get; set; } = true;
		public bool useLightProbes { get; set; }
		public void SetVertexCount(int count) { Array.Resize(ref _positions, count); }
		public void SetColors(Color start, Color end) { _startColor = start; _endColor = end; }
		public void SetWidth(float start, float end) { _startWidth = start; _endWidth = end; }
		public void SetPosition(int index, Vector3 position) { _positions[index] = position; }
	}

	public class MeshFilter : Component
	{
		Mesh _mesh;
		public Mesh mesh { get { return _mesh ??= new Mesh(); } set { _mesh = value; } }
	}

	// A quad: four vertices.
	public sealed class Mesh : Object
	{
		public Vector2[] uv { get; set; } = { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) };
		public Color[] colors { get; set; } = new Color[0];
	}

	public class Material : Object
	{
		public Material() { }
		public Material(Material source) { color = source.color; mainTexture = source.mainTexture; }
		public Color color { get; set; } = Color.white;
		public Texture mainTexture { get; set; }
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; }
		/// <summary>
		/// An empty body: no pixels are copied, so the texture stays blank, unlike Unity, which
		/// reads from the active render target.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }

		// A blank (black) image of the texture's size as a real PNG file.
		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
			{
				byte[] row = new byte[1 + width * 3];
				for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
			}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			BigEndian(header, 0, (uint)width); BigEndian(header, 4, (uint)height);
			header[8] = 8; header[9] = 2;
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void BigEndian(byte[] b, int at, uint v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] buf = new byte[12 + data.Length];
			BigEndian(buf, 0, (uint)data.Length);
			for (int i = 0; i < 4; i++) buf[4 + i] = (byte)type[i];
			data.CopyTo(buf, 8);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= buf[i];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			BigEndian(buf, 8 + data.Length, ~crc);
			s.Write(buf, 0, buf.Length);
		}
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
		public static RenderTexture active { get; set; }
	}

	// Particles live startLifetime seconds of game time after Emit.
	public class ParticleSystem : Component
	{
		public struct Particle
		{
			internal float _born;
			public Vector3 position { get; set; }
			public Vector3 velocity { get; set; }
			public float size { get; set; }
		}

		List<Particle> _particles = new List<Particle>();
		bool _playing;
		float _playTime;
		public bool loop { get; set; } = true;
		public float duration { get; set; } = 1f;
		public float startLifetime { get; set; } = 1f;
		public float startSize { get; set; } = 1f;
		public bool isPlaying { get { return _playing && (loop || Time.time - _playTime < duration); } }
		public int particleCount { get { _particles.RemoveAll(p => Time.time - p._born >= startLifetime); return _particles.Count; } }

		public void Play() { _playing = true; _playTime = Time.time; }
		public void Stop() { _playing = false; }
		public void Clear() { _particles.Clear(); }
		public bool IsAlive() { return isPlaying || particleCount > 0; }
		public void Emit(int count)
		{
			// New particles get zero velocity and nothing ever moves them, unlike Unity, which
			// gives them a start speed and simulates their motion.
			for (int i = 0; i < count; i++) _particles.Add(new Particle { _born = Time.time, position = transform.position, size = startSize });
		}
		public int GetParticles(Particle[] particles)
		{
			int n = Math.Min(particles.Length, particleCount);
			_particles.CopyTo(0, particles, 0, n);
			return n;
		}
		public void SetParticles(Particle[] particles, int size) { _particles = particles.Take(size).ToList(); }
	}
}
