/*
 * Points each sprite of one ragdoll part at the artwork for a boss's choices. Every setter builds
 * a sprite name from a category, an underscore and the chosen ID, and passes it to
 * GHTool.ChangeSprite. The optional items go through SetPart, which hides the sprite's GameObject
 * when the ID prints as "None". The base sprite has no None case and is always swapped.
 */
using UnityEngine;

/// <summary>
/// One piece of the boss ragdoll. It knows its boss and wears the customization sprites of its
/// part; sprite names follow the menu items: "<Category>_<ID>", and the base "<BossBaseID>_<part>".
/// </summary>
public class BodyPart : MonoBehaviour {

	public BodyPartType bodyPartType;
	public BossScript bossScript;

	public tk2dSprite baseSprite;
	public tk2dSprite clothingSprite;
	public tk2dSprite shoeSprite;

	public tk2dSprite eyeSprite;
	public tk2dSprite eyeBrowSprite;
	public tk2dSprite noseSprite;
	public tk2dSprite mouthSprite;
	public tk2dSprite beardSprite;
	public tk2dSprite hairSprite;
	public tk2dSprite glassesSprite;
	public tk2dSprite hatSprite;

	public void SetBase(BossBaseID iBossBaseID)
	{
		// With base ID B on part type P, this asks for the sprite "B_P".
		GHTool.ChangeSprite(baseSprite, iBossBaseID + "_" + bodyPartType);
	}

	/// <summary>
	/// Only clothing adds the part type to the name, as "Clothing_&lt;ID&gt;_&lt;part&gt;". The
	/// bare ID is passed separately because the None test would never match "None_&lt;part&gt;".
	/// </summary>
	public void SetClothes(ClothingID iClothingID)
	{
		// Each part wears its own piece of the outfit.
		SetPart(clothingSprite, BossCustomizationCategory.Clothing.ToString(), iClothingID + "_" + bodyPartType, iClothingID.ToString());
	}

	public void SetShoes(ShoeID iShoeID)
	{
		SetPart(shoeSprite, BossCustomizationCategory.Shoe.ToString(), iShoeID.ToString(), iShoeID.ToString());
	}

	public void SetEyeCustomization(EyeID iEyeID)
	{
		SetPart(eyeSprite, BossCustomizationCategory.Eye.ToString(), iEyeID.ToString(), iEyeID.ToString());
	}

	public void SetEyeBrowCustomization(EyeID iEyeID)
	{
		// Eyebrows use the literal category "EyeBrow" and take an EyeID, so the brow sprite is
		// "EyeBrow_<EyeID>" and an EyeID of None hides the brow.
		SetPart(eyeBrowSprite, "EyeBrow", iEyeID.ToString(), iEyeID.ToString());
	}

	public void SetNoseCustomization(NoseID iNoseID)
	{
		SetPart(noseSprite, BossCustomizationCategory.Nose.ToString(), iNoseID.ToString(), iNoseID.ToString());
	}

	public void SetMouthCustomization(MouthID iMouthID)
	{
		SetPart(mouthSprite, BossCustomizationCategory.Mouth.ToString(), iMouthID.ToString(), iMouthID.ToString());
	}

	public void SetBeardCustomization(BeardID iBeardID)
	{
		SetPart(beardSprite, BossCustomizationCategory.Beard.ToString(), iBeardID.ToString(), iBeardID.ToString());
	}

	public void SetHairCustomization(HairID iHairID)
	{
		SetPart(hairSprite, BossCustomizationCategory.Hair.ToString(), iHairID.ToString(), iHairID.ToString());
	}

	public void SetGlassesCustomization(GlassesID iGlassesID)
	{
		SetPart(glassesSprite, BossCustomizationCategory.Glasses.ToString(), iGlassesID.ToString(), iGlassesID.ToString());
	}

	public void SetHatCustomization(HatID iHatID)
	{
		SetPart(hatSprite, BossCustomizationCategory.Hat.ToString(), iHatID.ToString(), iHatID.ToString());
	}

	/// <summary>
	/// iIDAsString serves only the None test, so any ID enum whose hidden value prints as "None"
	/// works here.
	/// </summary>
	private void SetPart(tk2dSprite iSprite, string iCategory, string iSpriteSuffix, string iIDAsString)
	{
		// A part set to None is simply not drawn.
		if(iIDAsString == "None")
		{
			iSprite.gameObject.SetActive(false);
		}
		else
		{
			iSprite.gameObject.SetActive(true);
			GHTool.ChangeSprite(iSprite, iCategory + "_" + iSpriteSuffix);
		}
	}
}
