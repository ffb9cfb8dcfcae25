/*
 * A level-up popup that reads the player's new level, old and new rank titles and the level
 * reward. It shows them with timed coroutines: the panel springs in, the rank text swaps with a
 * star trail and cross-fade, and the reward number counts up. The reward diamonds are credited at
 * once, before the count-up ends. Tap-to-close through the PanelScript on the same object is
 * blocked for the first 1.5 seconds.
 */
using UnityEngine;
using System.Collections;

public class LevelUpPanelScript : MonoBehaviour 
{
	public AudioClip levelUpSound;
	
	public GameObject RankText;
	public GameObject LevelText;
	public GameObject RewardText;
	public GameObject NewRankText;
	public GameObject StarTrail;
	
	public SpriteText congratulationText;
	public SpriteText bonusText;
	public GameObject panelObjects;
	public GameObject panelLocation;
	public GameObject psLeft;
	public GameObject psRight;
	private PanelScript levelUpPanelScript;

	void Start() 
	{
		SetFont();
		bonusText.Text				= Localization.GetLocalizedString(SID.LevelUpBonus);
		congratulationText.Text		= Localization.GetLocalizedString(SID.LevelUpCongratulation);
		
		PlayerInfo playerInfo = GameModel.instance.playerModel.playerInfo;
		int nGotLevel = playerInfo.GetLevel(); 
		
		// The rank title for the level before the one just reached is shown first and then
		// animated out.
		string strOldRank = playerInfo.GetRankTitle(nGotLevel - 1);
		string strNewRank = playerInfo.GetRankTitle();

		int nGotReward = playerInfo.GetLevelUpReward(nGotLevel);
		
		SetNewRank(strNewRank, strOldRank);
		SetNewLevel(nGotLevel);
		SetNewReward(nGotReward);
		
		//allow this panel to be closed by tapping anywhere on the popup:
		levelUpPanelScript = gameObject.GetComponent<PanelScript>();
		// The panel is created with tap-anywhere closing off. The coroutine below turns it on 1.5
		// seconds later, so a tap still in progress cannot dismiss the popup at once.
		if(levelUpPanelScript != null)
		{
			//to be set true after time passed:
			levelUpPanelScript.bigCloseButtonNeedToDestroyPanel = false;
			StartCoroutine(allowBigCloseButtonSoon() );
		}
	}
	
	//to be set true after time passed:
	IEnumerator allowBigCloseButtonSoon()
	{
		yield return new WaitForSeconds( 1.5f );
		if(levelUpPanelScript != null)
		{
			levelUpPanelScript.bigCloseButtonNeedToDestroyPanel = true;
		}
	}

	private void SetFont()
	{
		FontModel f = GameModel.instance.fontModel;
		f.SetLevelUpPanelCongratulationFont(congratulationText);
		f.SetLevelUpPanelBonusLabelFont(bonusText);
		f.SetLevelUpPanelRankFont(RankText.GetComponent<SpriteText>());
		f.SetLevelUpPanelRankFont(NewRankText.GetComponent<SpriteText>());
	}

	public void SetNewRank(string iRank, string ioldRank)
	{
		
		if(ioldRank != null)
			RankText.GetComponent<SpriteText>().Text = ioldRank.ToString().ToUpper();
		else
			RankText.GetComponent<SpriteText>().Text = string.Empty;
		
		StartCoroutine(AnimateRankChange(iRank, ioldRank));
	}

	/// <summary>
	/// Timeline: after 0.3 s the panel springs to the origin. At about 1.8 s the trail spawns; 0.1
	/// s later it moves. Another 0.1 s later the old rank slides down 0.1 and the new rank slides
	/// into the old one's spot while both fade.
	/// </summary>
	IEnumerator AnimateRankChange(string iRank, string ioldRank)
	{
		yield return new WaitForSeconds(.3f);
		GHTool.MoveTo(panelObjects, Vector3.zero, EZAnimation.EASING_TYPE.Spring, 1.0f, 0.0f);
		
		yield return new WaitForSeconds(1.5f);
		Vector3 origPos = RankText.gameObject.transform.localPosition;
		Vector3 ipos = RankText.gameObject.transform.localPosition;
		ipos.y -= 0.1f;
		
		float timeToChange = 1.0f;
		float timeIntervalToChange = 0.01f;

		// With 1.0 / 0.01 this gives 100 fade steps, and colorDiffa is 0.01 per step. The old rank
		// loses five times that, 0.05 per step, so it fades out long before the new rank is fully
		// in.
		float colorChangeIntervals 	= timeToChange / timeIntervalToChange;
		Color orangeColor 			= RankText.GetComponent<SpriteText>().Color;
		
		float colorDiffr 			= 0.0f;
		float colorDiffg 			= 0.0f;
		float colorDiffb 			= 0.0f;
		float colorDiffa 			= 1.0f / colorChangeIntervals;

		NewRankText.GetComponent<SpriteText>().Text = iRank.ToString().ToUpper();
		
		Vector3 iPSposStart = RankText.gameObject.transform.localPosition;
		iPSposStart.x -= 0.5f;
		iPSposStart.z -= 0.1f;

		Vector3 iPSposEnd = RankText.gameObject.transform.localPosition;
		iPSposEnd.x += 0.7f;
		iPSposEnd.z -= 0.1f;

		// Spawned at psLeft's world position and parented here; it is then moved to psRight's
		// local position.
		GameObject instantPS = Instantiate(StarTrail, psLeft.gameObject.transform.position, Quaternion.identity)as GameObject;
		instantPS.transform.parent = this.gameObject.transform;

		yield return new WaitForSeconds(0.1f);

		GHTool.MoveTo(instantPS.gameObject, psRight.gameObject.transform.localPosition, 0.1f, 0.0f, EZAnimation.EASING_TYPE.ExponentialOut);

		yield return new WaitForSeconds(0.1f);
		
		GHTool.MoveTo(RankText.gameObject, ipos, 0.4f, 0.0f, EZAnimation.EASING_TYPE.ExponentialOut);
		GHTool.MoveTo(NewRankText.gameObject, origPos, 0.6f, 0.0f, EZAnimation.EASING_TYPE.ExponentialIn);
		
		for(int i = 0 ; i <colorChangeIntervals; i++)
		{
			NewRankText.GetComponent<SpriteText>().Color 	= PlayColorChangeAction(NewRankText.GetComponent<SpriteText>().color, colorDiffr, colorDiffb, colorDiffg, colorDiffa, true);
			RankText.GetComponent<SpriteText>().Color 		= PlayColorChangeAction(RankText.GetComponent<SpriteText>().color, colorDiffr, colorDiffb, colorDiffg, (colorDiffa * 5), false);

			yield return new WaitForSeconds(timeIntervalToChange);
		}
	}

	/// <summary>
	/// Color is a struct, so the adjusted copy is returned and the caller must assign it back.
	/// Every call here passes zero for r, g and b, so only alpha changes.
	/// </summary>
	public Color PlayColorChangeAction(Color iColor, float colorDiffr, float colorDiffb, float colorDiffg, float colorDiffa, bool isAddValues)
	{
		if(isAddValues)
		{
			iColor.r+=colorDiffr;
			iColor.b+=colorDiffb;
			iColor.g+=colorDiffg;
			iColor.a+=colorDiffa;
		}
		else
		{
			iColor.r-=colorDiffr;
			iColor.b-=colorDiffb;
			iColor.g-=colorDiffg;
			iColor.a-=colorDiffa;
		}
		return iColor;

	}
	public void SetNewLevel(int iLevel)
	{
		LevelText.GetComponent<SpriteText>().text =  string.Empty + iLevel;
	}
	
	public void SetNewReward(int iReward)
	{
		// The diamonds are granted here, straight away; the coroutine after it only animates the
		// displayed number.
		GameModel.instance.AddDiamonds(iReward,10, IncomeType.LevelUp);
		StartCoroutine(AnimateRewardNumber(iReward,1));
	}
	
	/// <summary>
	/// iTime of 1 gives 100 steps of 0.01 s. For a reward of 50, step i shows floor(0.5·i): 0, 0,
	/// 1, 1 … 49. The last line then sets the exact 50, because the loop never reaches the full
	/// value.
	/// </summary>
	IEnumerator AnimateRewardNumber(int iReward,float iTime)
	{
		float timeIntervalToChange = 0.01f;
		float changeIntervals = iTime / timeIntervalToChange;
		for(int i = 0 ; i <changeIntervals; i++)
		{
			RewardText.GetComponent<SpriteText>().Text = string.Empty + Mathf.FloorToInt((iReward / changeIntervals) * i);
			yield return new WaitForSeconds(timeIntervalToChange);
		}
		RewardText.GetComponent<SpriteText>().Text = string.Empty + iReward;
	}
}
