// Stand-in for the engine's Input: the touches the host sets each frame; a touch device has no mouse.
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
		public TouchPhase phase { get; set; }
		public int tapCount { get; set; }
	}

	public static class Input
	{
		static readonly List<Touch> touches = new List<Touch>();

		public static Vector3 mousePosition { get; private set; }
		public static bool mousePresent { get; private set; }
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
			return false;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return false;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return false;
		}

		// The host's part: the touches of the coming frame.
		public static void SetTouches(params Touch[] iTouches)
		{
			touches.Clear();
			touches.AddRange(iTouches);
		}

		internal static void EndFrame()
		{
			touches.Clear();
		}

		internal static void Reset()
		{
			EndFrame();
			acceleration = Vector3.zero;
		}
	}
}
