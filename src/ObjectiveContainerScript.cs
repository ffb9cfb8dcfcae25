using UnityEngine;

/// <summary>
/// One objective in the objective panel, in spot 1 to 3. A complete objective shows its collect
/// button; collecting pays the reward and lets the panel shift the containers below it up.
/// </summary>
public class ObjectiveContainerScript : MonoBehaviour {

	public SpriteText descriptionText;
	public SpriteText progressText;
	public SpriteText rewardText;
	public tk2dSprite rewardIcon;
	public tk2dButton collectButton;
	public GameObject completeGO;
	
	private ObjectiveID objectiveID;
	private int spot;
	
	private string DIAMOND_ICON = "menuDiamondIcon";
	private string COIN_ICON = "menuCoinIcon";
	
	public void InitScript(ObjectiveID iObjectiveID, int iSpot)
	{
		objectiveID = iObjectiveID;
		spot = iSpot;
		
		collectButton.viewCamera = HUD.instance.hudCamera;
		collectButton.ButtonPressedEvent += CollectButtonHandler;
		
		ObjectiveInfo.completeObjectiveDelegate += CompleteObjectiveHandler;
		GameModel.changedLanguageDelegate += UpdateLanguage;
		UpdateLanguage(GameModel.language);
	}
	
	public void UpdateSpot(int iSpot)
	{
		spot = iSpot;
	}
	
	private void Refresh()
	{
		ObjectiveInfo info = GameModel.instance.objectiveModel.GetObjectiveInfo(objectiveID);
		
		descriptionText.Text = info.GetDescription();
		progressText.Text = info.currentCount + "/" + info.targetCount;
		rewardText.Text = info.rewardAmount + string.Empty;
		
		if(info.rewardType == RewardType.Diamonds)
		{
			GHTool.ChangeSprite(rewardIcon, DIAMOND_ICON);
		}
		else if(info.rewardType == RewardType.Coins)
		{
			GHTool.ChangeSprite(rewardIcon, COIN_ICON);
		}
		else
		{
			// Other rewards have icons named after their type, for example "HeartIcon".
			GHTool.ChangeSprite(rewardIcon, info.rewardType + "Icon");
		}
		
		bool isComplete = (info.objectiveState == ObjectiveState.Complete);
		collectButton.gameObject.SetActive(isComplete);
		completeGO.SetActive(isComplete);
	}
	
	private void CompleteObjectiveHandler(ObjectiveID iObjectiveID)
	{
		if(iObjectiveID == objectiveID)
		{
			Refresh();
		}
	}
	
	/// <summary>
	/// The panel allows one collection at a time, until its containers have finished moving.
	/// </summary>
	private void CollectButtonHandler(tk2dButton iButton)
	{
		ObjectivePanelScript panel = transform.parent.GetComponent<ObjectivePanelScript>();
		if(panel.CanCollect())
		{
			panel.DenyCollection();
			SoundManager.instance.PlaySound(SoundEnum.soundGetItem);
			GameModel.instance.objectiveModel.CollectObjective(objectiveID);
			panel.ShiftContainers(spot);
			Destroy(gameObject);
		}
	}
	
	void OnDestroy()
	{
		ObjectiveInfo.completeObjectiveDelegate -= CompleteObjectiveHandler;
		GameModel.changedLanguageDelegate -= UpdateLanguage;
	}
	
	private void UpdateLanguage(Language iLanguage)
	{
		descriptionText.Text = string.Empty;
		GameModel.instance.fontModel.SetDefaultMyriadFont(descriptionText);
		Refresh();
	}
}
