// Stand-in for the engine's animation, audio, rendering holders and downloads (UnityEngine):
// they record what plays and keep the values that scripts set; nothing is drawn or heard. Clips,
// textures and films are blank placeholders (scene data).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 5 }

	public class AnimationClip : Object
	{
		public float length = 1;
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public int layer;
		public float speed = 1;
		public WrapMode wrapMode;
		public float length { get { return clip.length; } }
		public static implicit operator bool(AnimationState state) { return state != null; }
	}

	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public AnimationClip clip;
		public WrapMode wrapMode;
		// What the scripts asked to play, in order, and the last clip asked for on each layer.
		public List<string> played = new List<string>();
		public Dictionary<int, string> playing = new Dictionary<int, string>();

		// Scene data: a clip by name.
		public AnimationState AddClip(AnimationClip clip, string newName)
		{
			AnimationState state = new AnimationState();
			state.name = newName;
			state.clip = clip;
			states[newName] = state;
			if (this.clip == null) this.clip = clip;
			return state;
		}

		public AnimationState this[string name]
		{
			get { AnimationState s; return states.TryGetValue(name, out s) ? s : null; }
		}

		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string name)
		{
			AnimationState state = this[name];
			if (state == null) return false;
			played.Add(name);
			playing[state.layer] = name;
			return true;
		}
		/// <summary>
		/// Both CrossFade overloads switch at once with no blending and ignore fadeLength, unlike
		/// Unity, which fades over that many seconds.
		/// </summary>
		public void CrossFade(string name) { Play(name); }
		public void CrossFade(string name, float fadeLength) { Play(name); }
		/// <summary>
		/// Starts the clip at once whatever the QueueMode, unlike Unity, which with CompleteOthers
		/// waits for the other animations to end.
		/// </summary>
		public AnimationState CrossFadeQueued(string name, float fadeLength, QueueMode queue) { Play(name); return this[name]; }
		public void Stop() { playing.Clear(); }
		public void Stop(string name)
		{
			foreach (KeyValuePair<int, string> entry in new List<KeyValuePair<int, string>>(playing))
				if (entry.Value == name) playing.Remove(entry.Key);
		}

		internal override void AfterCopy()
		{
			Dictionary<string, AnimationState> copied = new Dictionary<string, AnimationState>();
			foreach (KeyValuePair<string, AnimationState> entry in states)
				copied[entry.Key] = (AnimationState)typeof(AnimationState).GetMethod("MemberwiseClone", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(entry.Value, null);
			states = copied;
			played = new List<string>();
			playing = new Dictionary<int, string>();
		}
	}

	public class AudioClip : Object
	{
		public float length;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		double startedAt = -1;

		public bool isPlaying
		{
			get { return startedAt >= 0 && clip != null && (loop || Host.realtime - startedAt < clip.length); }
		}

		public void Play()
		{
			startedAt = Host.realtime;
			if (clip != null) Host.Sounds.Add(clip.name);
		}
		public void Stop() { startedAt = -1; }
		public void PlayOneShot(AudioClip clip) { if (clip != null) Host.Sounds.Add(clip.name); }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { PlayClipAtPoint(clip, position, 1); }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			if (clip != null) Host.Sounds.Add(clip.name);
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1;
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Material : Object
	{
		Dictionary<string, object> values = new Dictionary<string, object>();
		public Vector2 mainTextureOffset;

		public void SetColor(string propertyName, Color color) { values[propertyName] = color; }
		public Color GetColor(string propertyName) { object v; return values.TryGetValue(propertyName, out v) ? (Color)v : Color.white; }
		public void SetTexture(string propertyName, Texture texture) { values[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { object v; return values.TryGetValue(propertyName, out v) ? (Texture)v : null; }

		internal Material Copy()
		{
			Material m = new Material();
			m.name = name;
			m.values = new Dictionary<string, object>(values);
			m.mainTextureOffset = mainTextureOffset;
			return m;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material own;
		// Each renderer has its own material.
		public Material material
		{
			get { if (own == null) own = new Material(); return own; }
			set { own = value; }
		}
		internal override void AfterCopy() { if (own != null) own = own.Copy(); }
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float range = 10;
	}

	public class Camera : Behaviour
	{
		// The first enabled camera tagged MainCamera.
		public static Camera main
		{
			get
			{
				foreach (Object o in FindObjectsOfType(typeof(Camera)))
					if (((Camera)o).enabled && ((Camera)o).tag == "MainCamera") return (Camera)o;
				return null;
			}
		}
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public float minEnergy = 1, maxEnergy = 1;
	}

	public class GUIText : Behaviour
	{
		public string text = "";
	}

	public class AssetBundle : Object
	{
		public bool unloaded;
		/// <summary>
		/// Only marks the bundle and ignores the argument, while Unity with true also destroys the
		/// objects loaded from it.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects) { unloaded = true; }
	}

	public class MovieTexture : Texture
	{
		internal WWW source;
		double startedAt = -1;
		public AudioClip audioClip;

		public bool isReadyToPlay { get { return source.isDone && source.error == null; } }
		public bool isPlaying { get { return startedAt >= 0 && Host.realtime - startedAt < Host.FilmSeconds; } }
		public void Play() { if (startedAt < 0 || !isPlaying) startedAt = Host.realtime; }
		public void Stop() { startedAt = -1; }
	}

	// Reads file:// urls from disk and relative urls from the page's folder, taking
	// Host.DownloadSeconds of real time; a missing file sets error at once.
	public class WWW
	{
		public string url;
		public string error;
		double startedAt;
		AssetBundle bundle;
		MovieTexture film;

		public WWW(string url)
		{
			this.url = url;
			startedAt = Host.realtime;
			string path = url.StartsWith("file://") ? url.Substring(7) : Path.Combine(Host.PageFolder, url);
			if (!File.Exists(path)) error = "Couldn't open file " + path;
			Host.Downloads.Add(url);
		}

		public float progress { get { return (float)Math.Min(1, Host.DownloadSeconds <= 0 ? 1 : (Host.realtime - startedAt) / Host.DownloadSeconds); } }
		public bool isDone { get { return progress >= 1; } }

		public AssetBundle assetBundle
		{
			get
			{
				if (!isDone || error != null) return null;
				if (bundle == null || bundle.unloaded) { bundle = new AssetBundle(); bundle.name = url; }
				return bundle;
			}
		}

		public MovieTexture movie
		{
			get
			{
				if (film == null)
				{
					film = new MovieTexture();
					film.name = url;
					film.width = 612;
					film.height = 384;
					film.source = this;
					film.audioClip = new AudioClip(url, Host.FilmSeconds);
				}
				return film;
			}
		}
	}
}
