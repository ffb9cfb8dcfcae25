/*
 * Draws the player's multiplier percentage as a bar whose length and colours repeat in tiers of
 * 100%. It draws once on Start from PlayerInfo. After that it redraws on each multiplier update
 * event and plays an effect when the value rises. It also relabels itself on language change. Both
 * static events are unsubscribed in OnDestroy.
 */
using UnityEngine;

public class MultiplierBarScript : MonoBehaviour {
	public Color bluegray = new Color( 0.0f, 0.0f, 0.0f);
	public Color green = new Color	(0, 1, 0.0f);
	public Color orange = new Color	(1, 0, 0.0f);
	public Color red = new Color	(1, 0, 0.0f);
	
	public tk2dSprite backBar, backBarLeft, backBarRight;
	public tk2dSprite frontBar, frontBarLeft, frontBarRight;
	
	public SpriteText percentageText;
	public SpriteText descriptionText;
	
	public GameObject increaseMultiplierPrefab;
	
	public float maxBarWidth = 100;
	
	/// <summary>
	/// Every UpdateBar call overwrites this. The update handler compares the new value with it to
	/// decide whether the percentage rose.
	/// </summary>
	protected int previousPercentage = 9001;

	// Use this for initialization
	void Start () {
		int multiplierPercentage = GameModel.instance.playerModel.playerInfo.GetMultiplierAsInt();
		UpdateBar(multiplierPercentage);
		
		PlayerInfo.updateMultiplierDelegate += UpdateMultiplierHandler;
		
		UpdateDescriptionText(GameModel.language);
		GameModel.changedLanguageDelegate += UpdateDescriptionText;
	}
	
	void OnDestroy () {
		// The delegates are static, so they must be removed here; otherwise they would keep
		// calling into a destroyed bar.
		PlayerInfo.updateMultiplierDelegate -= UpdateMultiplierHandler;
		GameModel.changedLanguageDelegate -= UpdateDescriptionText;
	}
	
	
	void UpdateMultiplierHandler(double newMultiplier, int percentage)
	{
		UpdateBar(percentage, percentage > previousPercentage);
	}
	
	
	protected void UpdateBar(int percentage)
	{
		UpdateBar(percentage, false);
	}
	
	protected void UpdateBar(int percentage, bool playEffect)
	{
		previousPercentage = percentage;
		Vector3 scale;
		
		if(backBar != null)
		{
			scale = backBar.scale;
			scale.x = maxBarWidth;
			backBar.scale = scale;
		}
		
		if(frontBar != null)
		{
			scale = frontBar.scale;
			// The front bar shows the part inside the current 100% tier. With maxBarWidth 100, 150
			// gives 50 and exactly 100 gives full width. 200 and 300 give zero width, because the
			// special case covers only 100.
			scale.x = percentage == 100 ? maxBarWidth : (percentage % 100) / 100f * maxBarWidth;
			frontBar.scale = scale;
		}
		
		if(percentageText != null)
		{
			percentageText.Text = string.Empty + percentage + "%";
		}

		// Tiers: 0–100 uses bluegray back with green front, 101–200 green with orange, 201–300
		// orange with red. Exact 100 and 200 fall into the lower tier through the explicit checks.
		// Above 300 the previous colours stay.
		if(percentage / 100 == 0 || percentage == 100)
		{
			if(backBar != null)
				backBar.color = bluegray;
			if(backBarLeft != null)
				backBarLeft.color = bluegray;
			if(backBarRight != null)
				backBarRight.color = bluegray;
			
			if(frontBar != null)
				frontBar.color = green;
			if(frontBarLeft != null)
				frontBarLeft.color = green;
			if(frontBarRight != null)
				frontBarRight.color = green;
		}
		else if(percentage / 100 == 1 || percentage == 200)
		{
			if(backBar != null)
				backBar.color = green;
			if(backBarLeft != null)
				backBarLeft.color = green;
			if(backBarRight != null)
				backBarRight.color = green;

			if(frontBar != null)
				frontBar.color = orange;
			if(frontBarLeft != null)
				frontBarLeft.color = orange;
			if(frontBarRight != null)
				frontBarRight.color = orange;
		}
		else if(percentage / 100 == 2 || percentage == 300)
		{
			if(backBar != null)
				backBar.color = orange;
			if(backBarLeft != null)
				backBarLeft.color = orange;
			if(backBarRight != null)
				backBarRight.color = orange;

			if(frontBar != null)
				frontBar.color = red;
			if(frontBarLeft != null)
				frontBarLeft.color = red;
			if(frontBarRight != null)
				frontBarRight.color = red;
		}
		
		// The right end cap is made fully transparent unless the percentage is a nonzero multiple
		// of 100, so it appears only when the front bar is at a tier boundary.
		if(percentage % 100 != 0 || percentage == 0)
		{
			if(frontBarRight != null)
				frontBarRight.color = Vector4.zero;
		}
		
		
		// The effect needs a rise, an assigned prefab and a player level at least the multiplier
		// display threshold.
		if(playEffect && increaseMultiplierPrefab != null && GameModel.instance.playerModel.playerInfo.GetLevel() >= GHConst.LEVEL_TO_BE_SHOWN_MULTIPLIER )
		{
			PlayScene.instance.InstantiateManagedGO(increaseMultiplierPrefab, gameObject.transform.position, Quaternion.identity);
		}
	}
	
	/// <summary>
	/// Also called once from Start with the current language, so the label is set before any
	/// language change.
	/// </summary>
	void UpdateDescriptionText(Language lang)
	{
		SetFont();
		if(descriptionText != null)
		{
			descriptionText.Text = "x " + Localization.GetLocalizedString(SID.Multiplier);
		}
	}
	
	private void SetFont()
	{
		FontModel f = GameModel.instance.fontModel;
		f.SetHUDMultiplierDescriptionFont(descriptionText);
	}

}
