// Stands in for the Unity engine: its scene objects and their components.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class GameObject {
		public string name;
		public bool activeSelf = true;
		public Transform transform;
		internal List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		/// <summary>
		/// Returns inactive objects too, unlike Unity's GameObject.Find, which returns only active
		/// ones.
		/// </summary>
		public static GameObject Find(string name) => Engine.objects.Find(o => o.name == name);

		public void SetActive(bool value) => activeSelf = value;

		public T AddComponent<T>() where T : Component, new() {
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

		public T GetComponentInChildren<T>() where T : Component =>
			GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
	}

	public class Component {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
	}

	public class Transform : Component {
		public Vector3 position;
		internal List<Transform> children = new List<Transform>();
		/// <summary>
		/// Unlike Unity, this neither removes the child from an earlier parent nor makes its
		/// position local to the new one.
		/// </summary>
		public void SetParent(Transform parent) => parent.children.Add(this);
	}

	public class MonoBehaviour : Component {
		internal bool started;
		public void StartCoroutine(IEnumerator routine) => Engine.Step(new Engine.Routine(this, routine));
		public void StopAllCoroutines() => Engine.routines.RemoveAll(r => r.owner == this);
	}

	public class Rigidbody2D : Component {
		public Vector2 velocity;
	}

	public class Collider2D : Component {
		public bool isTrigger;
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = new Vector2(1, 1);
	}

	public class SpriteRenderer : Component {
		public Color color = Color.white;
	}

	public class AudioClip {
		public string name;
		public float length;
		// Only a name and a length: the clip holds no audio data.
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
			new AudioClip { name = name, length = (float)lengthSamples / frequency };
	}

	public class AudioSource : Component {
		public AudioClip clip;
		public bool mute;
		public void Play() => Engine.sounds.Add(clip == null ? gameObject.name : gameObject.name + " " + clip.name);
	}

	public class Animator : Component {
		public string lastPlayed;
		public void Play(string stateName) => lastPlayed = stateName;
	}
}

namespace UnityEngine.UI {
	public class Text : Component {
		public string text = "";
		public Color color = Color.black;
	}
}
