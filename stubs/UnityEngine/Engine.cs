// Stand-in for the Unity engine's player loop and scene loading. A host sets Engine.loader, which
// builds a named screen's objects, and runs the frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<GameObject> kept = new List<GameObject>();
		internal static List<Tuple<MonoBehaviour, string, float>> invokes = new List<Tuple<MonoBehaviour, string, float>>();
		internal static string pendingLevel;

		public static Action<string> loader;

		public static IEnumerable<GameObject> Roots { get { return objects.Where(g => g.transform.parent == null).ToList(); } }

		// Start for every behaviour not yet started (and for those that these Starts make), then
		// Update and LateUpdate, the Invokes whose time has come, and a pending level load.
		public static void Frame(float deltaTime) {
			List<MonoBehaviour> fresh;
			while ((fresh = Live().Where(b => !b.started).ToList()).Count > 0) {
				foreach (MonoBehaviour b in fresh.Where(Alive)) {
					b.started = true;
					Call(b, "Start");
				}
			}
			foreach (string message in new[] { "Update", "LateUpdate" })
				foreach (MonoBehaviour b in Live().Where(b => b.started && Alive(b)))
					Call(b, message);
			Time.time += deltaTime;
			foreach (Tuple<MonoBehaviour, string, float> due in invokes.Where(i => i.Item3 <= Time.time + 0.0001f).ToList()) {
				invokes.Remove(due);
				if (!due.Item1.gameObject.destroyed)
					Call(due.Item1, due.Item2);
			}
			if (pendingLevel != null) {
				string level = pendingLevel;
				pendingLevel = null;
				foreach (GameObject go in Roots.Except(kept))
					Object.Destroy(go);
				loader(level);
			}
		}

		static List<MonoBehaviour> Live() {
			return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
		}

		static bool Alive(MonoBehaviour b) {
			return !b.destroyed && !b.gameObject.destroyed && b.enabled && b.gameObject.activeInHierarchy;
		}

		// Calls a method by name, private or inherited too, as the engine's messages do.
		internal static void Call(object target, string methodName, params object[] args) {
			for (Type t = target.GetType(); t != null; t = t.BaseType) {
				MethodInfo m = t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == args.Length);
				if (m != null) {
					m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
					return;
				}
			}
		}
	}
}
