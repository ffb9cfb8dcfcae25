/*
 * Builds and runs the objectives panel: up to three objective containers placed at three anchors,
 * a progress bar for collected objectives, a row of prestige icons, and localized labels. Start
 * reads the cached objective model, fills the slots and decides whether the progress bar shows.
 * When an objective is collected, ShiftContainers moves later containers forward and spawns the
 * newest objective into spot 3. The canCollect flag is cleared through DenyCollection and set
 * again only after the 0.6 second move animation ends. Closing destroys the whole panel, and
 * OnDestroy detaches the language and close handlers.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class ObjectivePanelScript : MonoBehaviour { 
	public SpriteText	title;
	public tk2dButton	closeButton;
	public tk2dButton   darkScreenButton;
	
	public GameObject 	objectiveContainer;
	public Transform	positionA;
	public Transform	positionB;
	public Transform	positionC;

	public SpriteText	collectedCount;
	public SpriteText	collectedLabel;
	
	private ObjectiveModel	objectiveModel;
	
	public GameObject 	progressBarContainer;
	public tk2dSprite	progressBarLeftSprite;
	public tk2dSprite	progressBarRightSpriteSprite;
	public tk2dSprite	progressBarCenterSprite;
	/// <summary>
	/// X scale of the center bar sprite when the bar is full; partial fill multiplies it by the
	/// collected fraction, e.g. 3 of 10 gives 0.3 * 30.8 = 9.24.
	/// </summary>
	private float progressBarFullScale = 30.8f;
	public SpriteText	unlockSecretStageText;
	public SpriteText	localizationComingSoonText;
	
	
	public tk2dButton	prestigeButton;
	public SpriteText	prestigeButtonText;
	public Transform	prestigeSpot;
	public float		prestigeIconDistance;
	public GameObject	prestigeIconPrefab;
	public GameObject	prestigeFireWorks;
	
	public SpriteText	prestigeText1;
	public SpriteText	prestigeText2;
	public GameObject	prestigeModeGO;
	
	/// <summary>
	/// Gate read through CanCollect; DenyCollection clears it and AllowCollection, reached from
	/// ShiftContainersEnum, sets it again.
	/// </summary>
	private bool 		canCollect = true;




	
	/// <summary>
	/// Container in each spot, or null when that spot is empty; CreateContainerAt and
	/// ShiftContainers keep these in step with each container's spot number.
	/// </summary>
	public ObjectiveContainerScript containerA{
		get;
		private set;
	}
	
	public ObjectiveContainerScript containerB{
		get;
		private set;
	}
	
	public ObjectiveContainerScript containerC{
		get;
		private set;
	}

    void Start()
	{ 
	
		// set viewcamera
		Camera viewCamera = HUD.instance.hudCamera;
		darkScreenButton.viewCamera = viewCamera;
		closeButton.viewCamera = viewCamera;
		
		darkScreenButton.ButtonPressedEvent += CloseButtonHandler;
    	closeButton.ButtonPressedEvent += CloseButtonHandler;
		
		prestigeButton.viewCamera = viewCamera;
		prestigeButton.ButtonPressedEvent += PrestigeButtonHandler;
		
		// Cached here because InitObjectiveContainer, ShiftContainers and the prestige handler
		// read it, so it must be set before InitObjectiveContainer runs.
		objectiveModel = GameModel.instance.objectiveModel;
		collectedCount.Text = objectiveModel.numCollectedObjective + "";
		
		
		InitObjectiveContainer();
		

		
		int prestigeMode = GameModel.instance.objectiveModel.prestigeModeCount;


		// The bar is shown only before the first prestige; UpdateUnlockBar at the end of Start
		// checks activeInHierarchy, so this choice has to come first.
		if(prestigeMode < 1){
			progressBarContainer.gameObject.SetActive(true);
		}else{
			progressBarContainer.gameObject.SetActive(false);
		}
	
		SetUpPrestigeIcons();
		
		
		RefreshLocalizationComingSoonText();
		HUD.instance.HideCompleteIcon();
		// Subscribed so a language change relabels the open panel; the direct call fills the texts
		// right away.
		GameModel.changedLanguageDelegate += UpdateLanguage;
		UpdateLanguage(GameModel.language);
		UpdateUnlockBar();
    }
	

	
	/// <summary>
	/// Sets the font first, then shows two localized strings joined by a space for any language
	/// other than English and clears the text for English.
	/// </summary>
	private void RefreshLocalizationComingSoonText(){

		bool needUpdate=true;
		if(needUpdate){
			FontModel fontModel = GameModel.instance.fontModel;
			fontModel.SetHUDStageNameFont(localizationComingSoonText);
			
			if(GameModel.language != Language.English){
				string soon = Localization.GetLocalizedString(209) + " " + Localization.GetLocalizedString(99);
				localizationComingSoonText.text = soon;

			}else{
				localizationComingSoonText.text = string.Empty;
			}
		}
	}
	/// <summary>
	/// With every objective collected, only the prestige view is shown and no containers are made.
	/// Otherwise slots A, B and C are checked in order and each present, non-hidden one takes the
	/// next free spot, so the shown ones are packed together; e.g. A hidden, B and C shown puts B
	/// in spot 1 and C in spot 2.
	/// </summary>
	void InitObjectiveContainer()
	{

		ObjectiveID slotA = GameModel.instance.objectiveModel.objectiveA;
		ObjectiveID slotB = GameModel.instance.objectiveModel.objectiveB;
		ObjectiveID slotC = GameModel.instance.objectiveModel.objectiveC;

		if(objectiveModel.numCollectedObjective >= objectiveModel.totalNumObjective){
			prestigeModeGO.gameObject.SetActive(true);
		}else{
			prestigeModeGO.gameObject.SetActive(false);
			int showIndex = 1;
					
			for(int i=1; i <= 3; i++){
				if(i==1){
					ObjectiveInfo info = objectiveModel.GetObjectiveInfo(slotA);					
					if(info != null && info.objectiveState != ObjectiveState.Hidden){
						CreateContainerAt(slotA, showIndex, 0.1f);
						showIndex++;
					}
				}else if(i==2){
					ObjectiveInfo info = objectiveModel.GetObjectiveInfo(slotB);			
					if(info != null && info.objectiveState != ObjectiveState.Hidden){
						CreateContainerAt(slotB, showIndex, 0.1f);
						showIndex++;
					}
					
				}else if(i==3){
					ObjectiveInfo info = objectiveModel.GetObjectiveInfo(slotC);	
					if(info != null && info.objectiveState != ObjectiveState.Hidden){
						CreateContainerAt(slotC, showIndex, 0.1f);
						showIndex++;
					}
				}
			}
		
			
		}
		

	}
	
	/// <summary>
	/// An objective of None clears the property for that spot, and any spot other than 2 or 3
	/// clears A. Otherwise the prefab copy is parented to the panel, given its objective and spot,
	/// moved to the anchor's world position, recorded, and hidden for delayShow seconds. A spot
	/// outside 1 to 3 leaves the copy at the world origin and unrecorded.
	/// </summary>
	public void CreateContainerAt(ObjectiveID iObjective,int iSpot, float delayShow)
	{
		if(iObjective == ObjectiveID.None){
			
			if(iSpot == 3){
				containerC = null;	
			}else if(iSpot == 2){
				containerB = null;
			}else{
				containerA = null;
			}
			
			return;
		}
		
		if(objectiveContainer != null){
			GameObject aContainer = Instantiate(objectiveContainer) as GameObject;
			aContainer.transform.parent = gameObject.transform;
			aContainer.GetComponent<ObjectiveContainerScript>().InitScript(iObjective, iSpot);
			
			Vector3 aPos = Vector3.zero;
			if(iSpot == 1){
				aPos = positionA.position;
				containerA = aContainer.GetComponent<ObjectiveContainerScript>();
			}
			else if(iSpot == 2){
				aPos = positionB.position;
				containerB = aContainer.GetComponent<ObjectiveContainerScript>();
			}
			else if(iSpot == 3){
				aPos = positionC.position;
				containerC = aContainer.GetComponent<ObjectiveContainerScript>();
			}
			
			aContainer.transform.position = aPos;
			
			StartCoroutine(DelayShow(delayShow, aContainer));
			
		}else{
			Debug.Log(" Objective panel script objectiveContainer is NULL! Go link it");
		}
	}
	
	/// <summary>
	/// With a time above zero the container is deactivated at once and reactivated after that time;
	/// zero or less leaves its active state as it was.
	/// </summary>
	IEnumerator DelayShow(float time, GameObject container)
	{
		if(time > 0){
			container.SetActive(false);
			yield return new WaitForSeconds(time);
			container.SetActive(true);
		}
		
		yield return new WaitForSeconds(0.01f);
	}
	
	/// <summary>
	/// Called with the spot just emptied. Removing 1 moves B to A and C to B, removing 2 moves C to
	/// B, and removing 3 reassigns nothing. Each moved container is told its new spot number.
	/// </summary>
	public void ShiftContainers(int iContainerRemoved)
	{
		collectedCount.Text = objectiveModel.numCollectedObjective + "";
		
		if(iContainerRemoved == 1){
			
			if(containerB != null){
				containerA = containerB;
				containerA.UpdateSpot(1);
			}else{
				
				containerA = null;
			}
			
			if(containerC != null){
				containerB = containerC;
				containerB.UpdateSpot(2);
			}else{
				containerB = null;
				
			}
			
		}else if(iContainerRemoved == 2){
			
			if(containerC != null){
				containerB = containerC;
				containerB.UpdateSpot(2);
			}else{
				containerB = null;
			}
		}else if(iContainerRemoved == 3){
		}
		
		if(objectiveModel.numCollectedObjective >= objectiveModel.totalNumObjective){
			prestigeModeGO.gameObject.SetActive(true);
		}
		// Spot 3 always receives the newest objective after a 1 second delay, or is cleared when
		// the model reports None.
		CreateContainerAt(objectiveModel.newestObjective, 3,1);
		
		// The coroutine moves the containers and then re-enables collection.
		StartCoroutine("ShiftContainersEnum");
		

	}
	
	/// <summary>
	/// Only A and B are moved; C was placed at positionC when it was created. The wait matches the
	/// 0.6 second move so collection reopens once the containers arrive.
	/// </summary>
	IEnumerator ShiftContainersEnum()
	{
		
		if(containerA != null){
			GHTool.MoveTo(containerA.gameObject, positionA.localPosition, 0.6f);
		}
		
		if(containerB != null){
			GHTool.MoveTo(containerB.gameObject, positionB.localPosition, 0.6f);
		}
	
		yield return new WaitForSeconds(0.6f);
		AllowCollection();
	}
	
	
	/// <summary>
	/// Does nothing while the bar is hidden. Zero collected makes all three sprites transparent;
	/// all collected shows every part at full width; anything between hides the right cap and
	/// scales the center, e.g. 5 of 20 gives 0.25 * 30.8 = 7.7.
	/// </summary>
	void UpdateUnlockBar()
	{
		if(progressBarContainer.gameObject.activeInHierarchy){
		
			int currentNum = ObjectiveModel.instance.numCollectedObjective;
			int totalObjective = ObjectiveModel.instance.totalNumObjective;
		
			if(currentNum <=0){
				progressBarLeftSprite.color =  Vector4.zero;
				progressBarRightSpriteSprite.color = Vector4.zero;
				progressBarCenterSprite.color = Vector4.zero;
				
			}else if(currentNum >= totalObjective){
				
				progressBarLeftSprite.color =  Color.white;
				progressBarRightSpriteSprite.color = Color.white;
				progressBarCenterSprite.color = Color.white;
				progressBarCenterSprite.scale = new Vector3(1.0f * progressBarFullScale,1.02f,1);
			}else{
				float percentage = (float)currentNum/(float)totalObjective;
			
				progressBarLeftSprite.color =  Color.white;
				progressBarRightSpriteSprite.color = Vector4.zero;
				progressBarCenterSprite.color = Color.white;
				progressBarCenterSprite.scale = new Vector3(percentage*progressBarFullScale,1.02f,1);
			}
		}
	}
	
	
	/// <summary>
	/// Resets objectives for prestige. When the count then reads 1, the secret stage is bought,
	/// unlocked, shown in the stage tab and selected. Fireworks are spawned, then an alert whose
	/// text gets an extra line on that first prestige and has "[number]" replaced by the prestige
	/// count. The panel then closes.
	/// </summary>
	void PrestigeButtonHandler(tk2dButton iButton)
	{
		objectiveModel.ResetObjectiveForPrestige();
		
		if(ObjectiveModel.instance.prestigeModeCount == 1){
			GameModel.instance.GetStageInfo(StageID.Secret).BuyStage();
			GameModel.instance.GetStageInfo(StageID.Secret).UnlockStageWithSpeedUp();
			HUD.instance.mainMenu.LoadStageTab();
			
			PlayScene.instance.SelectStage(StageID.Secret);
			
		}
		
		GameObject newFW = Instantiate(prestigeFireWorks) as GameObject;
		newFW.transform.position = Vector3.back;
		
		
		string msg = Localization.GetLocalizedString(218);
		if(GameModel.instance.objectiveModel.prestigeModeCount == 1) msg+= " " + Localization.GetLocalizedString(219);
		msg = GHTool.ReplaceStringInString(msg,"[number]",""+GameModel.instance.objectiveModel.prestigeModeCount);
		
		HUD.instance.panelModel.CreateAlertPanel(Localization.GetLocalizedString(216), msg );
		
		
		CloseButtonHandler(null);
	}
	
	/// <summary>
	/// Places one icon per prestige, stepping left from prestigeSpot; e.g. a count of 3 with
	/// distance 0.5 gives x offsets 0, -0.5 and -1.0.
	/// </summary>
	void SetUpPrestigeIcons()
	{
		for(int i=0; i<ObjectiveModel.instance.prestigeModeCount;i++){
			GameObject newIcon = Instantiate(prestigeIconPrefab) as GameObject;
			newIcon.transform.parent = transform;
			
			Vector3 nextSpot = prestigeSpot.position;
			nextSpot.x -= (prestigeIconDistance*i);
			newIcon.transform.position = nextSpot;
		}
		
	}
	
	
	public void DenyCollection()
	{
		canCollect = false;	
	}
	
	private void AllowCollection()
	{
		canCollect = true;
		UpdateUnlockBar();
	}
	
	public bool CanCollect()
	{
		return canCollect;	
	}
	
	/// <summary>
	/// Also called directly with null after a prestige; the button argument is unused, so that
	/// works.
	/// </summary>
	void CloseButtonHandler(tk2dButton iButton)
	{
		SoundManager.instance.PlaySound(SoundEnum.soundButtonClick);
		Destroy(gameObject);	
	}
	
    void OnDestroy() 
	{ 
        darkScreenButton.ButtonPressedEvent -= CloseButtonHandler;
    	closeButton.ButtonPressedEvent -= CloseButtonHandler;
		GameModel.changedLanguageDelegate -= UpdateLanguage;
    }
	
	/// <summary>
	/// Every label is blanked, given its font, then refilled. prestigeText2 gets its text only
	/// before the first prestige.
	/// </summary>
	void UpdateLanguage(Language iLanguage)
	{
		title.Text = string.Empty;
		collectedLabel.Text = string.Empty;
		unlockSecretStageText.Text = string.Empty;
		
		prestigeButtonText.Text = string.Empty;
		prestigeText1.Text = string.Empty;
		prestigeText2.Text = string.Empty;
		
		
		FontModel fontModel =  GameModel.instance.fontModel;
		fontModel.SetDefaultMyriadFont(title);
		fontModel.SetDefaultMyriadFont(collectedLabel);
		fontModel.SetObjectiveSecretStageFont(unlockSecretStageText);
		
		fontModel.SetDefaultMyriadFont(prestigeButtonText);
		fontModel.SetDefaultMyriadFont(prestigeText1);
		fontModel.SetDefaultMyriadFont(prestigeText2);
		
		
		title.Text = Localization.GetLocalizedString(227);
		collectedLabel.Text = Localization.GetLocalizedString(228);
		unlockSecretStageText.Text = Localization.GetLocalizedString(229);
		
		prestigeText1.Text = Localization.GetLocalizedString(124) + "! " + Localization.GetLocalizedString(215);
		if(GameModel.instance.objectiveModel.prestigeModeCount < 1){
			prestigeText2.Text = Localization.GetLocalizedString(217);
		}else{
			prestigeText2.Text = string.Empty;
		}
		prestigeButtonText.Text = Localization.GetLocalizedString(216);
		
		RefreshLocalizationComingSoonText();
	}
	
}
