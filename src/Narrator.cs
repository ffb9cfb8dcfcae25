using UnityEngine;
using System.Collections;

/// <summary>
/// The HUD's narrator: a bubble that tells the player a short tutorial line or notification, and
/// the highlights that point at HUD icons until the player has used them.
/// </summary>
public class Narrator : MonoBehaviour {

	public GameObject messageBubbleGO;
	public SpriteText messageText;
	
	public GameObject newBossIconHighlight;
	public GameObject weaponCustomizationIconHighlight;
	public GameObject scratchCardIconHighlight;
	
	private const float MESSAGE_SHOW_TIME = 3f;
	
	void Start()
	{
		messageBubbleGO.SetActive(false);
	}
	
	/// <summary>
	/// A new message replaces the one shown and restarts the timer.
	/// </summary>
	public void PlayMessage(NarratorMessageID iNarratorMessageID)
	{
		messageText.Text = string.Empty;
		GameModel.instance.fontModel.SetDefaultMyriadFont(messageText);
		messageText.Text = Localization.GetLocalizedString(GetMessageText(iNarratorMessageID));
		messageBubbleGO.SetActive(true);
		
		StopCoroutine("HideMessageSoon");
		StartCoroutine("HideMessageSoon");
	}
	
	/// <summary>
	/// The English line of a message; Localization gives it in the player's language.
	/// </summary>
	private string GetMessageText(NarratorMessageID iNarratorMessageID)
	{
		switch(iNarratorMessageID)
		{
		case NarratorMessageID.IntroAimWeapon:
			return "Drag to aim, let go to throw!";
		case NarratorMessageID.IntroGuns:
			return "Tap the boss to shoot!";
		case NarratorMessageID.IntroPlates:
			return "Tap to throw it at the boss!";
		case NarratorMessageID.IntroGrenade:
			return "Tap to throw it, then watch it blow!";
		case NarratorMessageID.IntroExactoKnife:
			return "Swipe across the boss to cut him!";
		case NarratorMessageID.IntroSilverBlade:
			return "Swipe to swing it!";
		case NarratorMessageID.IntroFPSWeapon:
			return "Tap to throw!";
		case NarratorMessageID.IntroSlashWeapon:
			return "Swipe across the boss!";
		case NarratorMessageID.IntroMeleeWeapon:
			return "Drag it into the boss!";
		case NarratorMessageID.IntroTapAndHold:
			return "Tap and hold!";
		case NarratorMessageID.IntroTapToCreate:
			return "Tap to make one!";
		case NarratorMessageID.NotificationWeaponAssembled:
			return "Your weapon is ready!";
		case NarratorMessageID.NotificationStageAssembled:
			return "Your stage has arrived!";
		case NarratorMessageID.InstantBattle1:
			return "Instant battle! Knock him out for diamonds!";
		case NarratorMessageID.InstantBattle2a:
			return "You won the instant battle! Enjoy your diamonds!";
		}
		return iNarratorMessageID.ToString();
	}
	
	private IEnumerator HideMessageSoon()
	{
		yield return new WaitForSeconds(MESSAGE_SHOW_TIME);
		messageBubbleGO.SetActive(false);
	}
	
	public void UnHighlightNewBossIcon()
	{
		newBossIconHighlight.SetActive(false);
	}
	
	public void UnHighlightWeaponCustomizationIcon()
	{
		weaponCustomizationIconHighlight.SetActive(false);
	}
	
	public void UnHighlightScratchCardIcon()
	{
		scratchCardIconHighlight.SetActive(false);
	}
}
