// Plain stand-in of the Unity engine's values, assets and services (maths, colours, input, logging,
// the application, resources, sound), with only what the game's scripts and the host use. It draws
// and plays nothing.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public static Vector2 zero { get { return new Vector2(0, 0); } }

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }

		public override string ToString() { return ((Vector3)this).ToString(); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 down { get { return new Vector3(0, -1, 0); } }

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
	}

	public struct Color
	{
		public float r, g, b, a;
		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color red { get { return new Color(1, 0, 0, 1); } }
		public static Color green { get { return new Color(0, 1, 0, 1); } }

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "RGBA({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", r, g, b, a); }
	}

	public struct Color32
	{
		public byte r, g, b, a;

		public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
	}

	public static class Mathf
	{
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
	}

	public static class Time
	{
		/// <summary>
		/// Fixed at 0.02 seconds, unlike Unity, where it is the time the last frame took.
		/// </summary>
		public static float deltaTime = 0.02f;
	}

	public static class Screen
	{
		public static int height = 1080;
	}

	public enum KeyCode { None, Backspace, Tab, Return, Escape, Space }

	// what the host sets for the current frame
	public static class Input
	{
		public static string inputString = "";
		public static KeyCode keyDown;

		public static bool GetKeyDown(KeyCode key) { return key != KeyCode.None && key == keyDown; }
	}

	public enum LogType { Log }

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine("Debug.Log: " + message);
			Application.RaiseLog(message + "");
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		public static event Action quitting;

		// a folder under the user's home, as Unity's is; PERSISTENT_DATA_PATH points it elsewhere
		public static string persistentDataPath
		{
			get { return Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "StoryGame"); }
		}

		/// <summary>
		/// Only raises quitting, which ends the host's loop; Unity's player would also close.
		/// </summary>
		public static void Quit() { quitting?.Invoke(); }

		internal static void RaiseLog(string message) { logMessageReceived?.Invoke(message, "", LogType.Log); }
	}

	// assets are the JSON files under the Resources folder of the output
	public static class Resources
	{
		static T Read<T>(string file) where T : Object
		{
			T asset = JsonConvert.DeserializeObject<T>(File.ReadAllText(file));
			asset.name = Path.GetFileNameWithoutExtension(file);
			return asset;
		}

		static string PathOf(string path) { return Path.Combine(AppContext.BaseDirectory, "Resources", path); }

		public static T Load<T>(string path) where T : Object
		{
			// Reads a JSON file beside the program instead of a built Unity asset; a missing file
			// gives null, as in Unity.
			return File.Exists(PathOf(path) + ".json") ? Read<T>(PathOf(path) + ".json") : null;
		}

		public static T[] LoadAll<T>(string folder) where T : Object
		{
			return Directory.GetFiles(PathOf(folder), "*.json").OrderBy(f => f).Select(Read<T>).ToArray();
		}
	}

	public class AudioClip : Object { }

	public class Sprite : Object { }

	public class Font : Object { }

	public class SpriteRenderer : Component
	{
		public Color color = Color.white;
	}

	public class AudioSource : Component
	{
		float level = 1;
		public AudioClip clip;
		public bool isPlaying;
		// the clip of the last PlayOneShot, until the host has shown it
		public AudioClip oneShot;

		public float volume { get { return level; } set { level = Math.Clamp(value, 0, 1); } }

		/// <summary>
		/// isPlaying stays true until Stop, unlike Unity, where it turns false when the clip ends;
		/// nothing is heard.
		/// </summary>
		public void Play() { isPlaying = true; }

		public void Stop() { isPlaying = false; }

		/// <summary>
		/// Keeps the clip for the host to print instead of playing it as Unity does.
		/// </summary>
		public void PlayOneShot(AudioClip shot) { oneShot = shot; }
	}

	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

	public class HideInInspector : Attribute { }

	public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

	public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }

	public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}
