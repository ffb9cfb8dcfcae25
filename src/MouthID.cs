/*
 * Mouth identifiers: None is 0, then JoeMouth is 1 and the entries continue up to Mouth10 at 10.
 */
using UnityEngine;

public enum MouthID
{
	None = 0,
	JoeMouth,
	Mouth2,
	Mouth3,
	Mouth4,
	Mouth5,
	Mouth6,
	Mouth7,
	Mouth8,
	Mouth9,
	Mouth10,
}
