/*
 * Applies the current language's font definition and material to a SpriteText. Every public setter
 * forwards to SetLanguageFont, so all label kinds get the same font for a given language; the
 * separate names only give each kind of label its own entry point. The language is read when a
 * setter runs, so a label keeps its font until a setter is called again, as
 * BossMenuItemScript.UpdateLanguage does after a language change.
 */
using UnityEngine;

/// <summary>
/// Gives each label the font of the current language: the Latin languages share Myriad, while
/// the Chinese, Japanese and Korean texts need fonts that hold their characters. The fonts are
/// indexed by Language.
/// </summary>
public class FontModel : MonoBehaviour {

	/// <summary>
	/// Both arrays are indexed by (int)Language, so entry i of each must belong to the same
	/// language. Values set in the inspector replace these, and a language number at or past an
	/// array's length throws IndexOutOfRangeException.
	/// </summary>
	public TextAsset[] fontDefs = new TextAsset[GHConst.LANGUAGE_COUNT];
	public Material[] fontMaterials = new Material[GHConst.LANGUAGE_COUNT];

	private void SetLanguageFont(SpriteText iText){
		int language = (int)GameModel.language;
		iText.SetFont(fontDefs[language], fontMaterials[language]);
	}

	/// <summary>
	/// Like every setter here, this gives the current language's font, not a fixed one.
	/// </summary>
	public void SetDefaultMyriadFont(SpriteText iText){
		SetLanguageFont(iText);
	}

	public void SetAlertPanelTitleFont(SpriteText iText){
		SetLanguageFont(iText);
	}

	public void SetAlertPanelDescriptionFont(SpriteText iText){
		SetLanguageFont(iText);
	}

	public void SetAlertPanelOkayFont(SpriteText iText){
		SetLanguageFont(iText);
	}

	public void SetBossCustomizationBuyFont(SpriteText iText){
		SetLanguageFont(iText);
	}

	public void SetBossCustomizationLockedFont(SpriteText iText){
		SetLanguageFont(iText);
	}

	public void SetBossCustomizationNameFont(SpriteText iText){
		SetLanguageFont(iText);
	}

	public void SetHUDBossIconFont(SpriteText iText){
		SetLanguageFont(iText);
	}

	public void SetHUDMultiplierDescriptionFont(SpriteText iText){
		SetLanguageFont(iText);
	}

	public void SetHUDStageNameFont(SpriteText iText){
		SetLanguageFont(iText);
	}

	public void SetInventoryPanelTitleFont(SpriteText iText){
		SetLanguageFont(iText);
	}

	public void SetInventoryPanelBuySellFont(SpriteText iText){
		SetLanguageFont(iText);
	}

	public void SetLevelUpPanelBonusLabelFont(SpriteText iText){
		SetLanguageFont(iText);
	}

	public void SetLevelUpPanelCongratulationFont(SpriteText iText){
		SetLanguageFont(iText);
	}

	public void SetLevelUpPanelRankFont(SpriteText iText){
		SetLanguageFont(iText);
	}

	public void SetNewBossFont(SpriteText iText){
		SetLanguageFont(iText);
	}

	public void SetObjectiveSecretStageFont(SpriteText iText){
		SetLanguageFont(iText);
	}

	public void SetOptionPanelTitleFont(SpriteText iText){
		SetLanguageFont(iText);
	}

	public void SetOptionPanelRateTextFont(SpriteText iText){
		SetLanguageFont(iText);
	}

	public void SetOptionPanelPushNotificationTextFont(SpriteText iText){
		SetLanguageFont(iText);
	}

	public void SetWeaponCustomizationFREEFont(SpriteText iText){
		SetLanguageFont(iText);
	}

	public void SetWeaponCustomizationPaintFont(SpriteText iText){
		SetLanguageFont(iText);
	}

	public void SetWeaponCustomizationWeaponNotEditableFont(SpriteText iText){
		SetLanguageFont(iText);
	}

}
