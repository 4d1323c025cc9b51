// Stands in for the Unity engine: the host's side, which runs the scene's frames of fixed game time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		internal record Routine(MonoBehaviour owner, IEnumerator steps) {
			public int due;
		}

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Routine> routines = new List<Routine>();
		static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
		// Each AudioSource.Play() since the host last cleared it: the source's name and its clip's.
		public static List<string> sounds = new List<string>();

		public static void Reset() {
			objects.Clear();
			routines.Clear();
			touching.Clear();
			sounds.Clear();
			Input.Release();
			Time.frameCount = 0;
			Application.quitCalled = false;
		}

		// One frame: each new behaviour's Start, the physics step with its trigger messages, every
		// Update, then the coroutines that are due.
		public static void Frame() {
			Time.frameCount++;
			List<MonoBehaviour> behaviours = Active<MonoBehaviour>().ToList();
			foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started)) {
				behaviour.started = true;
				Send(behaviour, "Start");
			}
			Physics();
			foreach (MonoBehaviour behaviour in behaviours)
				Send(behaviour, "Update");
			foreach (Routine routine in routines.Where(r => r.due <= Time.frameCount).ToList())
				if (routines.Remove(routine))
					Step(routine);
			Input.down.Clear();
		}

		// Runs a coroutine to its next yield and sets the frame it resumes in.
		internal static void Step(Routine routine) {
			if (!routine.steps.MoveNext())
				return;
			int frames = 1;
			if (routine.steps.Current is WaitForSeconds wait)
				frames = Math.Max(1, (int)Math.Ceiling(wait.seconds / Time.fixedDeltaTime - 0.001));
			routine.due = Time.frameCount + frames;
			routines.Add(routine);
		}

		static IEnumerable<T> Active<T>() => objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<T>();

		static void Physics() {
			foreach (Rigidbody2D body in Active<Rigidbody2D>()) {
				Vector3 p = body.transform.position;
				body.transform.position = new Vector3(p.x + body.velocity.x * Time.fixedDeltaTime, p.y + body.velocity.y * Time.fixedDeltaTime, p.z);
			}
			List<BoxCollider2D> boxes = Active<BoxCollider2D>().ToList();
			for (int i = 0; i < boxes.Count; i++)
				for (int j = i + 1; j < boxes.Count; j++) {
					BoxCollider2D a = boxes[i], b = boxes[j];
					if (!a.isTrigger && !b.isTrigger)
						continue;
					Vector3 pa = a.transform.position, pb = b.transform.position;
					bool now = Math.Abs(pa.x - pb.x) < (a.size.x + b.size.x) / 2 && Math.Abs(pa.y - pb.y) < (a.size.y + b.size.y) / 2;
					bool was = now ? !touching.Add((a, b)) : touching.Remove((a, b));
					string message = now ? (was ? "OnTriggerStay2D" : "OnTriggerEnter2D") : (was ? "OnTriggerExit2D" : null);
					if (message == null)
						continue;
					foreach (MonoBehaviour behaviour in a.gameObject.components.OfType<MonoBehaviour>())
						Send(behaviour, message, b);
					foreach (MonoBehaviour behaviour in b.gameObject.components.OfType<MonoBehaviour>())
						Send(behaviour, message, a);
				}
		}

		// Unity calls a script's Start, Update and trigger methods by their names.
		static void Send(MonoBehaviour behaviour, string message, params object[] args) {
			MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null)
				method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
	}
}
