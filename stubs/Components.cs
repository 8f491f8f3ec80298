// Stand-in for the Unity engine (UnityEngine): camera, physics, animator, audio, art and gizmos.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// A perspective camera looking along its transform's +z, over the whole screen.
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public Rect rect = new Rect(0, 0, 1, 1);
		public float orthographicSize = 5;

		public static Camera main
		{
			get
			{
				foreach (Camera found in FindObjectsOfType<Camera>())
				{
					if (found.gameObject.tag == "MainCamera")
						return found;
				}
				return null;
			}
		}

		public static Camera mainCamera { get { return main; } }

		// The camera-space point under a screen point, screen.z units in front.
		Vector3 Local(Vector3 screen)
		{
			float tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2) * screen.z;
			return new Vector3((screen.x / Screen.width * 2 - 1) * tan * Screen.width / Screen.height, (screen.y / Screen.height * 2 - 1) * tan, screen.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return transform.position + transform.rotation * Local(position);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			position.z = 1;
			return new Ray(transform.position, transform.rotation * Local(position));
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			Vector3 corner = Local(new Vector3(Screen.width, Screen.height, local.z));
			return new Vector3((local.x / corner.x + 1) * Screen.width / 2, (local.y / corner.y + 1) * Screen.height / 2, local.z);
		}
	}

	// A sphere of the given radius about its object.
	public class Collider : Component
	{
		public bool enabled = true;
		public float radius = 0.5f;
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
		{
			hit = new RaycastHit();
			foreach (Collider collider in Object.FindObjectsOfType<Collider>())
			{
				if (!collider.enabled || (layerMask & 1 << collider.gameObject.layer) == 0)
					continue;
				Vector3 toCenter = collider.transform.position - ray.origin;
				float along = Vector3.Dot(toCenter, ray.direction);
				float miss = toCenter.sqrMagnitude - along * along;
				float entry = along - (float)Math.Sqrt(collider.radius * collider.radius - miss);
				if (miss <= collider.radius * collider.radius && entry >= 0 && entry <= distance)
				{
					distance = entry;
					hit.collider = collider;
				}
			}
			return hit.collider != null;
		}
	}

	public static class LayerMask
	{
		// The project's layer names, which the host declares.
		public static string[] names = new string[32];

		public static int NameToLayer(string layerName)
		{
			return Array.IndexOf(names, layerName);
		}
	}

	// Scene data: the state an Animator starts in, the bool that leads into each state, and the
	// state that each clip goes on to when it ends, after its length.
	public class RuntimeAnimatorController
	{
		public string defaultState;
		public Dictionary<string, string> boolStates = new Dictionary<string, string>();
		public Dictionary<string, string> nextStates = new Dictionary<string, string>();
		public Dictionary<string, float> clipLengths = new Dictionary<string, float>();
	}

	public struct AnimatorStateInfo
	{
		public int nameHash;
	}

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		string state;
		float stateTime;
		Dictionary<string, bool> bools;

		/// <summary>
		/// This hash gives different numbers than Unity's StringToHash, so it only matches other
		/// hashes made by this stub.
		/// </summary>
		public static int StringToHash(string name)
		{
			int hash = 17;
			foreach (char c in name)
			{
				hash = hash * 31 + c;
			}
			return hash;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			AnimatorStateInfo info;
			info.nameHash = StringToHash("Base Layer." + state);
			return info;
		}

		public void SetBool(string name, bool value)
		{
			bools[name] = value;
		}

		// As in Unity 4, an Animator that is switched back on starts over from its default state.
		void OnEnable()
		{
			state = runtimeAnimatorController.defaultState;
			stateTime = 0;
			bools = new Dictionary<string, bool>();
		}

		/// <summary>
		/// Unlike Unity, where transitions take time to blend, a set bool or a clip's end changes
		/// the state within a single step.
		/// </summary>
		internal void Step()
		{
			stateTime += Time.deltaTime;
			bool on;
			foreach (KeyValuePair<string, string> pair in runtimeAnimatorController.boolStates)
			{
				if (pair.Value != state && bools.TryGetValue(pair.Key, out on) && on)
				{
					state = pair.Value;
					stateTime = 0;
					return;
				}
			}
			string next;
			if (runtimeAnimatorController.nextStates.TryGetValue(state, out next) && stateTime >= runtimeAnimatorController.clipLengths[state])
			{
				state = next;
				stateTime = 0;
			}
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Component
	{
		public AudioClip clip;

		public void Play()
		{
			PlayOneShot(clip);
		}

		/// <summary>
		/// This prints a line instead of playing sound.
		/// </summary>
		public void PlayOneShot(AudioClip clip)
		{
			Console.WriteLine("sound " + name + " " + clip.name);
		}
	}

	public class Material : Object
	{
	}

	public class Renderer : Component
	{
		public Material material;
	}

	public class Rigidbody : Component
	{
	}

	public static class Gizmos
	{
		public static Color color;

		public static void DrawWireSphere(Vector3 center, float radius)
		{
			Console.WriteLine("gizmo sphere " + center + " " + radius + " " + color);
		}

		public static void DrawLine(Vector3 from, Vector3 to)
		{
			Console.WriteLine("gizmo line " + from + " " + to + " " + color);
		}
	}

	public class ExecuteInEditMode : Attribute
	{
	}

	public class RequireComponent : Attribute
	{
		/// <summary>
		/// Unlike Unity, which adds the required component on AddComponent, this attribute does
		/// nothing here.
		/// </summary>
		public RequireComponent(Type type)
		{
		}
	}

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}

	public class HideInInspector : Attribute
	{
	}
}
