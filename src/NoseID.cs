/*
 * Nose identifiers: None is 0, and Nose1 through Nose11 take the values 1 to 11.
 */
using UnityEngine;

public enum NoseID
{
	None = 0,
	Nose1,
	Nose2,
	Nose3,
	Nose4,
	Nose5,
	Nose6,
	Nose7,
	Nose8,
	Nose9,
	Nose10,
	Nose11,
}
