using UnityEngine;

/// <summary>
/// Base of every popup panel: a title, a description, yes and no buttons and the big close button
/// (the dark area around the popup). Each button tells its delegate, then the panel is destroyed.
/// Buttons a panel does not have are left empty.
/// </summary>
public class PanelScript : MonoBehaviour {

	public delegate void PanelButtonPressedDelegate(PanelScript iPanelScript);
	public PanelButtonPressedDelegate yesButtonDelegate;
	public PanelButtonPressedDelegate noButtonDelegate;
	public PanelButtonPressedDelegate closeButtonDelegate;

	public SpriteText title;
	public SpriteText description;
	
	public tk2dButton yesButton;
	public SpriteText yesButtonText;
	public tk2dButton noButton;
	public SpriteText noButtonText;
	
	public tk2dButton bigCloseButton;
	/// <summary>
	/// While false, the big close button does nothing, so a tap around the popup cannot close it.
	/// </summary>
	public bool bigCloseButtonNeedToDestroyPanel = true;
	
	protected virtual void Start()
	{
		Camera hudCamera = HUD.instance.hudCamera;
		tk2dButton[] buttons = gameObject.GetComponentsInChildren<tk2dButton>();
		for(int i = 0; i < buttons.Length; i++)
		{
			buttons[i].viewCamera = hudCamera;
		}
		
		if(yesButton != null)
		{
			yesButton.ButtonPressedEvent += YesButtonHandler;
		}
		if(noButton != null)
		{
			noButton.ButtonPressedEvent += NoButtonHandler;
		}
		if(bigCloseButton != null)
		{
			bigCloseButton.ButtonPressedEvent += BigCloseButtonHandler;
		}
	}
	
	public void SetTitle(string iTitle)
	{
		title.Text = iTitle;
	}
	
	public void SetDescription(string iDescription)
	{
		description.Text = iDescription;
	}
	
	public void SetYesButtonText(string iText)
	{
		yesButtonText.Text = iText;
	}
	
	public void SetNoButtonText(string iText)
	{
		noButtonText.Text = iText;
	}
	
	public void SetTitleAlignCenter()
	{
		SetAlignCenter(title);
	}
	
	public void SetDescriptionAlignCenter()
	{
		SetAlignCenter(description);
	}
	
	private void SetAlignCenter(SpriteText iText)
	{
		Vector3 pos = iText.transform.localPosition;
		pos.x = 0;
		iText.transform.localPosition = pos;
		iText.SetAnchor(SpriteText.Anchor_Pos.Middle_Center);
	}
	
	protected virtual void YesButtonHandler(tk2dButton iButton)
	{
		SoundManager.instance.PlaySound(SoundEnum.soundButtonClick);
		if(yesButtonDelegate != null)
		{
			yesButtonDelegate(this);
		}
		Destroy(gameObject);
	}
	
	protected virtual void NoButtonHandler(tk2dButton iButton)
	{
		SoundManager.instance.PlaySound(SoundEnum.soundButtonClick);
		if(noButtonDelegate != null)
		{
			noButtonDelegate(this);
		}
		Destroy(gameObject);
	}
	
	protected virtual void BigCloseButtonHandler(tk2dButton iButton)
	{
		if(bigCloseButtonNeedToDestroyPanel)
		{
			SoundManager.instance.PlaySound(SoundEnum.soundButtonClick);
			if(closeButtonDelegate != null)
			{
				closeButtonDelegate(this);
			}
			Destroy(gameObject);
		}
	}
}
