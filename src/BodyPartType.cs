using UnityEngine;

/// <summary>
/// The parts of the boss's ragdoll.
/// </summary>
public enum BodyPartType
{
	Head = 0,
	Body,
	LeftHand,
	RightHand,
	LeftFoot,
	RightFoot,
	DestructableHead,
}
