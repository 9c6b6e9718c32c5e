// Stand-in for the Unity engine: values, settings, prefs, input, UI and scene calls, plainly.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public Vector3 normalized { get { float length = (float)Math.Sqrt(sqrMagnitude); return length > 0 ? this * (1f / length) : this; } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }

		public override string ToString()
		{
			return FormattableString.Invariant($"({x:0.##}, {y:0.##}, {z:0.##})");
		}
	}

	/// <summary>
	/// Only the facing that rotation, forward and LookAt need; the default faces +z.
	/// </summary>
	public struct Quaternion
	{
		Vector3 facing;

		internal Vector3 forward
		{
			get { return facing.sqrMagnitude == 0 ? new Vector3(0, 0, 1) : facing; }
			set { facing = value; }
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header)
		{
		}
	}

	public enum KeyCode
	{
		Escape
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key)
		{
			return Engine.keys.Contains(key);
		}
	}

	public static class Time
	{
		public static float timeScale = 1f;

		public static float deltaTime { get { return Engine.FrameTime * timeScale; } }
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		public static int Range(int min, int max)
		{
			return max > min ? random.Next(min, max) : min;
		}
	}

	public static class Mathf
	{
		public static float Clamp(float value, float min, float max)
		{
			return value < min ? min : value > max ? max : value;
		}
	}

	/// <summary>
	/// Kept in memory for the run; a value read as another type gives the default, as in Unity.
	/// </summary>
	public static class PlayerPrefs
	{
		internal static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>();

		static T Get<T>(string key, T defaultValue)
		{
			return values.TryGetValue(key, out object value) && value is T typed ? typed : defaultValue;
		}

		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static void DeleteKey(string key) { values.Remove(key); }
		public static void DeleteAll() { values.Clear(); }
	}

	public static class RenderSettings
	{
		public static bool fog;
	}

	public static class QualitySettings
	{
		static int level = 5;
		public static int vSyncCount = 1, antiAliasing;

		/// <summary>
		/// Only the index is stored, and applyExpensiveChanges is ignored. Unlike Unity, changing
		/// the level here leaves vSyncCount, antiAliasing and the other quality settings as they
		/// were.
		/// </summary>
		public static void SetQualityLevel(int index, bool applyExpensiveChanges)
		{
			level = index;
		}

		public static int GetQualityLevel()
		{
			return level;
		}
	}

	public static class Application
	{
		public static string loadedLevelName { get { return Engine.SceneName; } }

		public static void LoadLevel(string name)
		{
			Engine.pendingScene = Engine.SceneIndex(name);
		}

		/// <summary>
		/// This stub prints the address instead of opening it, unlike Unity, which opens it in the
		/// browser or the app that handles it.
		/// </summary>
		public static void OpenURL(string url)
		{
			Console.WriteLine("Application.OpenURL " + url);
		}
	}

	public static class Handheld
	{
		public static void Vibrate()
		{
			Console.WriteLine("Handheld.Vibrate");
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex;
	}

	public static class SceneManager
	{
		public static void LoadScene(int sceneBuildIndex)
		{
			Engine.pendingScene = sceneBuildIndex;
		}

		public static Scene GetActiveScene()
		{
			return new Scene { buildIndex = Engine.sceneIndex };
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = "";
	}

	public class Image : Component
	{
		public Sprite sprite;

		/// <summary>
		/// This does nothing in this stub, unlike Unity, which resizes the image to its sprite's
		/// pixel size.
		/// </summary>
		public void SetNativeSize()
		{
		}
	}

	public class Slider : Component
	{
		public float value;
	}

	public class Button : Component
	{
		public bool interactable = true;
	}
}

namespace UnityEngine.EventSystems
{
}
