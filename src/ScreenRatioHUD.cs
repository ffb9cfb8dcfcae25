/*
 * Has the same three aspect classes as ScreenRatio with the same values, plus android1_6 at 3.
 */
using UnityEngine;

public enum ScreenRatioHUD
{
	iPhoneNarrow = 0, // 3:2
	iPhoneWide, // 16:9
	iPad, // 4:3
	android1_6, // 800 X 480
}
