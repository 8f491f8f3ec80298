// Stand-in for the Unity engine (UnityEngine): objects, components, behaviours and transforms.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		internal bool destroyed;

		/// <summary>
		/// Unity also overloads == so that a destroyed object compares equal to null; this stub
		/// defines only the bool conversion, so == null stays a plain reference check and is still
		/// false after Destroy.
		/// </summary>
		public static implicit operator bool(Object o)
		{
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		public static Object Instantiate(Object original)
		{
			// The original is cast to GameObject, so passing a component throws
			// InvalidCastException here, while Unity clones the component's whole object and
			// returns the matching component.
			Transform tr = ((GameObject)original).transform;
			return Instantiate(original, tr.position, tr.rotation);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Dictionary<object, object> copies = new Dictionary<object, object>();
			GameObject copy = Copy((GameObject)original, null, copies);
			foreach (KeyValuePair<object, object> pair in copies)
			{
				if (pair.Key is Behaviour)
				{
					((Behaviour)pair.Value).isEnabled = ((Behaviour)pair.Key).isEnabled;
				}
				if (!(pair.Key is Component) || pair.Key is Transform)
					continue;
				// This loop copies every instance field, private and non-serialized ones included,
				// where Unity copies only serialized fields. Arrays are cloned element by element,
				// but Lists and other reference objects stay shared with the original.
				for (Type t = pair.Key.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				{
					foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						field.SetValue(pair.Value, Map(field.GetValue(pair.Key), copies));
					}
				}
			}
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Application.Refresh(copy);
			return copy;
		}

		static GameObject Copy(GameObject original, Transform parent, Dictionary<object, object> copies)
		{
			GameObject copy = new GameObject(original.name);
			copy.tag = original.tag;
			copy.layer = original.layer;
			copy.active = original.active;
			copy.transform.parent = parent;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			copy.transform.localScale = original.transform.localScale;
			copies[original] = copy;
			foreach (Component component in original.components)
			{
				copies[component] = component is Transform ? copy.transform : copy.AddComponent(component.GetType());
			}
			foreach (Transform child in original.transform.children)
			{
				Copy(child.gameObject, copy.transform, copies);
			}
			return copy;
		}

		static object Map(object value, Dictionary<object, object> copies)
		{
			object copy;
			if (value is Object && copies.TryGetValue(value, out copy))
				return copy;
			Array array = value as Array;
			if (array == null)
				return value;
			array = (Array)array.Clone();
			for (int i = 0; i < array.Length; i++)
			{
				array.SetValue(Map(array.GetValue(i), copies), i);
			}
			return array;
		}

		public static void Destroy(Object obj)
		{
			// Unity destroys any Object passed in, for example removing just one component. Here
			// the cast means only a GameObject can be destroyed; any other Object throws
			// InvalidCastException.
			Application.doomed.Add((GameObject)obj);
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (Transform root in Application.roots.ToArray())
			{
				Collect(root.gameObject, found);
			}
			return found.ToArray();
		}

		static void Collect<T>(GameObject go, List<T> found) where T : Object
		{
			if (!go.activeInHierarchy)
				return;
			if (go is T)
				found.Add((T)(Object)go);
			foreach (Component component in go.components)
			{
				if (component is T)
					found.Add((T)(Object)component);
			}
			foreach (Transform child in go.transform.children)
			{
				Collect(child.gameObject, found);
			}
		}
	}

	public sealed class GameObject : Object
	{
		/// <summary>
		/// Unity throws when a tag is set that is not defined in its tag list; this field accepts
		/// any string.
		/// </summary>
		public string tag = "Untagged";
		public int layer;
		internal bool active = true;
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = (Transform)AddComponent(typeof(Transform));
			Application.roots.Add(transform);
		}

		public Transform transform { get; private set; }

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public void SetActive(bool value)
		{
			if (active == value)
				return;
			active = value;
			Application.Refresh(this);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		internal Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component component in components)
			{
				if (component is T)
					return (T)component;
			}
			return null;
		}

		public void SendMessage(string methodName)
		{
			foreach (Component component in components.ToArray())
			{
				if (component is MonoBehaviour)
					Application.Call(component, methodName);
			}
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in FindObjectsOfType<GameObject>())
			{
				if (go.name == name)
					return go;
			}
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		internal bool isEnabled = true, awoken, live, started;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value)
					return;
				isEnabled = value;
				Application.Refresh(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time)
		{
			InvokeRepeating(methodName, time, 0);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Application.invokes.Add(new Application.Invocation { owner = this, method = methodName, due = Time.now + time, rate = repeatRate });
		}
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		Vector3 lossyScale
		{
			get
			{
				Vector3 scale = parentTransform == null ? new Vector3(1, 1, 1) : parentTransform.lossyScale;
				return new Vector3(scale.x * localScale.x, scale.y * localScale.y, scale.z * localScale.z);
			}
		}

		public Vector3 position
		{
			get
			{
				if (parentTransform == null)
					return localPosition;
				Vector3 scale = parentTransform.lossyScale;
				return parentTransform.position + parentTransform.rotation * new Vector3(scale.x * localPosition.x, scale.y * localPosition.y, scale.z * localPosition.z);
			}
			set
			{
				if (parentTransform == null)
				{
					localPosition = value;
					return;
				}
				Vector3 scale = parentTransform.lossyScale;
				Vector3 local = Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
				localPosition = new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
			}
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }

		// The list that holds this transform: its parent's children, or the scene's roots.
		internal List<Transform> siblings { get { return parentTransform == null ? Application.roots : parentTransform.children; } }

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				siblings.Remove(this);
				parentTransform = value;
				siblings.Add(this);
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		public Transform FindChild(string name)
		{
			foreach (Transform child in children)
			{
				if (child.name == name)
					return child;
			}
			return null;
		}

		public void LookAt(Transform target)
		{
			rotation = Quaternion.LookRotation(target.position - position);
		}
	}
}
