using UnityEngine;

/// <summary>
/// One stage in the stage list of the main menu: locked with its coin price, arriving with its
/// timer and speed-up price in diamonds, or unlocked and selectable.
/// </summary>
public class StageMenuItemScript : MonoBehaviour {

	public delegate void StageMenuItemClickedDelegate(StageID iStageID);
	public StageMenuItemClickedDelegate stageMenuItemClickedDelegate;

	public UIButton clickArea;
	public tk2dSprite stageIcon;
	public SpriteText nameText;
	public GameObject lockedGO;
	public GameObject costGO;
	public tk2dSprite costIcon;
	public SpriteText costText;
	public SpriteText timerText;
	public GameObject selectedGO;
	
	private StageInfo info;
	private string DIAMOND_ICON = "menuDiamondIcon";
	private string COIN_ICON = "menuCoinIcon";
	
	public StageID stageID
	{
		get;
		private set;
	}
	
	public void InitScript(StageID iStageID, StageMenuItemClickedDelegate iStageMenuItemClickedDelegate)
	{
		stageID = iStageID;
		info = GameModel.instance.GetStageInfo(iStageID);
		gameObject.name = "Stage_" + iStageID;
		
		// Stage icons are named after the stage, for example "OfficeIcon".
		GHTool.ChangeSprite(stageIcon, iStageID + "Icon");
		SetSelected(false);
		Refresh();
		
		stageMenuItemClickedDelegate += iStageMenuItemClickedDelegate;
		clickArea.AddInputDelegate(StageMenuItemHandler);
		
		GameModel.changedLanguageDelegate += UpdateLanguage;
		UpdateLanguage(GameModel.language);
	}
	
	public void Refresh()
	{
		timerText.Text = string.Empty;
		
		if(info.stageState == StageState.Locked)
		{
			lockedGO.SetActive(true);
			costGO.SetActive(true);
			GHTool.ChangeSprite(costIcon, COIN_ICON);
			costText.Text = info.costCoins + string.Empty;
		}
		else if(info.stageState == StageState.Constructing)
		{
			lockedGO.SetActive(true);
			costGO.SetActive(true);
			GHTool.ChangeSprite(costIcon, DIAMOND_ICON);
			costText.Text = info.GetCostToSpeedUp() + string.Empty;
			timerText.Text = GHTool.ShowTimeSpan(info.GetArrivingTimeLeft());
		}
		else
		{
			lockedGO.SetActive(false);
			costGO.SetActive(false);
		}
	}
	
	/// <summary>
	/// Called each second while the stage arrives; the speed-up price falls with the time left.
	/// </summary>
	public void SetTimer(string iTimer)
	{
		timerText.Text = iTimer;
		costText.Text = info.GetCostToSpeedUp() + string.Empty;
	}
	
	public void SetSelected(bool iIsSelected)
	{
		selectedGO.SetActive(iIsSelected);
	}
	
	private void StageMenuItemHandler(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && stageMenuItemClickedDelegate != null)
		{
			stageMenuItemClickedDelegate(stageID);
		}
	}
	
	void OnDestroy()
	{
		GameModel.changedLanguageDelegate -= UpdateLanguage;
	}
	
	private void UpdateLanguage(Language iLanguage)
	{
		nameText.Text = string.Empty;
		GameModel.instance.fontModel.SetHUDStageNameFont(nameText);
		nameText.Text = info.GetStageName();
	}
}
