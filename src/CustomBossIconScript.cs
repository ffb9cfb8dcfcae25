using UnityEngine;

/// <summary>
/// A boss face built from the customization sprites of a profile. Sprite names follow the menu
/// items: the base is named after its BossBaseID, the others "<Category>_<ID>".
/// </summary>
public class CustomBossIconScript : MonoBehaviour {

	public tk2dSprite baseSprite;
	public tk2dSprite eyeSprite;
	public tk2dSprite noseSprite;
	public tk2dSprite mouthSprite;
	public tk2dSprite beardSprite;
	public tk2dSprite hairSprite;
	public tk2dSprite glassesSprite;
	public tk2dSprite hatSprite;
	
	public void InitScript(BossCustomizationProfile iBCP)
	{
		GHTool.ChangeSprite(baseSprite, iBCP.bossBaseID.ToString());
		
		SetPart(eyeSprite, BossCustomizationCategory.Eye, iBCP.eyeID.ToString());
		SetPart(noseSprite, BossCustomizationCategory.Nose, iBCP.noseID.ToString());
		SetPart(mouthSprite, BossCustomizationCategory.Mouth, iBCP.mouthID.ToString());
		SetPart(beardSprite, BossCustomizationCategory.Beard, iBCP.beardID.ToString());
		SetPart(hairSprite, BossCustomizationCategory.Hair, iBCP.hairID.ToString());
		SetPart(glassesSprite, BossCustomizationCategory.Glasses, iBCP.glassesID.ToString());
		SetPart(hatSprite, BossCustomizationCategory.Hat, iBCP.hatID.ToString());
	}
	
	private void SetPart(tk2dSprite iSprite, BossCustomizationCategory iCategory, string iIDAsString)
	{
		// A part set to None is simply not drawn.
		if(iIDAsString == "None")
		{
			iSprite.gameObject.SetActive(false);
		}
		else
		{
			iSprite.gameObject.SetActive(true);
			iSprite.SetSprite(iCategory.ToString() + "_" + iIDAsString);
		}
	}
}
