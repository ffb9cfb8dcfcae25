// Stand-in for EZ GUI's EZAnimation: the base of its animations (position, scale, rotation), with the
// easing interpolators. An animation waits its delay, then eases its subject from start to end over its
// duration, stepped by the EZAnimator.
using UnityEngine;

public abstract class EZAnimation
{
	public enum ANIM_MODE
	{
		To,
		FromTo,
		By
	}

	public enum EASING_TYPE
	{
		Linear,
		ExponentialIn,
		ExponentialOut,
		Spring
	}

	public delegate void CompletionDelegate(EZAnimation anim);

	// The value at time (0..duration) of a change by delta from start.
	public delegate float Interpolator(float time, float start, float delta, float duration);

	protected GameObject subject;
	protected Interpolator interpolator;
	protected float duration;
	float wait;
	float timeElapsed;
	bool running;
	CompletionDelegate startDelegate;
	CompletionDelegate completedDelegate;

	protected void Begin(GameObject sub, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
	{
		subject = sub;
		interpolator = interp;
		duration = dur;
		wait = delay;
		startDelegate = startDel;
		completedDelegate = del;
		EZAnimator.instance.AddAnimation(this);
	}

	// Advances the animation by timeDelta seconds; false once it has ended (or its subject is gone).
	internal bool Step(float timeDelta)
	{
		if (subject == null)
			return false;
		if (wait > 0f)
		{
			wait -= timeDelta;
			if (wait > 0f)
				return true;
			timeDelta = -wait;
			wait = 0f;
		}
		if (!running)
		{
			running = true;
			if (startDelegate != null)
				startDelegate(this);
		}
		timeElapsed += timeDelta;
		if (timeElapsed >= duration)
		{
			ApplyEnd();
			if (completedDelegate != null)
				completedDelegate(this);
			return false;
		}
		Apply(timeElapsed);
		return true;
	}

	protected abstract void Apply(float time);
	protected abstract void ApplyEnd();

	protected Vector3 Interpolate(float time, Vector3 start, Vector3 delta)
	{
		return new Vector3(
			interpolator(time, start.x, delta.x, duration),
			interpolator(time, start.y, delta.y, duration),
			interpolator(time, start.z, delta.z, duration));
	}

	public static Interpolator GetInterpolator(EASING_TYPE type)
	{
		switch (type)
		{
			case EASING_TYPE.ExponentialIn:
				return exponentialIn;
			case EASING_TYPE.ExponentialOut:
				return exponentialOut;
			case EASING_TYPE.Spring:
				return spring;
			default:
				return linear;
		}
	}

	public static float linear(float time, float start, float delta, float duration)
	{
		return delta * time / duration + start;
	}

	public static float exponentialIn(float time, float start, float delta, float duration)
	{
		return delta * System.MathF.Pow(2f, 10f * (time / duration - 1f)) + start;
	}

	public static float exponentialOut(float time, float start, float delta, float duration)
	{
		return delta * (-System.MathF.Pow(2f, -10f * time / duration) + 1f) + start;
	}

	public static float spring(float time, float start, float delta, float duration)
	{
		float t = Mathf.Clamp01(time / duration);
		t = (Mathf.Sin(t * Mathf.PI * (0.2f + 2.5f * t * t * t)) * System.MathF.Pow(1f - t, 2.2f) + t) * (1f + (1.2f * (1f - t)));
		return start + delta * t;
	}
}
