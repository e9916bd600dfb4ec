// Stand-in for Unity's engine (UnityEngine): Input fed by the host, touches, key codes, Screen.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static List<KeyCode> pending = new List<KeyCode>(), down = new List<KeyCode>();
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		static Queue<Vector2> taps = new Queue<Vector2>();
		static Touch[] now = new Touch[0];
		public static Vector3 acceleration, mousePosition;

		// Host side: a key down during the next frame, an axis value, a tap (Began next frame, Ended the frame after).
		public static void PressKey(KeyCode key) { pending.Add(key); }
		public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
		public static void Tap(Vector2 screenPos) { taps.Enqueue(screenPos); }

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		/// <summary>
		/// An axis that was never set gives 0 here, unlike Unity, which throws for an axis not set
		/// up in its input settings.
		/// </summary>
		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0; }
		public static int touchCount { get { return now.Length; } }
		public static Touch[] touches { get { return (Touch[])now.Clone(); } }
		public static Touch GetTouch(int index) { return now[index]; }

		internal static void BeginFrame()
		{
			down = pending;
			pending = new List<KeyCode>();
			if (now.Length > 0 && now[0].phase == TouchPhase.Began) now = new[] { new Touch { position = now[0].position, phase = TouchPhase.Ended } };
			else if (taps.Count > 0)
			{
				now = new[] { new Touch { position = taps.Dequeue(), phase = TouchPhase.Began } };
				mousePosition = now[0].position;
			}
			else now = new Touch[0];
		}
	}

	public static class Screen
	{
		/// <summary>
		/// These are fixed values here, while Unity reports the real screen size.
		/// </summary>
		public static int width = 1136, height = 640;
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Menu = 319
	}
}
