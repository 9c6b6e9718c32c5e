// Stand-in for the Unity engine: the lifecycle of scripts, coroutines, frames, the trigger test and
// scene loading, driven by the host (the example and the tests) through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1f / 30f;
		const BindingFlags Methods = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			public float wait;
			public int frame;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<GameObject> pendingDestroy = new List<GameObject>();
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static readonly List<Exception> errors = new List<Exception>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
		internal static int sceneIndex, pendingScene = -1;
		static int frame;
		static bool building;

		public static void AddScene(int buildIndex, string name, Action build)
		{
			scenes[buildIndex] = (name, build);
		}

		internal static int SceneIndex(string name)
		{
			return scenes.First(s => s.Value.name == name).Key;
		}

		internal static string SceneName { get { return scenes[sceneIndex].name; } }

		/// <summary>
		/// Destroys every object and forgets the keys, the prefs and the time scale: a fresh engine.
		/// </summary>
		public static void Reset()
		{
			foreach (GameObject root in objects.Where(o => o.transform.parent == null).ToArray())
				DestroyNow(root);
			objects.Clear();
			pendingDestroy.Clear();
			routines.Clear();
			touching.Clear();
			keys.Clear();
			errors.Clear();
			pendingScene = -1;
			PlayerPrefs.DeleteAll();
			Time.timeScale = 1f;
		}

		/// <summary>
		/// Destroys what is not kept, builds the scene, then runs Awake and OnEnable on its active
		/// objects in creation order.
		/// </summary>
		public static void LoadScene(int buildIndex)
		{
			foreach (GameObject root in objects.Where(o => o.transform.parent == null && !o.keep).ToArray())
				DestroyNow(root);
			sceneIndex = buildIndex;
			int first = objects.Count;
			building = true;
			try
			{
				scenes[buildIndex].build();
			}
			finally
			{
				building = false;
			}
			foreach (GameObject go in objects.Skip(first).ToArray())
				foreach (MonoBehaviour script in go.components.OfType<MonoBehaviour>().ToArray())
					Sync(script);
		}

		public static void PressKey(KeyCode key)
		{
			keys.Add(key);
		}

		public static void Run(float seconds)
		{
			for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--)
				Frame();
		}

		/// <summary>
		/// One frame: Start and Update, coroutines, the trigger test, the deferred destroys and a
		/// pending scene load; then key presses are cleared.
		/// </summary>
		public static void Frame()
		{
			frame++;
			MonoBehaviour[] scripts = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();
			foreach (MonoBehaviour script in scripts)
				if (script.live && !script.started)
				{
					script.started = true;
					Call(script, "Start");
				}
			foreach (MonoBehaviour script in scripts)
				if (script.live && script.enabled)
					Call(script, "Update");
			foreach (Routine routine in routines.ToArray())
			{
				if (routine.frame == frame || !routines.Contains(routine))
					continue;
				routine.wait -= FrameTime * Time.timeScale;
				if (routine.wait <= 1e-4f)
					Step(routine);
			}
			Triggers();
			foreach (GameObject go in pendingDestroy.ToArray())
				DestroyNow(go);
			pendingDestroy.Clear();
			if (pendingScene >= 0)
			{
				int index = pendingScene;
				pendingScene = -1;
				LoadScene(index);
			}
			keys.Clear();
		}

		/// <summary>
		/// Two active colliders, one of them a trigger, within the sum of their radii: OnTriggerEnter
		/// goes to the scripts of both objects, once until they part.
		/// </summary>
		static void Triggers()
		{
			touching.RemoveWhere(pair => pair.Item1.destroyed || pair.Item2.destroyed);
			Collider[] colliders = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>()).ToArray();
			for (int i = 0; i < colliders.Length; i++)
				for (int j = i + 1; j < colliders.Length; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if (!a.isTrigger && !b.isTrigger)
						continue;
					float reach = a.radius + b.radius;
					if ((a.transform.position - b.transform.position).sqrMagnitude > reach * reach)
						touching.Remove((a, b));
					else if (touching.Add((a, b)))
					{
						Send(a.gameObject, "OnTriggerEnter", b);
						Send(b.gameObject, "OnTriggerEnter", a);
					}
				}
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
		{
			Routine routine = new Routine { owner = owner, steps = steps, frame = frame };
			routines.Add(routine);
			Step(routine);
		}

		static void Step(Routine routine)
		{
			bool more = false;
			try
			{
				more = routine.steps.MoveNext();
			}
			catch (Exception e)
			{
				Report(e);
			}
			if (!more)
				routines.Remove(routine);
			else
				routine.wait = routine.steps.Current is WaitForSeconds delay ? delay.seconds : 0f;
		}

		/// <summary>
		/// Brings a script in line with its object: Awake the first time and OnEnable when it comes
		/// alive, OnDisable and the end of its coroutines when it goes.
		/// </summary>
		internal static void Sync(MonoBehaviour script)
		{
			bool alive = !building && !script.destroyed && script.gameObject.activeInHierarchy;
			if (alive == script.live)
				return;
			script.live = alive;
			if (alive)
			{
				if (!script.awoken)
				{
					script.awoken = true;
					Call(script, "Awake");
				}
				Call(script, "OnEnable");
			}
			else
			{
				routines.RemoveAll(r => r.owner == script);
				Call(script, "OnDisable");
			}
		}

		internal static void Refresh(GameObject go)
		{
			foreach (MonoBehaviour script in go.components.OfType<MonoBehaviour>().ToArray())
				Sync(script);
			foreach (Transform child in go.transform.children.ToArray())
				Refresh(child.gameObject);
		}

		static void DestroyNow(GameObject go)
		{
			if (go.destroyed)
				return;
			go.SetActive(false);
			Release(go);
			go.transform.parent = null;
		}

		static void Release(GameObject go)
		{
			go.destroyed = true;
			foreach (Component component in go.components)
				component.destroyed = true;
			objects.Remove(go);
			foreach (Transform child in go.transform.children)
				Release(child.gameObject);
		}

		/// <summary>
		/// Copies an object with its children and its components' field values; the copies' scripts
		/// start unawoken.
		/// </summary>
		internal static GameObject Clone(GameObject original, Transform parent)
		{
			GameObject copy = new GameObject(original.name) { tag = original.tag };
			copy.SetActive(original.activeSelf);
			copy.transform.parent = parent;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.rotation = original.transform.rotation;
			foreach (Component component in original.components.Where(c => !(c is Transform)))
			{
				Component clone = component.Copy();
				clone.gameObject = copy;
				if (clone is MonoBehaviour script)
					script.awoken = script.live = script.started = false;
				copy.components.Add(clone);
			}
			foreach (Transform child in original.transform.children)
				Clone(child.gameObject, copy.transform);
			return copy;
		}

		internal static bool Send(GameObject go, string methodName, object value)
		{
			bool received = false;
			foreach (MonoBehaviour script in go.components.OfType<MonoBehaviour>().ToArray())
			{
				MethodInfo method = script.GetType().GetMethod(methodName, Methods);
				if (method == null)
					continue;
				received = true;
				ParameterInfo[] parameters = method.GetParameters();
				object argument = value is string text && parameters.Length == 1 && parameters[0].ParameterType != typeof(string)
					? Convert.ChangeType(text, parameters[0].ParameterType, CultureInfo.InvariantCulture) : value;
				Invoke(script, method, parameters.Length == 0 ? null : new[] { argument });
			}
			return received;
		}

		static void Call(MonoBehaviour script, string methodName)
		{
			MethodInfo method = script.GetType().GetMethod(methodName, Methods, null, Type.EmptyTypes, null);
			if (method != null)
				Invoke(script, method, null);
		}

		static void Invoke(MonoBehaviour script, MethodInfo method, object[] arguments)
		{
			try
			{
				method.Invoke(script, arguments);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException);
			}
		}

		/// <summary>
		/// As in Unity, an exception from a script is printed and the game goes on.
		/// </summary>
		static void Report(Exception e)
		{
			errors.Add(e);
			Console.WriteLine(e.GetType().Name + ": " + e.Message + " " + (e.StackTrace ?? "").Split('\n')[0].Trim());
		}
	}
}
