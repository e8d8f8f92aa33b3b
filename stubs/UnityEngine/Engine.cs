// Stand-in for the rest of Unity's engine (UnityEngine) that the scripts use: levels, input,
// screen, logging, sound, sprites, camera and small component types. No renderer: the console
// is the screen.
using System;

namespace UnityEngine
{
	public static class Application
	{
		public static int targetFrameRate = -1;
		public static string loadedLevelName { get; internal set; } = "";

		// A load asked for during a frame happens at its end.
		public static void LoadLevel(string name) => Host.Queue(name, false);

		public static AsyncOperation LoadLevelAsync(string name) => Host.Queue(name, false);

		public static void LoadLevelAdditive(string name) => Host.Queue(name, true);
	}

	public class AsyncOperation
	{
		public bool isDone { get; internal set; }
	}

	public enum KeyCode
	{
		Return, A, C, D, S, V, W, X, Z, UpArrow, DownArrow, RightArrow, LeftArrow
	}

	public static class Input
	{
		public static bool GetKey(KeyCode key) => Host.keys.Contains(key);
	}

	public struct Resolution
	{
		public int width, height;
	}

	// One display mode: the console's notional screen.
	public static class Screen
	{
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;
		public static bool fullScreen;
		public static Resolution[] resolutions => new[] { new Resolution { width = width, height = height } };

		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
	}

	public static class Resources
	{
		// Nothing is loaded from disk, so nothing is left to unload.
		public static void UnloadUnusedAssets()
		{
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);

		public static void LogError(object message) => Console.WriteLine("Error: " + message);
	}

	public class Sprite : Object
	{
	}

	public class AudioClip : Object
	{
		public float length;
	}

	// Plays by printing the clip's name; it counts as playing for the clip's length.
	public class AudioSource : Component
	{
		private float end;

		public AudioClip clip;
		public bool isPlaying => Time.time < end;

		public void Play()
		{
			end = Time.time + clip.length;
			Debug.Log("Sound: " + clip.name);
		}

		public void PlayOneShot(AudioClip clip) => Debug.Log("Sound: " + clip.name);
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public Color color = new Color(1f, 1f, 1f);
		public bool enabled = true;
	}

	// Orthographic: orthographicSize world units from the centre to the top of the screen.
	public class Camera : Component
	{
		public float orthographicSize = 5f;

		public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			float pixels = Screen.height / (2f * orthographicSize);
			Vector3 offset = position - transform.position;
			return new Vector3(Screen.width / 2f + offset.x * pixels, Screen.height / 2f + offset.y * pixels, offset.z);
		}
	}

	public class CanvasGroup : Component
	{
		public float alpha = 1f;
		public bool interactable = true;
	}

	public class Collider2D : Component
	{
	}

	public struct LayerMask
	{
		private static readonly string[] builtInLayers = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

		public int value;

		public static implicit operator int(LayerMask mask) => mask.value;

		public static implicit operator LayerMask(int value) => new LayerMask { value = value };

		// Only Unity's built-in layers have names here; any other name gives -1.
		public static int NameToLayer(string layerName) => Array.IndexOf(builtInLayers, layerName);
	}

	public class HideInInspector : Attribute
	{
	}
}
