// Stand-in for the Unity engine's value types and static helpers (Vector2/3/4, Quaternion, Color,
// Rect, Mathf, Random, Time, Debug, Input, Screen, SystemInfo, PlayerPrefs), with the members the
// game's scripts call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public Vector3 normalized
		{
			get
			{
				float length = (float)Math.Sqrt(x * x + y * y + z * z);
				return length > 0 ? new Vector3(x / length, y / length, z / length) : zero;
			}
		}
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		internal static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}
		public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	public struct Vector4
	{
		public float x, y, z, w;
		public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }
		// Rotation is kept, not applied: the stand-in draws nothing.
		public static Quaternion Euler(Vector3 euler) { return new Quaternion(euler.x, euler.y, euler.z, 1); }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b) : this(r, g, b, 1f) { }
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color black { get { return new Color(0, 0, 0, 1); } }
		internal static Color white { get { return new Color(1, 1, 1, 1); } }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public static class Mathf
	{
		public static float Lerp(float a, float b, float t)
		{
			t = t < 0 ? 0 : t > 1 ? 1 : t;
			return a + (b - a) * t;
		}
	}

	public static class Random
	{
		static System.Random generator = new System.Random();
		internal static void Seed(int seed) { generator = new System.Random(seed); }
		public static int Range(int min, int max) { return max <= min ? min : generator.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)generator.NextDouble() * (max - min); }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		/// <summary>
		/// Equals the frame length here, unlike Unity, where the fixed step is a separate setting.
		/// </summary>
		public static float fixedDeltaTime { get { return deltaTime; } }
		internal static float time;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine("warning: " + message); }
		public static void Break() { }
	}

	public enum KeyCode { None, Escape }

	// One pointer, which the host presses, moves and lifts (EngineHost.SetPointer), given in the
	// scene's own units; a key the host presses (EngineHost.PressKey) is down for one frame.
	public static class Input
	{
		internal static bool down, downBefore;
		internal static Vector3 position;
		internal static KeyCode pressed;
		public static bool GetKeyDown(KeyCode key) { return key == pressed; }
		/// <summary>
		/// The button argument is ignored: every button reports the one pointer, while Unity tells
		/// the buttons apart.
		/// </summary>
		public static bool GetMouseButton(int button) { return down; }
		public static bool GetMouseButtonDown(int button) { return down && !downBefore; }
		public static bool GetMouseButtonUp(int button) { return !down && downBefore; }
		public static Vector3 mousePosition { get { return position; } }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed sizes here, unlike Unity, which reports the real screen.
		/// </summary>
		public static int width { get { return 640; } }
		public static int height { get { return 960; } }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get; internal set; } = Environment.MachineName;
		public static int graphicsDeviceID { get { return 0; } }
		public static string graphicsDeviceName { get { return "stand-in"; } }
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live only in memory for the process. Unity keeps them saved between runs.
		/// </summary>
		static readonly Dictionary<string, string> values = new Dictionary<string, string>();
		public static string GetString(string key) { return values.TryGetValue(key, out string v) ? v : ""; }
		public static void SetString(string key, string value) { values[key] = value; }
	}

	public sealed class HideInInspector : Attribute { }
}
