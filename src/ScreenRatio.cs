/*
 * Three screen aspect classes numbered 0–2 in declaration order.
 */
using UnityEngine;

public enum ScreenRatio
{
	iPhoneNarrow = 0, // 3:2
	iPhoneWide, // 16:9
	iPad, // 4:3
}
