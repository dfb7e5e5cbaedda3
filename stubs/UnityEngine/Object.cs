// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, MonoBehaviour,
// Transform): components on GameObjects, with Unity's life cycle of event methods found by name.
// Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;

		/// <summary>Copies a GameObject with copies of its components and their field values.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			var source = (GameObject)original;
			var copy = new GameObject(source.name + "(Clone)") { layer = source.layer };
			copy.SetActive(false);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (var component in source.components.Where(c => !(c is Transform))) {
				// A shallow copy: lists and other reference fields stay shared with the original,
				// where Unity's Instantiate gives the copy its own serialized lists.
				copy.Attach(component.Copy());
			}
			copy.SetActive(source.activeSelf);
			return copy;
		}

		public static void Destroy(Object obj) {
			var gameObject = (GameObject)obj;
			// Takes effect at once and calls OnDisable but no OnDestroy, where Unity destroys at
			// the end of the frame and calls OnDestroy.
			gameObject.SetActive(false);
			Host.objects.Remove(gameObject);
		}

		public static void DontDestroyOnLoad(Object target) {
			((target as Component)?.gameObject ?? (GameObject)target).kept = true;
		}
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;
		public int layer;
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; }
		public GameObject gameObject => this;

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Host.objects.Add(this);
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type) => Attach((Component)Activator.CreateInstance(type));

		internal Component Attach(Component component) {
			component.gameObject = this;
			components.Add(component);
			if (activeSelf) (component as MonoBehaviour)?.Wake();
			return component;
		}

		/// <summary>Awake runs at the first activation, OnDisable at each deactivation.</summary>
		public void SetActive(bool value) {
			if (value == activeSelf) return;
			activeSelf = value;
			foreach (var behaviour in components.OfType<MonoBehaviour>().ToList()) {
				// No OnEnable is called here, unlike Unity, which calls it at each activation.
				if (value) behaviour.Wake();
				else if (behaviour.awoken) behaviour.Call("OnDisable");
			}
		}

		public void SendMessage(string methodName, object value = null) {
			bool received = false;
			foreach (var behaviour in components.OfType<MonoBehaviour>().ToList()) {
				received |= behaviour.Call(methodName, value);
			}
			if (!received) Debug.Log("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public AudioSource audio => GetComponent<AudioSource>();

		public T GetComponent<T>() => gameObject.GetComponent<T>();

		internal Component Copy() {
			var copy = (Component)MemberwiseClone();
			if (copy is MonoBehaviour behaviour) behaviour.awoken = behaviour.started = false;
			return copy;
		}
	}

	public class Transform : Component {
		public Vector3 position { get; set; }
		public Quaternion rotation { get; set; }
	}

	public class MonoBehaviour : Component {
		internal bool awoken, started;

		internal void Wake() {
			if (awoken) return;
			awoken = true;
			Call("Awake");
		}

		/// <summary>Calls the named method, public or private, as Unity calls event methods.</summary>
		internal bool Call(string methodName, object value = null) {
			var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null) return false;
			var arguments = method.GetParameters().Length == 0 ? null : new[] { value };
			method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, arguments, null);
			return true;
		}

		/// <summary>Runs to the first yield now, then one step a frame.</summary>
		public void StartCoroutine(IEnumerator routine) {
			if (routine.MoveNext()) Host.coroutines.Add(routine);
		}

		public void Invoke(string methodName, float time) {
			Host.invokes.Add((this, methodName, Host.time + time));
		}
	}
}
