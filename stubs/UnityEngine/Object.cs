// Plain stand-in of the Unity engine's object model (Object, GameObject, Component, Transform,
// MonoBehaviour, ScriptableObject), with only what the game's scripts and the host use. It draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		static GameObject GameObjectOf(Object obj)
		{
			return obj as GameObject ?? ((Component)obj).gameObject;
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			GameObject source = GameObjectOf(original);
			// The copy keeps the source's name, where Unity appends "(Clone)", and its Transform
			// gets an empty child list, where Unity also copies every child object.
			GameObject copy = new GameObject(source.name);
			copy.components.Clear();
			copy.SetActive(source.activeSelf);
			// each part of the original maps to its copy, so that the copies' fields point at each other
			Dictionary<object, object> copies = new Dictionary<object, object> { { source, copy } };
			foreach (Component part in source.components)
			{
				Component partCopy = (Component)((Object)part).MemberwiseClone();
				partCopy.gameObject = copy;
				copies[part] = partCopy;
				copy.components.Add(partCopy);
				if (partCopy is Transform t)
				{
					t.children = new List<Transform>();
					t.parentTransform = null;
					copy.transform = t;
				}
			}
			foreach (Component partCopy in copy.components)
				for (Type type = partCopy.GetType(); type != typeof(Object); type = type.BaseType)
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object value = field.GetValue(partCopy);
						if (value != null && copies.TryGetValue(value, out object replacement))
							field.SetValue(partCopy, replacement);
					}
			return (T)copies[original];
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			T copy = Instantiate(original);
			Transform t = GameObjectOf(copy).transform;
			t.position = position;
			t.rotation = rotation;
			return copy;
		}

		public static void Destroy(Object obj)
		{
			// Only a GameObject passes this cast, so a Component fails here; Unity also destroys
			// components and delays destruction to the end of the frame, while this detaches the
			// object at once.
			GameObject gameObject = (GameObject)obj;
			gameObject.transform.SetParent(null);
			GameObject.roots.Remove(gameObject);
		}

		public static void DestroyImmediate(Object obj)
		{
			Destroy(obj);
		}
	}

	public class GameObject : Object
	{
		// the scene's top objects, in order
		public static List<GameObject> roots = new List<GameObject>();

		internal List<Component> components = new List<Component>();
		bool active = true;
		public Transform transform;

		public GameObject(string name, params Type[] componentTypes)
		{
			this.name = name;
			roots.Add(this);
			transform = (Transform)AddComponent(componentTypes.FirstOrDefault(t => t.IsSubclassOf(typeof(Transform))) ?? typeof(Transform));
			foreach (Type t in componentTypes.Where(t => !t.IsSubclassOf(typeof(Transform))))
				AddComponent(t);
		}

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return active; } }

		public void SetActive(bool value)
		{
			active = value;
		}

		public Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponents<T>()
		{
			return components.OfType<T>().ToArray();
		}

		// calls that method, private too, on each MonoBehaviour of the object
		public void SendMessage(string methodName)
		{
			foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
				behaviour.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(behaviour, null);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion rotation;

		public Transform parent { get { return parentTransform; } set { SetParent(value); } }

		/// <summary>
		/// World position here is only the sum of the parents' local positions; Unity also applies
		/// each parent's rotation and scale.
		/// </summary>
		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		// keeps the world position, as Unity does by default
		public void SetParent(Transform newParent)
		{
			Vector3 world = position;
			if (parentTransform != null)
				parentTransform.children.Remove(this);
			else
				GameObject.roots.Remove(gameObject);
			parentTransform = newParent;
			if (newParent != null)
				newParent.children.Add(this);
			else
				GameObject.roots.Add(gameObject);
			position = world;
		}

		public void SetAsLastSibling()
		{
			List<Transform> siblings = parent == null ? null : parent.children;
			siblings?.Remove(this);
			siblings?.Add(this);
		}

		// over a copy, so that children can be destroyed while enumerating them
		public IEnumerator GetEnumerator()
		{
			return children.ToList().GetEnumerator();
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
		public Vector2 pivot;
	}

	public class MonoBehaviour : Component
	{
		// runs the coroutine to its end at once: frames pass on no clock here
		public void StartCoroutine(IEnumerator routine)
		{
			while (routine.MoveNext())
			{
			}
		}
	}

	public class WaitForSeconds
	{
		/// <summary>
		/// The seconds are ignored; in Unity a coroutine yielding this resumes after that much
		/// scaled time.
		/// </summary>
		public WaitForSeconds(float seconds)
		{
		}
	}

	public class ScriptableObject : Object
	{
	}
}
