using UnityEngine;

/// <summary>
/// The kinds of weapon customization, each with its own enum: SkinCustomization and
/// StickerCustomization.
/// </summary>
public enum CustomizationType
{
	Skin = 0,
	Sticker,
}
