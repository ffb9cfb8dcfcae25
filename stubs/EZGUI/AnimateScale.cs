// Stand-in for EZ GUI's AnimateScale: eases an object's local scale.
using UnityEngine;

public class AnimateScale : EZAnimation
{
	Vector3 start;
	Vector3 end;

	// To: from its scale to dest. By: from its scale to that scale multiplied by dest, axis by axis.
	public static AnimateScale Do(GameObject sub, ANIM_MODE mode, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
	{
		Vector3 current = sub.transform.localScale;
		return Do(sub, mode, current, mode == ANIM_MODE.By ? new Vector3(current.x * dest.x, current.y * dest.y, current.z * dest.z) : dest, interp, dur, delay, startDel, del);
	}

	// FromTo: set to start, then to dest.
	public static AnimateScale Do(GameObject sub, ANIM_MODE mode, Vector3 start, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
	{
		AnimateScale anim = new AnimateScale();
		anim.start = start;
		anim.end = dest;
		if (mode == ANIM_MODE.FromTo)
			sub.transform.localScale = start;
		anim.Begin(sub, interp, dur, delay, startDel, del);
		return anim;
	}

	protected override void Apply(float time)
	{
		subject.transform.localScale = Interpolate(time, start, end - start);
	}

	protected override void ApplyEnd()
	{
		subject.transform.localScale = end;
	}
}
