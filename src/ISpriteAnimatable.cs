/*
 * Animatable sprite contract: StepAnim takes a time value and returns a bool, and prev/next chain
 * implementers into a list.
 */
using UnityEngine;

public interface ISpriteAnimatable
{
	bool StepAnim(float time);
	
	ISpriteAnimatable prev
	{
		get;
		set;
	}
	
	ISpriteAnimatable next
	{
		get;
		set;
	}
}
