// Stand-in for the engine's Coroutine: a running IEnumerator, with nested IEnumerators, WaitForSeconds,
// WWW and other coroutines as waits.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly string methodName;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		int resumeFrame;
		float resumeTime;
		object waitingOn;

		internal Coroutine(MonoBehaviour iOwner, IEnumerator iRoutine, string iMethodName)
		{
			owner = iOwner;
			methodName = iMethodName;
			stack.Push(iRoutine);
		}

		bool Ready()
		{
			if (Time.frameCount < resumeFrame || Time.time < resumeTime)
				return false;
			if (waitingOn is WWW && !((WWW)waitingOn).isDone)
				return false;
			if (waitingOn is Coroutine && !((Coroutine)waitingOn).done)
				return false;
			return true;
		}

		internal void Step()
		{
			if (done || !Ready())
				return;
			waitingOn = null;
			resumeTime = 0f;
			while (!done)
			{
				IEnumerator top = stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (System.Exception e)
				{
					Debug.LogException(e);
					done = true;
					return;
				}
				if (!more)
				{
					stack.Pop();
					if (stack.Count == 0)
						done = true;
					continue;
				}
				object yielded = top.Current;
				if (yielded is IEnumerator)
				{
					stack.Push((IEnumerator)yielded);
					continue;
				}
				// Any yielded value other than a nested IEnumerator, WaitForSeconds, WWW or
				// Coroutine just waits one frame here, whereas Unity resumes WaitForEndOfFrame in
				// the same frame and WaitForFixedUpdate after the next physics step.
				resumeFrame = Time.frameCount + 1;
				if (yielded is WaitForSeconds)
					resumeTime = Time.time + ((WaitForSeconds)yielded).seconds;
				else if (yielded is WWW || yielded is Coroutine)
					waitingOn = yielded;
				return;
			}
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float iSeconds)
		{
			seconds = iSeconds;
		}
	}
}
