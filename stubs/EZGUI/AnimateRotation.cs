// Stand-in for EZ GUI's AnimateRotation: eases an object's local euler angles.
using UnityEngine;

public class AnimateRotation : EZAnimation
{
	Vector3 start;
	Vector3 end;

	// To: from its angles to dest. By: from its angles turned further by dest.
	public static AnimateRotation Do(GameObject sub, ANIM_MODE mode, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
	{
		Vector3 current = sub.transform.localEulerAngles;
		AnimateRotation anim = new AnimateRotation();
		anim.start = current;
		anim.end = mode == ANIM_MODE.By ? current + dest : dest;
		anim.Begin(sub, interp, dur, delay, startDel, del);
		return anim;
	}

	protected override void Apply(float time)
	{
		subject.transform.localEulerAngles = Interpolate(time, start, end - start);
	}

	protected override void ApplyEnd()
	{
		subject.transform.localEulerAngles = end;
	}
}
