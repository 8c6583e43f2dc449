// Stands in for Unity's engine: built-in components and assets (Camera, Animator, AudioSource, renderers,
// physics 2D, canvas, textures, fonts, curves). Nothing is drawn or simulated; state is only recorded.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width = 64, height = 64;
	}
	public class Texture2D : Texture
	{
		Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true) { }
		public void Apply() { }
		/// <summary>
		/// Gives blockWidth * blockHeight default colours whatever was read or set, unlike Unity,
		/// which returns the texture's pixels.
		/// </summary>
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight) { return new Color[blockWidth * blockHeight]; }
		public void SetPixel(int x, int y, Color color) { }
		/// <summary>
		/// Gives an empty array, unlike Unity, which returns the texture encoded as PNG.
		/// </summary>
		public byte[] EncodeToPNG() { return new byte[0]; }
	}
	public class RenderTexture : Texture
	{
		RenderTexture() { }
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
		public static RenderTexture active;
	}
	public class Sprite : Object { }
	public class AudioClip : Object
	{
		public float length = 1f;
	}
	public class Material : Object
	{
		public Vector2 mainTextureOffset;
	}
	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[4];
		public Color[] colors = new Color[0];
	}
	public struct CharacterInfo
	{
		public int advance;
	}
	public class Font : Object
	{
		public bool GetCharacterInfo(char ch, out CharacterInfo info, int size)
		{
			// Every character is found here and is half the font size wide; Unity returns false
			// for a character not yet in the font texture.
			info = new CharacterInfo { advance = size / 2 };
			return true;
		}
	}

	/// <summary>A key with flat tangents, as Unity's Keyframe(time, value).</summary>
	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	/// <summary>Hermite curve through its keys (flat tangents), clamped before the first and after the last.</summary>
	[Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve() : this(new Keyframe[0]) { }
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }
		public float Evaluate(float time)
		{
			Keyframe[] k = keys.OrderBy(x => x.time).ToArray();
			if (k.Length == 0) return 0f;
			if (time <= k[0].time) return k[0].value;
			if (time >= k[k.Length - 1].time) return k[k.Length - 1].value;
			int i = 0;
			while (time > k[i + 1].time) i++;
			Keyframe a = k[i], b = k[i + 1];
			float t = (time - a.time) / (b.time - a.time);
			return a.value + (b.value - a.value) * t * t * (3 - 2 * t);
		}
	}

	/// <summary>Nothing is drawn, so the keys' colours are not kept.</summary>
	public struct GradientColorKey
	{
		public GradientColorKey(Color col, float time) { }
	}
	public struct GradientAlphaKey
	{
		public GradientAlphaKey(float alpha, float time) { }
	}
	[Serializable]
	public class Gradient
	{
		public GradientColorKey[] colorKeys = new GradientColorKey[0];
		public GradientAlphaKey[] alphaKeys = new GradientAlphaKey[0];
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}
	public class TrailRenderer : Renderer
	{
		public Gradient colorGradient = new Gradient();
	}
	public class MeshFilter : Component
	{
		public Mesh mesh = new Mesh();
	}
	public class CanvasRenderer : Component
	{
		float alpha = 1f;
		public float GetAlpha() { return alpha; }
		public void SetAlpha(float a) { alpha = a; }
	}
	public class Canvas : Behaviour
	{
		public float scaleFactor = 1f;
	}
	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
	}

	public class Rigidbody2D : Component
	{
		public float gravityScale = 1f;
		public void AddForce(Vector2 force) { }
		public void AddTorque(float torque) { }
	}
	public struct JointAngleLimits2D
	{
		public float min;
	}
	public class HingeJoint2D : Behaviour
	{
		public JointAngleLimits2D limits;
	}
	public class ParticleSystem : Component
	{
		public void Emit(int count) { }
	}

	/// <summary>Orthographic; Camera.main is made on first use.</summary>
	public class Camera : Behaviour
	{
		internal static Camera mainCamera;
		public static Camera main
		{
			get
			{
				if (mainCamera == null) { GameObject g = new GameObject("Main Camera") { tag = "MainCamera" }; Object.DontDestroyOnLoad(g); mainCamera = g.AddComponent<Camera>(); }
				return mainCamera;
			}
		}
		public float orthographicSize = 5f;
		public RenderTexture targetTexture;
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		/// <summary>
		/// Returns the point unchanged, unlike Unity, which projects it to pixel coordinates.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 p) { return p; }
		public void Render() { }
	}

	public struct AnimatorStateInfo
	{
		internal string state;
		/// <summary>Every state lasts half a second here.</summary>
		public float length { get { return 0.5f; } }
		public bool IsName(string name) { return state == name; }
	}

	/// <summary>Records the state played.</summary>
	public class Animator : Behaviour
	{
		internal string state = "";
		public void Play(string stateName) { state = stateName; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { state = state }; }
	}

	/// <summary>Records what is playing.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		/// <summary>
		/// Stays true until Stop or Pause here; in Unity it turns false when a clip that does not
		/// loop ends.
		/// </summary>
		public bool isPlaying { get; private set; }
		bool paused;
		public void Play() { isPlaying = true; paused = false; }
		public void Stop() { isPlaying = paused = false; }
		public void Pause() { if (isPlaying) { isPlaying = false; paused = true; } }
		public void UnPause() { if (paused) Play(); }
	}
}
