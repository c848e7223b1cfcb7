// Stand-in for the Unity engine (a host program, not rebuilt): Time, Random, Debug, Application, Screen, Input, Resources.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	// A simulated clock, advanced by EngineLoop.Frame(dt).
	public static class Time
	{
		internal static double now;
		internal static double unscaledNow;

		public static float time { get { return (float)now; } }
		public static float unscaledTime { get { return (float)unscaledNow; } }
		public static float deltaTime { get; internal set; } = 1f / 30f;
		public static float unscaledDeltaTime { get; internal set; } = 1f / 30f;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; internal set; }
	}

	public static class Random
	{
		static System.Random rng = new System.Random(0);

		public static void InitState(int seed)
		{
			rng = new System.Random(seed);
		}

		// Integer range: max exclusive.
		public static int Range(int min, int max)
		{
			return min >= max ? min : rng.Next(min, max);
		}

		// Float range: max inclusive.
		public static float Range(float min, float max)
		{
			// NextDouble stays below 1, so this stub never returns max itself, while Unity's float
			// Range can.
			return min + (float)rng.NextDouble() * (max - min);
		}
	}

	public static class Debug
	{
		static void Write(string kind, object message)
		{
			// Messages go to the standard error stream rather than a Unity console; FrontTests.Log
			// captures that stream.
			Console.Error.WriteLine("[" + kind + "] " + message);
		}

		public static void Log(object message) { Write("Log", message); }
		public static void LogWarning(object message) { Write("Warning", message); }
		public static void LogError(object message) { Write("Error", message); }
		public static void LogException(Exception exception) { Write("Exception", exception); }
	}

	public static class Application
	{
		public static bool isPlaying { get { return true; } }

		// Loads at the end of the current frame.
		public static void LoadLevel(string name)
		{
			EngineLoop.RequestScene(name);
		}

		public static void OpenURL(string url)
		{
			// Nothing is opened here; the URL is only logged, unlike Unity, which hands it to the
			// system.
			Debug.Log("OpenURL " + url);
		}

		public static void Quit()
		{
			// The stub only logs and keeps running, unlike Unity, which ends the player.
			Debug.Log("Application.Quit");
		}
	}

	public static class Screen
	{
		public static int width { get; set; } = 720;
		public static int height { get; set; } = 1280;
		public static float dpi { get; set; } = 320f;
	}

	public class TextAsset : Object
	{
		readonly string content;

		public TextAsset(string text)
		{
			content = text ?? "";
		}

		public string text { get { return content; } }
	}

	public static class Resources
	{
		// A TextAsset is read from <AppContext.BaseDirectory>/Resources/<path>.txt.
		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		static Object Load(string path, Type type)
		{
			if (!type.IsAssignableFrom(typeof(TextAsset)))
			{
				return null;
			}
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			if (!File.Exists(file))
			{
				return null;
			}
			TextAsset asset = new TextAsset(File.ReadAllText(file));
			asset.name = Path.GetFileName(path);
			return asset;
		}

		public static void UnloadUnusedAssets()
		{
		}
	}

	public enum KeyCode
	{
		Escape = 27
	}

	public enum TouchPhase
	{
		Ended
	}

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	// Mouse and keys set by the driver; there are no touches (the mouse stands for the finger).
	public static class Input
	{
		static Vector3 mouse;
		static bool button;
		static bool pendingDown;
		static bool pendingUp;
		static bool down;
		static bool up;
		static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

		public static bool multiTouchEnabled { get; set; } = true;
		public static Vector3 mousePosition { get { return mouse; } }
		public static int touchCount { get { return 0; } }

		public static Touch GetTouch(int index)
		{
			throw new ArgumentException("Index out of bounds.");
		}

		public static bool GetMouseButtonDown(int b) { return b == 0 && down; }
		public static bool GetMouseButtonUp(int b) { return b == 0 && up; }
		public static bool GetMouseButton(int b) { return b == 0 && (button || down); }

		// A pressed key is down and up (and held) during the next frame.
		public static bool GetKeyUp(KeyCode k) { return keys.Contains(k); }

		// ---- driver ----

		public static void SetMousePosition(Vector3 screen)
		{
			mouse = screen;
		}

		// GetMouseButtonDown/Up are true for the next frame only.
		public static void SetMouseButton(bool isDown)
		{
			if (isDown && !button)
			{
				pendingDown = true;
			}
			if (!isDown && button)
			{
				pendingUp = true;
			}
			button = isDown;
		}

		public static void PressKey(KeyCode k)
		{
			pendingKeys.Add(k);
		}

		internal static void BeginFrame()
		{
			down = pendingDown;
			up = pendingUp;
			pendingDown = false;
			pendingUp = false;
			keys.Clear();
			keys.UnionWith(pendingKeys);
			pendingKeys.Clear();
		}

		internal static void EndFrame()
		{
			down = false;
			up = false;
			keys.Clear();
		}

		internal static void Reset()
		{
			mouse = Vector3.zero;
			button = false;
			pendingDown = pendingUp = down = up = false;
			pendingKeys.Clear();
			keys.Clear();
			multiTouchEnabled = true;
		}
	}
}
