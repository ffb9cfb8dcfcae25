// Stand-in for EZ GUI's EZAnimator: the one object that steps every running EZAnimation each frame, on
// unscaled time (UI animations keep their pace when the game is slowed).
using System.Collections.Generic;
using UnityEngine;

public class EZAnimator : MonoBehaviour
{
	static EZAnimator s_Instance;
	List<EZAnimation> animations = new List<EZAnimation>();

	public static EZAnimator instance
	{
		get
		{
			if (s_Instance == null)
			{
				GameObject go = new GameObject("EZAnimator");
				s_Instance = go.AddComponent<EZAnimator>();
				DontDestroyOnLoad(go);
			}
			return s_Instance;
		}
	}

	internal void AddAnimation(EZAnimation anim)
	{
		animations.Add(anim);
	}

	void Update()
	{
		foreach (EZAnimation anim in animations.ToArray())
			if (!anim.Step(Time.unscaledDeltaTime))
				animations.Remove(anim);
	}
}
