// Stand-in for EZ GUI's AnimatePosition: eases an object's local position.
using UnityEngine;

public class AnimatePosition : EZAnimation
{
	Vector3 start;
	Vector3 end;

	// To: from where it stands to dest. By: from where it stands by the offset dest.
	public static AnimatePosition Do(GameObject sub, ANIM_MODE mode, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
	{
		Vector3 current = sub.transform.localPosition;
		return Do(sub, mode, current, mode == ANIM_MODE.By ? current + dest : dest, interp, dur, delay, startDel, del);
	}

	// FromTo: put at start, then to dest.
	public static AnimatePosition Do(GameObject sub, ANIM_MODE mode, Vector3 start, Vector3 dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
	{
		AnimatePosition anim = new AnimatePosition();
		anim.start = start;
		anim.end = dest;
		if (mode == ANIM_MODE.FromTo)
			sub.transform.localPosition = start;
		anim.Begin(sub, interp, dur, delay, startDel, del);
		return anim;
	}

	protected override void Apply(float time)
	{
		subject.transform.localPosition = Interpolate(time, start, end - start);
	}

	protected override void ApplyEnd()
	{
		subject.transform.localPosition = end;
	}
}
