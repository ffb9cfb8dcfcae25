// Stand-in for the engine's Input: touches and the mouse as the host sets them each frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
		public int tapCount { get; set; }
	}

	public static class Input
	{
		static readonly List<Touch> touches = new List<Touch>();
		static bool mouseHeld, mouseDown, mouseUp;

		public static Vector3 mousePosition { get; set; }
		public static bool mousePresent { get; set; }
		public static Vector3 acceleration { get; set; }

		public static int touchCount
		{
			get { return touches.Count; }
		}

		public static Touch GetTouch(int index)
		{
			return touches[index];
		}

		public static bool GetMouseButton(int button)
		{
			return button == 0 && mouseHeld;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && mouseDown;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && mouseUp;
		}

		// The host's part: the touches of the coming frame.
		public static void SetTouches(params Touch[] iTouches)
		{
			touches.Clear();
			touches.AddRange(iTouches);
		}

		// The host's part: the mouse of the coming frame.
		public static void SetMouse(Vector3 position, bool held)
		{
			mouseDown = held && !mouseHeld;
			mouseUp = !held && mouseHeld;
			mouseHeld = held;
			mousePosition = position;
		}

		internal static void EndFrame()
		{
			touches.Clear();
			mouseDown = mouseUp = false;
		}

		internal static void Reset()
		{
			EndFrame();
			mouseHeld = false;
			mousePosition = Vector3.zero;
			acceleration = Vector3.zero;
		}
	}
}
