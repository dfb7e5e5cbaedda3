// Stand-in for Unity's player: the frame loop, scene loading, time, input, the screen and the
// console log. The program that plays Unity's part registers the scenes and calls Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public static class Host {
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<IEnumerator> coroutines = new List<IEnumerator>();
		internal static readonly List<(MonoBehaviour target, string methodName, double due)> invokes =
			new List<(MonoBehaviour, string, double)>();
		internal static double time;
		internal static string pendingScene;
		public static bool quit { get; private set; }

		public static void Boot(string firstScene) {
			quit = false;
			time = 0;
			Time.timeScale = 1f;
			Load(firstScene);
		}

		/// <summary>One frame of 1/60 s: Starts, Updates, coroutine steps, due Invokes, then a
		/// pending scene load.</summary>
		public static void Frame() {
			// Each frame lasts 1/60 s scaled by timeScale, whatever the wall clock does, unlike
			// Unity, whose frame times vary.
			Time.deltaTime = Time.timeScale / 60f;
			time += Time.deltaTime;
			var behaviours = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
			foreach (var behaviour in behaviours.Where(b => !b.started)) {
				if (behaviour.gameObject.activeSelf) {
					behaviour.started = true;
					behaviour.Call("Start");
				}
			}
			foreach (var behaviour in behaviours) {
				if (behaviour.gameObject.activeSelf && behaviour.started) behaviour.Call("Update");
			}
			foreach (var routine in coroutines.ToList()) {
				if (!routine.MoveNext()) coroutines.Remove(routine);
			}
			foreach (var invoke in invokes.Where(i => i.due <= time).ToList()) {
				invokes.Remove(invoke);
				invoke.target.Call(invoke.methodName);
			}
			Input.touches.Clear();
			Input.keysDown.Clear();
			var scene = pendingScene;
			pendingScene = null;
			if (scene != null) Load(scene);
		}

		static void Load(string scene) {
			foreach (var gameObject in objects.Where(o => !o.kept).ToList()) {
				Object.Destroy(gameObject);
			}
			scenes[scene]();
		}

		internal static void Quit() {
			foreach (var gameObject in objects.ToList()) {
				Object.Destroy(gameObject);
			}
			coroutines.Clear();
			invokes.Clear();
			pendingScene = null;
			quit = true;
		}
	}

	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1f;
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application {
		public static int targetFrameRate;
		/// <summary>
		/// Always reachable here, where Unity reports the device's network.
		/// </summary>
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static void LoadLevel(string name) {
			Host.pendingScene = name;
		}

		public static void Quit() {
			Host.Quit();
		}
	}

	public enum KeyCode { Escape }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public TouchPhase phase;
		public Vector2 position;
		public Vector2 deltaPosition;
	}

	/// <summary>The touches and keys of the current frame, set by the host.</summary>
	public static class Input {
		public static readonly List<Touch> touches = new List<Touch>();
		public static readonly List<KeyCode> keysDown = new List<KeyCode>();
		public static int touchCount => touches.Count;

		public static Touch GetTouch(int index) => touches[index];

		public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
	}

	public static class Screen {
		/// <summary>
		/// A fixed width, where Unity gives the real screen's.
		/// </summary>
		public static int width = 800;
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}
	}
}
