// Stand-in for the Unity engine's value types and services (UnityEngine): maths, time, input, logging, PlayerPrefs in a file, Resources from the folder beside the program, audio that only remembers, and WWW over HttpClient.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero => new Vector2(0, 0);
		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
		public static Vector2 operator -(Vector2 a) => new Vector2(-a.x, -a.y);
		public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white => new Color(1, 1, 1, 1);
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public static float Sin(float f) => (float)Math.Sin(f);
		public static float Pow(float f, float p) => (float)Math.Pow(f, p);
		public static int Min(int a, int b) => Math.Min(a, b);
		public static int Max(int a, int b) => Math.Max(a, b);
		public static float Max(float a, float b) => Math.Max(a, b);
		public static int FloorToInt(float f) => (int)Math.Floor(f);
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		public static void InitState(int seed) => random = new System.Random(seed);
		public static int Range(int min, int max) => min < max ? random.Next(min, max) : min;
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime => Engine.deltaTime;
	}

	public enum KeyCode { None, A, B, C, I, U, LeftArrow, RightArrow }

	public static class Input
	{
		internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyUp(KeyCode key) => up.Contains(key) && !held.Contains(key);
	}

	public static class Debug
	{
		/// <summary>Where log lines go; the host prints them.</summary>
		public static Action<string> output = Console.WriteLine;
		public static bool isDebugBuild => true;
		public static void Log(object message) => output(message?.ToString());
		public static void LogWarning(object message) => output("Warning: " + message);
		public static void LogError(object message) => output("Error: " + message);
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
		public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
		public static void Quit() => Engine.Quit();
	}

	public class PlayerPrefsException : Exception
	{
		public PlayerPrefsException(string message) : base(message) { }
	}

	/// <summary>Keeps its strings in a file in the working folder; Save writes it.</summary>
	public static class PlayerPrefs
	{
		public static string path = "PlayerPrefs.json.prefs";
		static Dictionary<string, string> data;
		static Dictionary<string, string> Data => data ??= File.Exists(path)
			? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();

		internal static void Reload() => data = null;
		public static bool HasKey(string key) => Data.ContainsKey(key);
		public static string GetString(string key, string defaultValue = "") => Data.TryGetValue(key, out string v) ? v : defaultValue;
		public static void SetString(string key, string value) => Data[key] = value;
		public static void Save() => File.WriteAllText(path, JsonSerializer.Serialize(Data));
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class Sprite : Object { }

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; } = 1;
		public bool isPlaying { get; private set; }
		/// <summary>The clip of the last PlayOneShot.</summary>
		public AudioClip lastShot { get; private set; }
		public void Play() => isPlaying = clip != null;
		public void PlayOneShot(AudioClip clip) => lastShot = clip;
		public void PlayOneShot(AudioClip clip, float volumeScale) => lastShot = clip;
	}

	/// <summary>Reads Resources/ beside the program; GameObject prefabs come from the host.</summary>
	public static class Resources
	{
		static readonly string root = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static T Load<T>(string path) where T : Object
		{
			if (typeof(T) == typeof(GameObject)) return Engine.prefabs.TryGetValue(path, out GameObject g) ? (T)(Object)g : null;
			string dir = Path.GetDirectoryName(Path.Combine(root, path));
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path)) : null;
			return file == null ? null : Make<T>(file);
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			string dir = Path.Combine(root, path);
			if (!Directory.Exists(dir)) return new T[0];
			return Directory.GetFiles(dir).OrderBy(f => Path.GetFileName(f), StringComparer.Ordinal).Select(Make<T>).ToArray();
		}

		static T Make<T>(string file) where T : Object
		{
			var o = (T)Activator.CreateInstance(typeof(T), true);
			o.name = Path.GetFileNameWithoutExtension(file);
			if (o is TextAsset t) t.text = File.ReadAllText(file);
			return o;
		}
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
	}

	/// <summary>Real HTTP; the http_proxy setting is honoured on each request.</summary>
	public class WWW
	{
		readonly Task task;
		public string text { get; private set; }
		public string error { get; private set; }
		public bool isDone => task.IsCompleted;

		public WWW(string url) : this(url, null) { }
		public WWW(string url, WWWForm form) { task = Send(url, form); }

		async Task Send(string url, WWWForm form)
		{
			string proxy = Environment.GetEnvironmentVariable("http_proxy");
			var handler = new HttpClientHandler { UseProxy = proxy != null, Proxy = proxy == null ? null : new WebProxy(proxy) };
			try
			{
				using var http = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) };
				HttpResponseMessage r = form == null ? await http.GetAsync(url) : await http.PostAsync(url, new FormUrlEncodedContent(form.fields));
				text = await r.Content.ReadAsStringAsync();
				if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
			}
			catch (Exception e) { error = e.Message; }
		}
	}
}
