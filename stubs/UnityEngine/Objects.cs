// Stand-in for the Unity engine: objects, components and the transform hierarchy, with no rendering.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static void Destroy(GameObject obj)
		{
			if (obj != null && !Engine.pendingDestroy.Contains(obj))
				Engine.pendingDestroy.Add(obj);
		}

		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			GameObject clone = Engine.Clone(original, null);
			clone.name = original.name + "(Clone)";
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			Engine.Refresh(clone);
			return clone;
		}

		public static void DontDestroyOnLoad(GameObject target)
		{
			target.keep = true;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		internal bool keep;

		public GameObject(string name)
		{
			this.name = name;
			activeSelf = true;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get; private set; }
		public bool activeInHierarchy { get { return !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public bool CompareTag(string value)
		{
			return tag == value;
		}

		public void SetActive(bool value)
		{
			if (activeSelf == value)
				return;
			activeSelf = value;
			Engine.Refresh(this);
		}

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			if (component is MonoBehaviour script)
				Engine.Sync(script);
			return component;
		}

		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.objects.Where(o => o.activeInHierarchy && o.tag == tag).ToArray();
		}

		/// <summary>
		/// Names are matched whole here, unlike Unity, which reads a name with a slash as a
		/// hierarchy path.
		/// </summary>
		public static GameObject Find(string name)
		{
			return Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
		}

		/// <summary>
		/// Calls the method of that name, public or not, on every script of this object; a text value
		/// is converted to the method's parameter type, as the host types it.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			if (!Engine.Send(this, methodName, value))
				Debug.Log("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		internal Component Copy()
		{
			return (Component)MemberwiseClone();
		}
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion rotation;
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Transform parent
		{
			get { return parentTransform; }
			// This setter keeps localPosition, so the world position shifts, unlike Unity, which
			// keeps the world position.
			set
			{
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null)
					value.children.Add(this);
			}
		}

		public int childCount { get { return children.Count; } }

		public Vector3 position
		{
			// Parent rotation is ignored here, unlike Unity, which rotates the local offset by it.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		public Vector3 forward { get { return rotation.forward; } }

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public void LookAt(Vector3 worldPosition)
		{
			rotation = new Quaternion { forward = (worldPosition - position).normalized };
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, live, started;

		public void StartCoroutine(IEnumerator routine)
		{
			Engine.StartCoroutine(this, routine);
		}
	}

	/// <summary>
	/// The stand-in's simplification: a sphere of this radius around the object's position.
	/// </summary>
	public class Collider : Component
	{
		public bool isTrigger;
		public float radius = 0.5f;
	}

	public class MeshRenderer : Behaviour
	{
	}

	public class Animator : Behaviour
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		/// <summary>
		/// This stays true until Stop, unlike Unity, where it turns false once a non-looping clip
		/// ends.
		/// </summary>
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = clip != null;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	public class AudioClip : Object
	{
		public AudioClip(string name)
		{
			this.name = name;
		}
	}

	public class Sprite : Object
	{
		public Sprite(string name)
		{
			this.name = name;
		}
	}
}
