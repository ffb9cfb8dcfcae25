/*
 * Spawns, tracks, resets, revives and removes boss instances, and applies appearance
 * customizations to the current one. SpawnBoss loads the Boss prefab from Resources and
 * instantiates it. It then sets the new boss's HP, adds it to the boss list, optionally makes it
 * current, fires the static spawn delegate and copies this handler's effect prefabs onto it. One
 * frame later it applies the customization profile to whichever boss is current. ResetBosses uses
 * coroutines that wait for the stage to finish loading before respawning or moving the boss. The
 * Set* methods edit the shared profile in place and push each change to the current boss's parts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class BossHandler : MonoBehaviour 
{
	private int custLevel;
	
	/// <summary>
	/// This field and the effect prefab fields below are copied onto each boss that SpawnBoss
	/// instantiates. Reassigning them later does not reach bosses already spawned.
	/// </summary>
	public GameObject talkBubblePrefab;
	
	public GameObject psDizzyPrefab;
	public GameObject psPukePrefab;
	public GameObject psSpawnPrefab;
	public GameObject psTearsPrefab;
	
	public GameObject bossBulletHolePrefab;
	
	public GameObject bossElectrifiedHeadPrefab;
	public GameObject bossElectrifiedBodyPrefab;
	public GameObject bossElectrifiedRightHandPrefab;
	public GameObject bossElectrifiedRightFootPrefab;

	public GameObject limbSeveredPS;
	public GameObject limbSeveredPSSmall;
	
	public GameObject limbSeveredPSLimb;

    public GameObject stoneBossPrefab;
		
	/// <summary>
	/// Filled by AddBoss on every successful spawn and emptied by RemoveBoss. It can hold bosses
	/// other than currentBoss when SpawnBoss is called with iSetAsCurrentBoss false.
	/// </summary>
	private List<BossScript> allBosses = new List<BossScript>();
	/// <summary>
	/// Target of revive, kinematic toggles, profile loading and every Set* customization method.
	/// SpawnBoss replaces it when asked to, or when none exists.
	/// </summary>
	private BossScript currentBoss;

	/// <summary>
	/// Snapshot written only by RememberBossHP. It is never cleared, so a negative value keeps
	/// affecting SpawnNewBossInStage until the next snapshot.
	/// </summary>
	private float currentHP;
	
	/// <summary>
	/// Static, so it is shared by all handlers. It is invoked after the boss is registered but
	/// before the effect prefabs are assigned to it.
	/// </summary>
	public static SpawnBossDelegate spawnBossDelegate;
	/// <summary>
	/// Refreshed from the boss model on each spawn. Because the Set* methods assign members through
	/// this property, it is a reference type, and their edits are visible to anything else holding
	/// the same object.
	/// </summary>
	public BossCustomizationProfile bossCustomizationProfile { get; private set; }
	

	public delegate void SpawnBossDelegate ();

	public BossHandler () {
	}

	
	void Update () {
	}

    /// <summary>
    /// Same result as GetBoss, but it logs in test mode when no boss exists.
    /// </summary>
    public BossScript GetCurrentBoss()
    {
		if (GameModel.isTestMode && currentBoss == null) {
			print("GET CURRENT BOSS = NULL");
		}
    	return currentBoss;
    }
	public BossScript GetBoss()
	{		
		return currentBoss;
	}
    
	public float GetDefaultMaxHP() 
	{
		return GameModel.instance.serverVars.bossDefaultHP;
	}

	/// <summary>
	/// Example: a boss alive at 35 HP stores 35. A dead boss stores -10000 whatever its HP.
	/// </summary>
	public void RememberBossHP()
	{
		if (currentBoss == null) 
		{
			Debug.LogWarning ("BossScript is NULL!");
			return;
		}
		currentHP = currentBoss.currentHP;
		
		if (currentBoss.IsBossDead()) 
		{
			currentHP = -10000; // boss is dead, mark HP as < 0 so in spawning he is spawned dead
		}
	}
	
	/// <summary>
	/// Loads the prefab from Resources on every call and returns null when nothing is found at that
	/// path.
	/// </summary>
	public GameObject GetBossPrefab()
	{
		return Resources.Load("Boss/Boss") as GameObject;
	}

	/// <summary>
	/// Requires a current boss, because GetCurrentBoss returns null when there is none.
	/// </summary>
	public void MakeBossKinematic()
	{
		GetCurrentBoss().MakeBossKinematic(true);
	}
	public void MakeBossNotKinematic()
	{
		GetCurrentBoss().MakeBossKinematic(false);	
	}

	/// <summary>
	/// There are three outcomes. A dead boss with revives left is revived, costing one heart and
	/// counting toward the wake-up objectives. A dead boss with none left shows the no-more-revive
	/// text. A living boss shows the not-dead text. The menu closes in all three cases, but not
	/// when there is no boss.
	/// </summary>
	public void ReviveBoss()
	{
		if (currentBoss == null) 
		{
			Debug.LogWarning ("Boss is NULL when trying to revive. Maybe he is just being recreated");
			return;
		}
		
		// check GameModel for revives available
		if (currentBoss.IsBossDead()) 
		{
			if (GameModel.instance.playerModel.playerInfo.GetRevives() > 0) 
			{
				if (GameModel.isTestMode) 
				{
					print ("GH: HUD reviving boss");
				}
				
				
				currentBoss.ReviveBoss();
				
				GameModel.instance.SpendHearts(1);
				ObjectiveModel.instance.AddToBossWakeUpObjectives ();				
			}
			else
			{
				currentBoss.SetBossExpressionWithText(BossExpression.Dead, BossTextID.NoMoreRevive, 0.3f);
			}
		}
		else
		{
			currentBoss.SetBossExpressionWithText(BossExpression.Surprised, BossTextID.NotDead, 0.3f);
		}

		HUD.instance.CloseMainMenu();
	}
	
	public void SetBossToDead()
	{
		currentBoss.SetToDead();
	}


	/// <summary>
	/// The new boss inherits the old boss's current HP, or the default when there is none. It is
	/// spawned before the old one is removed, so any crown that RemoveBoss queues for the old
	/// boss's rewards lands on the new current boss 0.5 s later. With no previous boss,
	/// RemoveBoss(null) does nothing.
	/// </summary>
	public BossScript SwitchBoss(Vector3 iSpawnPos)
	{
		float bossDefaultHP = GetDefaultMaxHP();
		if (currentBoss != null)
		{
			bossDefaultHP = currentBoss.currentHP;
		}
		
		BossScript bossPrevious = currentBoss;
		BossScript newBossScript = SpawnBoss (iSpawnPos, true, bossDefaultHP );
		RemoveBoss (bossPrevious);
		
		return newBossScript;
	}
	
	public BossScript SpawnBoss(Vector3 iSpawnPos)
	{
		return SpawnBoss(iSpawnPos, true, GetDefaultMaxHP());
	}


	/// <summary>
	/// When the prefab is missing, this returns null but still starts the customization coroutine.
	/// </summary>
	public BossScript SpawnBoss(Vector3 iSpawnPos, bool iSetAsCurrentBoss, float iHP)
	{
		BossCustomizationProfile bossCust = GameModel.instance.bossModel.GetCurrentBossCustomizationProfile();
		if ( bossCustomizationProfile != bossCust)
		{
			bossCustomizationProfile = bossCust;
		}
		
		BossScript resultBossScript ;
		
		GameObject bossPrefab = GetBossPrefab();
		if (bossPrefab == null)
		{
			resultBossScript = null;
		}
		else
		{
			// x and y come from iSpawnPos. z is always -0.5.
			resultBossScript = ((GameObject)UnityEngine.Object.Instantiate(bossPrefab, new Vector3(iSpawnPos.x, iSpawnPos.y, -0.5f), Quaternion.identity)).GetComponent<BossScript>();
			if (resultBossScript == null)
			{
				print ("resultBossScript = NULL");
			}
			resultBossScript.InitScriptWithHP(iHP);
			// The first spawned boss becomes current even when iSetAsCurrentBoss is false.
			if (iSetAsCurrentBoss || currentBoss == null)
			{
				currentBoss = resultBossScript;
			}

			
			AddBoss(resultBossScript);
			
			if (spawnBossDelegate != null)
			{
				spawnBossDelegate();
			}
			
			resultBossScript.bubblePrefab = talkBubblePrefab;

			resultBossScript.psDizzyPrefab = psDizzyPrefab;
			resultBossScript.psPukePrefab = psPukePrefab;
			resultBossScript.psSpawnPrefab = psSpawnPrefab;
			resultBossScript.psTearsPrefab = psTearsPrefab;
			
			resultBossScript.bossBulletHolePrefab = bossBulletHolePrefab;

			resultBossScript.bossElectrifiedHeadPrefab = bossElectrifiedHeadPrefab;
			resultBossScript.bossElectrifiedBodyPrefab = bossElectrifiedBodyPrefab;
			resultBossScript.bossElectrifiedRightHandPrefab = bossElectrifiedRightHandPrefab;
			resultBossScript.bossElectrifiedRightFootPrefab = bossElectrifiedRightFootPrefab;

			resultBossScript.limbSeveredPS = limbSeveredPS;
			resultBossScript.limbSeveredPSSmall = limbSeveredPSSmall;
			resultBossScript.limbSeveredPSLimb = limbSeveredPSLimb;

            resultBossScript.stoneBossPrefab = stoneBossPrefab;
		}
		
		// The profile is applied to currentBoss, which differs from the returned boss when
		// iSetAsCurrentBoss was false and a boss already existed.
		StartCoroutine(waitAndLoadCustomizations() );
		
		return resultBossScript;
	}
	/// <summary>
	/// Defers one frame and then reads bossCustomizationProfile. A profile changed by a spawn in
	/// between is the one that gets applied.
	/// </summary>
	protected IEnumerator waitAndLoadCustomizations()
	{
		yield return null;
		
		LoadBossCustomizationProfile( bossCustomizationProfile );
		
	}

	/// <summary>
	/// A living boss is removed along with all others, then respawned once the stage loads. It
	/// keeps its HP, or gets the default when iIsRecoverHP is true; for example, 40 HP without
	/// recovery respawns at 40. A dead boss is kept and only moved. With no boss, a fresh one
	/// spawns at default HP.
	/// </summary>
	public void ResetBosses(bool iIsRecoverHP)
	{	
		if (currentBoss != null)
		{
			float currentBossHP = currentBoss.currentHP;
			if (iIsRecoverHP)
			{
				currentBossHP = GetDefaultMaxHP();
			}

			if ( GameModel.isTestMode ) 
			{
				print ("Boss Current HP: " + currentBossHP);
			}
				
			if (!currentBoss.IsBossDead())
			{
				RemoveAllBosses();
				StartCoroutine(SpawnNewBossInStage (currentBossHP));
			}
			else
			{
				StartCoroutine(MoveBossInStage () );
			}
		}
		else if (currentBoss == null)
		{
			RemoveAllBosses();
			StartCoroutine(SpawnNewBossInStage (GetDefaultMaxHP()));
		}
	}
	
	/// <summary>
	/// Polls every 0.2 s until the stage reports loaded, then places the existing boss at that
	/// stage's spawn point.
	/// </summary>
	IEnumerator MoveBossInStage()
	{
		while (PlayScene.instance.IsStageLoading())
		{
			yield return new WaitForSeconds(0.2f);
		}
		
		print ("stage loaded ... moving boss");
		
		MoveBossTo (currentBoss, PlayScene.instance.GetCurrentStage().defaultSpawnPos);
		MakeBossNotKinematic ();
	}

	IEnumerator SpawnNewBossInStage (float currentHP)
	{
		while ( PlayScene.instance.IsStageLoading ())
		{
			yield return new WaitForSeconds(0.2f);
		}
		if ( GameModel.isTestMode ) {
			print ("stage loaded ... spawning boss");
		}
		BossScript newBoss = SpawnBoss (PlayScene.instance.GetCurrentStage().defaultSpawnPos, true, currentHP );
		// This checks the field set by RememberBossHP, not the currentHP parameter, which only
		// sets the spawned HP.
		if ( this.currentHP < 0 ) 
		{
			newBoss.KillBossNoReward();
		}
		MakeBossNotKinematic ();
	}

	/// <summary>
	/// Rewards go to whichever boss is current after the 0.5 s wait, not to the removed boss.
	/// </summary>
	IEnumerator AddCrownToBossSoon (float iCrownCoins, float iCrownDiamonds)
	{
		yield return new WaitForSeconds(0.5f);
		GetCurrentBoss ()
			.AddCrownToBoss(iCrownCoins, iCrownDiamonds);
	}

	
	/// <summary>
	/// Moves all six parts to the same x and y while keeping each part's own z.
	/// </summary>
	public void MoveBossTo (BossScript iBossScript, Vector3 iPos)
	{
		iBossScript.head.transform.position = new Vector3(iPos.x, iPos.y, iBossScript.head.transform.position.z);
		iBossScript.body.transform.position = new Vector3(iPos.x, iPos.y, iBossScript.body.transform.position.z);
		iBossScript.leftFoot.transform.position = new Vector3(iPos.x, iPos.y, iBossScript.leftFoot.transform.position.z);
		iBossScript.leftHand.transform.position = new Vector3(iPos.x, iPos.y, iBossScript.leftHand.transform.position.z);
		iBossScript.rightFoot.transform.position = new Vector3(iPos.x, iPos.y, iBossScript.rightFoot.transform.position.z);
		iBossScript.rightHand.transform.position = new Vector3(iPos.x, iPos.y, iBossScript.rightHand.transform.position.z);
	}
	
	public void AddBoss(BossScript iBossScript)
	{
		allBosses.Add( iBossScript );
	}

	public void RemoveBoss (BossScript iBossScript)
	{
		RemoveBoss( iBossScript, true );	
	}
	
	public void RemoveBoss (BossScript iBossScript, bool destroyBoss)
	{
		// The object cast compares the raw reference, bypassing UnityEngine.Object's overloaded
		// equality. Rewards from an already-destroyed boss still queue a crown.
		if ( (object)iBossScript != null && ( iBossScript.pushCoinReward	> 0  ||  iBossScript.pushDiamondReward > 0 ) )
		{
			StartCoroutine( AddCrownToBossSoon(	iBossScript.pushCoinReward, iBossScript.pushDiamondReward ) );
		}

		allBosses.Remove( iBossScript );
		// This comparison uses Unity's equality, so a boss already destroyed is not destroyed
		// again.
		if ( destroyBoss && iBossScript != null )
		{
			iBossScript.DestroyBoss();
		}
	}
	
	public void RemoveAllBosses()
	{
		// Iterates backward because RemoveBoss deletes the element at i from the same list.
		for (int i = allBosses.Count -1; i >= 0; i--)
		{
			RemoveBoss( allBosses[i] );
		}
	}


	/// <summary>
	/// The parameter shadows the property of the same name. The eye ID drives both the eyes and the
	/// eyebrows.
	/// </summary>
	public void LoadBossCustomizationProfile( BossCustomizationProfile bossCustomizationProfile )
	{
		currentBoss.head.SetBase(bossCustomizationProfile.bossBaseID);
		currentBoss.body.SetBase(bossCustomizationProfile.bossBaseID);
		currentBoss.leftFoot.SetBase(bossCustomizationProfile.bossBaseID);
		currentBoss.leftHand.SetBase(bossCustomizationProfile.bossBaseID);
		currentBoss.rightFoot.SetBase(bossCustomizationProfile.bossBaseID);
		currentBoss.rightHand.SetBase(bossCustomizationProfile.bossBaseID);
		
		currentBoss.head.SetBeardCustomization(bossCustomizationProfile.beardID);
		currentBoss.head.SetEyeBrowCustomization(bossCustomizationProfile.eyeID);
		currentBoss.head.SetEyeCustomization(bossCustomizationProfile.eyeID);
		currentBoss.head.SetHairCustomization(bossCustomizationProfile.hairID);
		currentBoss.head.SetMouthCustomization(bossCustomizationProfile.mouthID);
		currentBoss.head.SetNoseCustomization(bossCustomizationProfile.noseID);
		
		currentBoss.leftFoot.SetShoes (bossCustomizationProfile.shoeID);
		currentBoss.rightFoot.SetShoes(bossCustomizationProfile.shoeID);
		
		currentBoss.leftFoot.SetClothes (bossCustomizationProfile.clothingID);
		currentBoss.rightFoot.SetClothes(bossCustomizationProfile.clothingID);
		currentBoss.leftHand.SetClothes(bossCustomizationProfile.clothingID);
		currentBoss.rightHand.SetClothes(bossCustomizationProfile.clothingID);
		currentBoss.body.SetClothes(bossCustomizationProfile.clothingID);
		
		currentBoss.head.SetHatCustomization(bossCustomizationProfile.hatID);
		currentBoss.head.SetGlassesCustomization(bossCustomizationProfile.glassesID);

		currentBoss.SetBossVoice (bossCustomizationProfile.bossVoiceID);
    }

	/// <summary>
	/// Each Set* method returns early when the profile already holds the value. Otherwise it stores
	/// the value and reapplies it to currentBoss, here across all six parts.
	/// </summary>
	public void SetBossBase( BossBaseID bossBaseID )
	{
		if( bossCustomizationProfile.bossBaseID == bossBaseID )
		{
			return;
		}
		
		bossCustomizationProfile.bossBaseID = bossBaseID;
		
		currentBoss.head.SetBase(bossCustomizationProfile.bossBaseID);
		currentBoss.body.SetBase(bossCustomizationProfile.bossBaseID);
		currentBoss.leftFoot.SetBase(bossCustomizationProfile.bossBaseID);
		currentBoss.leftHand.SetBase(bossCustomizationProfile.bossBaseID);
		currentBoss.rightFoot.SetBase(bossCustomizationProfile.bossBaseID);
		currentBoss.rightHand.SetBase(bossCustomizationProfile.bossBaseID);
	}
	
	/// <summary>
	/// Shoes are applied to both feet only.
	/// </summary>
	public void SetBossShoes(ShoeID shoeID)
	{
		if( bossCustomizationProfile.shoeID == shoeID)
		{
			return;
		}
		
		bossCustomizationProfile.shoeID = shoeID;
		
		currentBoss.leftFoot.SetShoes (bossCustomizationProfile.shoeID);
		currentBoss.rightFoot.SetShoes(bossCustomizationProfile.shoeID);
	}
	
	/// <summary>
	/// Clothing goes to the body, hands and feet, but not the head.
	/// </summary>
	public void SetBossClothing( ClothingID clothingID )
	{
		if( bossCustomizationProfile.clothingID == clothingID )
		{
			return;
		}
		
		bossCustomizationProfile.clothingID = clothingID;
		
		currentBoss.leftFoot.SetClothes (bossCustomizationProfile.clothingID);
		currentBoss.rightFoot.SetClothes(bossCustomizationProfile.clothingID);
		currentBoss.leftHand.SetClothes(bossCustomizationProfile.clothingID);
		currentBoss.rightHand.SetClothes(bossCustomizationProfile.clothingID);
		currentBoss.body.SetClothes(bossCustomizationProfile.clothingID);
	}
	
	/// <summary>
	/// This and the head-only setters below change a single head feature.
	/// </summary>
	public void SetBossBeard( BeardID beardID )
	{
		if( bossCustomizationProfile.beardID == beardID )
		{
			return;
		}
		
		bossCustomizationProfile.beardID = beardID;
		
		currentBoss.head.SetBeardCustomization(beardID);
	}
	/// <summary>
	/// The eye ID also sets the eyebrows, matching LoadBossCustomizationProfile.
	/// </summary>
	public void SetBossEye( EyeID eyeID )
	{
		if( bossCustomizationProfile.eyeID == eyeID )
		{
			return;
		}
		
		bossCustomizationProfile.eyeID = eyeID;
		
		currentBoss.head.SetEyeCustomization(eyeID);
		currentBoss.head.SetEyeBrowCustomization(eyeID);
	}
	public void SetBossHair( HairID hairID )
	{
		if( bossCustomizationProfile.hairID == hairID )
		{
			return;
		}
		
		bossCustomizationProfile.hairID = hairID;
		
		currentBoss.head.SetHairCustomization(hairID);
	}
	public void SetBossMouth( MouthID mouthID )
	{
		if( bossCustomizationProfile.mouthID == mouthID )
		{
			return;
		}
		
		bossCustomizationProfile.mouthID = mouthID;
		
		currentBoss.head.SetMouthCustomization(mouthID);
	}
	public void SetBossNose( NoseID noseID )
	{
		if( bossCustomizationProfile.noseID == noseID )
		{
			return;
		}
		
		bossCustomizationProfile.noseID = noseID;
		
		currentBoss.head.SetNoseCustomization(noseID);
	}

	public void SetBossHat( HatID hatID )
	{
		if ( bossCustomizationProfile.hatID == hatID )
		{
			return;
		}
		
		bossCustomizationProfile.hatID = hatID;
		
		currentBoss.head.SetHatCustomization(hatID);
	}
	public void SetBossGlasses( GlassesID glassesID )
	{
		if ( bossCustomizationProfile.glassesID == glassesID )
		{
			return;
		}
		
		bossCustomizationProfile.glassesID = glassesID;
		
		currentBoss.head.SetGlassesCustomization(glassesID);
	}
	
	/// <summary>
	/// The voice is set on the boss itself rather than on any body part.
	/// </summary>
	public void SetBossVoice( BossVoiceID bossVoiceID )
	{
		if ( bossCustomizationProfile.bossVoiceID == bossVoiceID )
		{
			return;
		}
		
		bossCustomizationProfile.bossVoiceID = bossVoiceID;
		
		currentBoss.SetBossVoice (bossVoiceID);
	}

}
