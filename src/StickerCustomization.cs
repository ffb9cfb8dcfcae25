/*
 * Sticker customization choices: none is 0 and HappyFace is explicitly 1.
 */
using UnityEngine;

public enum StickerCustomization 
{
	none = 0,
	
	HappyFace = 1,
}
