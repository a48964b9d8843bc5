// Stand-in for the Unity engine's camera, trail, texture, audio, PlayerPrefs (in memory),
// Resources (reads data/), WWW (answers from files under stubs/www/, never opens a connection)
// and Debug (prints to the console). Only what the scripts call.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine.UI { }
namespace UnityEngine.SocialPlatforms { }

namespace UnityEngine
{
	/// <summary>An orthographic camera: one world unit is one pixel, the camera's position at the screen centre.</summary>
	public class Camera : Behaviour
	{
		public float pixelWidth = 1080, pixelHeight = 1920;
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 d = p - transform.position;
			return new Vector3(d.x + pixelWidth / 2, d.y + pixelHeight / 2, 0);
		}
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			return transform.position + new Vector3(p.x - pixelWidth / 2, p.y - pixelHeight / 2, 0);
		}
	}

	public class TrailRenderer : Behaviour
	{
		public float time = 0.3f;
		public int pointCount { get; private set; }
		public void Clear() { pointCount = 0; }
		void LateUpdate() { if (time > 0) pointCount++; }
	}

	public class Texture { public string name; public int width, height; }

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		/// <summary>Reads the size from a PNG header; the pixels are not decoded.</summary>
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
			height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			return true;
		}
	}

	public class TextAsset : Object { public string text; }
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool mute, loop;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; if (!mute) UnityEngine.Debug.Log("[Audio] play " + clip.name); }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip shot) { if (!mute) UnityEngine.Debug.Log("[Audio] sfx " + shot.name); }
	}

	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		public static void SetInt(string key, int value) { ints[key] = value; }
		public static int GetInt(string key, int defaultValue) { return ints.TryGetValue(key, out int v) ? v : defaultValue; }
		public static bool HasKey(string key) { return ints.ContainsKey(key); }
		public static IEnumerable<string> Keys { get { return ints.Keys; } }
		public static void DeleteAll() { ints.Clear(); }
		public static void Save() { }
	}

	public static class Resources
	{
		/// <summary>A TextAsset from data/PATH.csv beside the program; any other asset is a blank placeholder.</summary>
		public static T Load<T>(string path) where T : Object, new()
		{
			if (typeof(T) == typeof(TextAsset))
			{
				string file = Path.Combine(AppContext.BaseDirectory, "data", path + ".csv");
				if (!File.Exists(file)) return null;
				return (T)(Object)new TextAsset { name = path, text = File.ReadAllText(file) };
			}
			return new T { name = Path.GetFileName(path) };
		}
	}

	/// <summary>Answers a URL from stubs/www/HOST/PATH (query dropped) on the next frame, else an error.</summary>
	public class WWW
	{
		private readonly int m_frame;
		private readonly byte[] m_bytes;
		public WWW(string url)
		{
			m_frame = Time.frameCount;
			Uri uri = new Uri(url);
			string file = Path.Combine(AppContext.BaseDirectory, "stubs", "www", uri.Host + uri.AbsolutePath.Replace('/', Path.DirectorySeparatorChar));
			if (File.Exists(file)) m_bytes = File.ReadAllBytes(file);
		}
		public bool isDone { get { return Time.frameCount > m_frame; } }
		public string error { get { return !isDone ? null : m_bytes == null ? "404 Not Found" : null; } }
		public byte[] bytes { get { return isDone ? m_bytes : null; } }
		public Texture2D texture
		{
			get
			{
				var tex = new Texture2D(8, 8);
				if (bytes != null) tex.LoadImage(bytes);
				return tex;
			}
		}
	}

	public static class Debug
	{
		public static bool isDebugBuild { get { return true; } }
		public static void Log(object message) { Console.WriteLine(message); }
		public static void Log(object message, Object context) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("ERROR " + message); }
		public static void LogError(object message, Object context) { Console.WriteLine("ERROR " + message); }
		public static void LogWarning(object message) { Console.WriteLine("WARNING " + message); }
		public static void LogWarning(object message, Object context) { Console.WriteLine("WARNING " + message); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest) { }
	}
}
