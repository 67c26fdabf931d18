// Stand-in for the engine's (UnityEngine) particle, audio, camera and rendering pieces:
// ParticleSystem, AudioSource/AudioClip/AudioListener, Camera, Renderer/MeshRenderer, Material,
// Texture/Texture2D, TextMesh, TextAsset, RenderSettings, Gizmos and GL (not the real engine).
// Nothing is drawn or heard: each piece holds its state (playing, time, clip, material values).
// A particle system or audio clip whose length nothing gives lasts 1 s.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// A Behaviour here (a Component in the engine) so that the loop gives it OnEnable/Update:
	// playOnAwake plays it when its object becomes active, deactivation stops it, and a system that
	// does not loop stops after duration (scaled time).
	public class ParticleSystem : Behaviour
	{
		bool playing;
		float elapsed;

		public float duration { get; internal set; } = 1f;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public bool enableEmission { get; set; } = true;
		public float startSize { get; set; } = 1f;
		public float startSpeed { get; set; } = 5f;
		public float startRotation { get; set; }

		public bool isPlaying { get { return playing; } }

		// Like the engine, Play, Stop and Clear also act on the child systems.
		public void Play()
		{
			foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>())
				if (!p.playing) { p.playing = true; p.elapsed = 0f; }
		}

		public void Stop() { foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) p.playing = false; }

		public void Clear() { foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) p.elapsed = 0f; }

		void OnEnable()
		{
			if (playOnAwake && !playing) { playing = true; elapsed = 0f; }
		}

		void OnDisable() { playing = false; }

		void Update()
		{
			if (!playing) return;
			elapsed += Time.deltaTime;
			if (!loop && elapsed >= duration) playing = false;
		}
	}

	public class AudioClip : Object
	{
		public float length { get; internal set; } = 1f;
	}

	// Plays in unscaled time; isPlaying ends after the clip's length unless it loops. A source
	// without a clip does not play. Deactivation stops it.
	public class AudioSource : Behaviour
	{
		bool playing, paused;
		float elapsed, oneShotLeft;

		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; } = 1f;

		public bool isPlaying { get { return (playing && !paused) || oneShotLeft > 0f; } }

		public void Play()
		{
			if (clip == null) return;
			playing = true;
			paused = false;
			elapsed = 0f;
		}

		public void Stop()
		{
			playing = paused = false;
			elapsed = oneShotLeft = 0f;
		}

		public void Pause() { if (playing) paused = true; }

		public void PlayOneShot(AudioClip clip)
		{
			if (clip != null) oneShotLeft = Math.Max(oneShotLeft, clip.length);
		}

		void OnDisable() { Stop(); }

		void Update()
		{
			float dt = Time.unscaledDeltaTime;
			if (oneShotLeft > 0f) oneShotLeft -= dt;
			if (!playing || paused) return;
			elapsed += dt;
			if (!loop && (clip == null || elapsed >= clip.length)) { playing = false; elapsed = 0f; }
		}
	}

	public class AudioListener : Behaviour { }

	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	// A perspective camera on a Screen.width x Screen.height screen (fieldOfView is vertical).
	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public int cullingMask { get; set; } = -1;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public float depth { get; set; }
		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);

		// The first enabled camera tagged MainCamera on an active object, else the first camera.
		public static Camera main
		{
			get
			{
				Camera[] all = FindObjectsOfType<Camera>();
				foreach (Camera c in all) if (c.enabled && c.CompareTag("MainCamera")) return c;
				return all.Length > 0 ? all[0] : null;
			}
		}

		float TanHalf { get { return (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

		float Aspect { get { return (float)Screen.width / Screen.height; } }

		// The view-space direction (z = 1) through a screen point.
		Vector3 ViewDirection(Vector3 screen)
		{
			float nx = screen.x / Screen.width * 2f - 1f, ny = screen.y / Screen.height * 2f - 1f;
			return new Vector3(nx * TanHalf * Aspect, ny * TanHalf, 1f);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 dir = transform.rotation * ViewDirection(position);
			return new Ray(transform.position + dir * nearClipPlane, dir);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return transform.position + transform.rotation * (ViewDirection(position) * position.z);
		}

		// z is the distance in front of the camera along its forward axis.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float z = Math.Abs(v.z) < 1e-6f ? 1e-6f : v.z;
			float nx = v.x / (z * TanHalf * Aspect), ny = v.y / (z * TanHalf);
			return new Vector3((nx + 1f) * 0.5f * Screen.width, (ny + 1f) * 0.5f * Screen.height, v.z);
		}
	}

	public class Texture : Object
	{
		public Texture() : this(64, 64) { }

		internal Texture(int width, int height) { this.width = width; this.height = height; }

		public int width { get; internal set; }
		public int height { get; internal set; }
	}

	// A blank texture (64 x 64 unless made from a PNG file's header).
	public class Texture2D : Texture
	{
		public Texture2D() { }

		internal Texture2D(int width, int height) : base(width, height) { }

		// No pixels are held, so there is nothing to encode.
		public byte[] EncodeToPNG() { return new byte[0]; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		public Material() { }

		public Material(Material source)
		{
			name = source.name;
			floats = new Dictionary<string, float>(source.floats);
			textures = new Dictionary<string, Texture>(source.textures);
			renderQueue = source.renderQueue;
			mainTextureOffset = source.mainTextureOffset;
		}

		public int renderQueue { get; set; } = 2000;
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get; set; }

		public float GetFloat(string name)
		{
			floats.TryGetValue(name, out float v);
			return v;
		}

		public void SetFloat(string name, float value) { floats[name] = value; }

		Texture GetTexture(string name)
		{
			textures.TryGetValue(name, out Texture t);
			return t;
		}

		public void SetTexture(string name, Texture texture) { textures[name] = texture; }
	}

	// sharedMaterial starts as a blank material; material copies it for this renderer on first use,
	// as the engine does. isVisible: enabled on an active object (there is no view to cull against).
	public class Renderer : Component
	{
		Material[] materials;
		[NonSerialized] bool instanced;

		public bool enabled { get; set; } = true;

		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }

		public Material[] sharedMaterials
		{
			get { return materials ?? (materials = new[] { new Material { name = name } }); }
			set { materials = value; }
		}

		public Material sharedMaterial
		{
			get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
			set { if (sharedMaterials.Length > 0) materials[0] = value; else materials = new[] { value }; }
		}

		public Material material
		{
			get
			{
				if (!instanced && sharedMaterial != null)
				{
					sharedMaterial = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" };
					instanced = true;
				}
				return sharedMaterial;
			}
			set { sharedMaterial = value; instanced = true; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class TextMesh : Component
	{
		public string text { get; set; } = "";
	}

	public class TextAsset : Object { }

	public static class RenderSettings
	{
		public static bool fog { get; set; }
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; } = 300f;
		public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1f);
	}

	// Editor drawing: nothing to do (OnDrawGizmos is never called).
	public static class Gizmos
	{
		public static void DrawRay(Vector3 from, Vector3 direction) { }

		public static void DrawIcon(Vector3 center, string name) { }
	}

	public static class GL
	{
		public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor, float depth) { }
	}
}
