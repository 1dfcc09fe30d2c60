// Stand-in for the Unity engine (UnityEngine): objects, components and the scene they live in.
// No renderer and no physics; the host (example/) builds scenes and drives frames through Application.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		public static Object Instantiate(Object original)
		{
			GameObject source = (GameObject)original, copy = new GameObject(source.name + "(Clone)");
			copy.tag = source.tag;
			copy.transform.position = source.transform.position;
			copy.transform.localScale = source.transform.localScale;
			copy.transform.rotation = source.transform.rotation;
			foreach (Component c in source.components.Skip(1))
			{
				copy.Add((Component)c.MemberwiseClone());
			}
			return copy;
		}

		public static void Destroy(Object obj)
		{
			GameObject.scene.Remove((GameObject)obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			((GameObject)target).kept = true;
		}

		// For the host: calls a script's message (Awake, Start, Update, OnGUI), public or private, if it has one.
		internal void Send(string message)
		{
			GetType().GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, System.Type.EmptyTypes, null)?.Invoke(this, null);
		}
	}

	public class GameObject : Object
	{
		// For the host: the objects of the loaded scene; prefabs are not among them.
		public static List<GameObject> scene = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		internal bool kept;
		public string tag = "Untagged";
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = Add(new Transform());
			scene.Add(this);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		// For the host.
		public T AddComponent<T>() where T : Component, new()
		{
			return Add(new T());
		}

		internal T Add<T>(T component) where T : Component
		{
			component.gameObject = this;
			component.name = name;
			components.Add(component);
			component.Send("Awake");
			return component;
		}

		public static GameObject Find(string name)
		{
			return scene.FirstOrDefault(g => g.name == name);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return scene.Where(g => g.tag == tag).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
	}

	public class Behaviour : Component
	{
		public virtual bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
	}

	public class Transform : Component
	{
		private List<Transform> children = new List<Transform>();
		private Transform parentTransform;
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion rotation = Quaternion.identity;

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			return children[index];
		}

		// For the host: the parent; positions stay world positions.
		public Transform parent
		{
			get { return parentTransform; }
			set { parentTransform = value; value.children.Add(this); }
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			rotation = rotation * Quaternion.Euler(xAngle, yAngle, zAngle);
		}
	}
}
