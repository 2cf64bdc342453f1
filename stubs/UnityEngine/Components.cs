// Stand-in for the Unity engine's Application, Resources, scene loading and the components that
// only draw or play (Animation, AudioSource, Renderer, Camera, colliders): they keep the state the
// game's scripts set on them and do nothing more.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android }

	public static class Application
	{
		public static string dataPath { get; internal set; } = ".";
		public static string persistentDataPath { get { return dataPath; } }
		public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }
		// A desktop player: the scripts keep their data files in dataPath there.
		public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }
		public static int targetFrameRate { get; set; }
		public static void OpenURL(string url) { EngineHost.OpenedURLs.Add(url); Debug.Log("OpenURL " + url); }
		public static void Quit() { EngineHost.QuitRequested = true; Debug.Log("Application.Quit"); }
		public static AsyncOperation LoadLevelAsync(string name) { return EngineHost.LoadLevel(name, false); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return EngineHost.LoadLevel(name, true); }
	}

	public class AsyncOperation
	{
		public bool isDone { get; internal set; }
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		internal float resumeAt;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Resources
	{
		// A prefab the host registered for the path, or a blank placeholder of the asked type.
		public static Object Load(string path, Type type) { return EngineHost.LoadResource(path, type); }
		// With no type, the asset at the path is taken for a prefab.
		public static Object Load(string path) { return EngineHost.LoadResource(path, typeof(GameObject)); }
	}

	public class AssetBundle : Object
	{
		// Each asset of a bundle is a blank placeholder object named as asked, and a blank atlas.
		public Object Load(string name, Type type)
		{
			Object asset = EngineHost.LoadResource(name, type);
			if (asset is GameObject go && !go.GetComponent<UIAtlas>()) go.AddComponent<UIAtlas>();
			return asset;
		}
	}

	public class Animation : Behaviour
	{
		internal string clip;
		// A clip ends as soon as it starts: nothing is drawn.
		public bool isPlaying { get { return false; } }
		public bool IsPlaying(string name) { return false; }
		// The object's own clip, played with no name, is named after the object.
		public bool Play() { return Play(gameObject.name); }
		public bool Play(string name) { clip = name; EngineHost.ClipPlayed(gameObject, name); return true; }
		public void Stop() { }
	}

	public class AudioSource : Behaviour
	{
		public bool loop { get; set; }
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }

	public class Material : Object
	{
		public Color color { get; set; }
		public Texture mainTexture { get; set; }
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public Material material { get; set; } = new Material();
	}

	public class Camera : Behaviour
	{
		public Color backgroundColor { get; set; }
	}

	public class Collider : Component
	{
		public bool isTrigger { get; set; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; }
	}

	public static class RenderSettings
	{
		public static Color fogColor { get; set; }
	}

	public static class GUI
	{
		public static bool Button(Rect position, string text) { return false; }
	}

	public static class Gizmos
	{
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}

	public enum EventType { Ignore, MouseDrag }

	public class Event
	{
		public static Event current { get; } = new Event();
		public EventType type { get { return EventType.Ignore; } }
	}
}
