// Stands in for the Unity engine: its values, time, keys and the application.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public record struct Color(float r, float g, float b, float a) {
		public static Color white => new Color(1, 1, 1, 1);
		public static Color black => new Color(0, 0, 0, 1);
	}

	public record struct Vector2(float x, float y);

	public record struct Vector3(float x, float y, float z);

	public static class Mathf {
		public static float Round(float f) => (float)Math.Round(f);
	}

	public static class Random {
		static System.Random source = new System.Random();
		public static float value => (float)source.NextDouble();
	}

	public static class Time {
		public static float fixedDeltaTime => 0.02f;
		public static int frameCount { get; internal set; }
		public static float time => frameCount * fixedDeltaTime;
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public class WaitForEndOfFrame {}

	public static class Input {
		static HashSet<string> held = new HashSet<string>();
		internal static HashSet<string> down = new HashSet<string>();

		public static bool GetKey(string name) => held.Contains(name);
		public static bool GetKeyDown(string name) => down.Contains(name);

		// The host holds keys; a key is down only in the first frame after it is pressed.
		public static void Hold(IEnumerable<string> keys) {
			foreach (string key in keys)
				if (held.Add(key))
					down.Add(key);
		}

		public static void Release() {
			held.Clear();
			down.Clear();
		}
	}

	public static class Application {
		public static bool quitCalled { get; internal set; }
		/// <summary>
		/// Only sets a flag, and unlike Unity nothing stops. The host loops check quitCalled
		/// themselves.
		/// </summary>
		public static void Quit() => quitCalled = true;
	}
}
