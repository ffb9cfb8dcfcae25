using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The boss: a ragdoll of head, body, hands and feet, the limbs held to the body by joints. Weapons
/// hit him through AttackBoss, which takes his HP, makes him react and pays the weapon's coins,
/// times the player's multiplier, as coins dropped where he was hit. At 0 HP he dies, drops his
/// rewards and bossDeathDelegate fires; ReviveBoss brings him back.
/// </summary>
public class BossScript : MonoBehaviour {

	public delegate void BossDeathDelegate(bool iIsDramaticKill, WeaponID iWeaponID, BodyPart iBodyPart, bool iHadCrown);
	/// <summary>
	/// Static, so listeners hear the death of whichever boss is alive.
	/// </summary>
	public static BossDeathDelegate bossDeathDelegate;

	// === Body === //
	public BodyPart head;
	public BodyPart body;
	public BodyPart leftHand;
	public BodyPart rightHand;
	public BodyPart leftFoot;
	public BodyPart rightFoot;

	public Transform headTransform {get; private set;}
	public Transform bodyTransform {get; private set;}
	public Transform leftHandTransform {get; private set;}
	public Transform rightHandTransform {get; private set;}
	public Transform leftFootTransform {get; private set;}
	public Transform rightFootTransform {get; private set;}

	// === Looks === //
	public tk2dSprite expressionSprite;
	public GameObject crown;

	// === Voice: one clip per BossSound === //
	public AudioClip[] defaultVoiceSounds;
	public AudioClip[] robotVoiceSounds;
	public AudioClip[] tetVoiceSounds;

	// === Effects, handed over by BossHandler === //
	public GameObject bubblePrefab;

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

	// === State === //
	public float currentHP {get; private set;}
	// Crown rewards, paid out as drops when the crowned boss dies.
	public float pushCoinReward {get; private set;}
	public float pushDiamondReward {get; private set;}

	private bool isDead = false;
	private BossExpression currentExpression = BossExpression.Normal;
	private BossVoiceID bossVoiceID = BossVoiceID.Default;
	// Coins owed below one whole coin wait for the next hit.
	private float coinsNotDropped = 0;
	private GameObject currentBubble;
	private List<GameObject> bulletHoles = new List<GameObject>();
	private tk2dBaseSprite[] bossSprites;
	private Coroutine colourCoroutine;

	private BodyPart[] allParts;
	// Limbs are what can be cut off: everything but the body. Each remembers where it sat on the
	// body and how its joint turned, so it can be put back.
	private BodyPart[] limbs;
	private bool[] isLimbSevered;
	private Vector3[] limbOffsets;
	private Quaternion[] limbRotations;
	private ConfigurableJointMotion[] limbAngularZMotions;

	private const float EXPRESSION_TIME = 1f;
	private const float BUBBLE_TIME = 3f;
	private const float EFFECT_TIME = 2f;
	private const float DIZZY_TIME = 3f;
	private const float DAZZLED_TIME = 1.5f;
	private const float CRY_TIME = 3f;
	private const float CHEW_TIME = 0.25f;
	private const float JUMP_SPEED = 1.5f;
	private const float BIG_JUMP_SPEED = 3f;
	private const float TWITCH_SPEED = 0.5f;
	private const float MAX_DISTANCE_FROM_SPAWN = 5f;
	private const float XP_PER_MAX_HP = 0.1f;
	private const float BOSS_REMAINS_Z = -0.51026f;
	private readonly Vector3 BUBBLE_OFFSET = new Vector3(0, 0.3f, -0.1f);

	void Awake()
	{
		headTransform = head.transform;
		bodyTransform = body.transform;
		leftHandTransform = leftHand.transform;
		rightHandTransform = rightHand.transform;
		leftFootTransform = leftFoot.transform;
		rightFootTransform = rightFoot.transform;

		allParts = new BodyPart[]{head, body, leftHand, rightHand, leftFoot, rightFoot};
		limbs = new BodyPart[]{head, leftHand, rightHand, leftFoot, rightFoot};
		isLimbSevered = new bool[limbs.Length];
		limbOffsets = new Vector3[limbs.Length];
		limbRotations = new Quaternion[limbs.Length];
		limbAngularZMotions = new ConfigurableJointMotion[limbs.Length];
		for(int i = 0; i < limbs.Length; i++)
		{
			limbOffsets[i] = bodyTransform.InverseTransformPoint(limbs[i].transform.position);
			limbRotations[i] = Quaternion.Inverse(bodyTransform.rotation) * limbs[i].transform.rotation;
			limbAngularZMotions[i] = limbs[i].GetComponent<ConfigurableJoint>().angularZMotion;
		}

		// Taken before anything is stuck on him, so colour changes leave attached weapons alone.
		bossSprites = GetComponentsInChildren<tk2dBaseSprite>(true);
	}

	void Start()
	{
		// PlayScene.setInitExpression is cleared by whoever wants to set the new boss's face
		// themselves; it only skips this one greeting.
		if(PlayScene.instance.setInitExpression)
		{
			SetBossExpressionWithSound(BossExpression.Laugh, BossSound.LongLaugh);
			StartCoroutine("ResetExpressionEnum", EXPRESSION_TIME);
		}
		else
		{
			PlayScene.instance.setInitExpression = true;
		}

		ShowEffect(psSpawnPrefab, bodyTransform, EFFECT_TIME, false);
	}

	void Update()
	{
		StageScript stage = PlayScene.instance.GetCurrentStage();
		if(stage != null && (bodyTransform.position - stage.defaultSpawnPos).magnitude > MAX_DISTANCE_FROM_SPAWN)
		{
			PlayScene.instance.ResetBossFromBeingTooFar();
		}
	}

	#region HP
	public void InitScriptWithHP(float iHP)
	{
		currentHP = iHP;
	}

	public void SetBossHealthTo(float iHP)
	{
		currentHP = iHP;
	}

	public bool IsBossDead()
	{
		return isDead;
	}

	public void AttackBoss(float iDamage, float iCoins, WoundID iWoundID, WeaponID iWeaponID, BodyPart iBodyPart)
	{
		AttackBoss(iDamage, iCoins, iWoundID, iWeaponID, iBodyPart, 0f, true);
	}

	/// <summary>
	/// A dead boss takes nothing and pays nothing. The killing hit is dramatic when it came with a
	/// health impact.
	/// </summary>
	public void AttackBoss(float iDamage, float iCoins, WoundID iWoundID, WeaponID iWeaponID, BodyPart iBodyPart, float iHealthImpactMultiplier, bool iCanSetExpression)
	{
		if(isDead)
		{
			return;
		}

		currentHP -= iDamage;
		PayCoins(iCoins, iBodyPart.transform.position);

		if(currentHP <= 0)
		{
			KillBoss(iHealthImpactMultiplier > 0, iWeaponID, iBodyPart);
		}
		else if(iCanSetExpression)
		{
			// The cry is only let out when he starts hurting, not on every hit of a burst.
			if(currentExpression != BossExpression.Sad)
			{
				SetBossExpressionWithSound(BossExpression.Sad, BossSound.Ah);
			}
			else
			{
				SetBossExpression(BossExpression.Sad);
			}
			StartCoroutine("ResetExpressionEnum", EXPRESSION_TIME);
		}
	}

	private void PayCoins(float iCoins, Vector3 iPosition)
	{
		coinsNotDropped += iCoins * (float)GameModel.instance.playerModel.playerInfo.GetMultiplier();
		int coins = (int)coinsNotDropped;
		if(coins >= 1)
		{
			coinsNotDropped -= coins;
			PlayScene.instance.DropCoinsOnGround(coins, iPosition);
		}
	}

	private void KillBoss(bool iIsDramaticKill, WeaponID iWeaponID, BodyPart iBodyPart)
	{
		bool hadCrown = pushCoinReward > 0 || pushDiamondReward > 0;
		SetToDead();

		if(iIsDramaticKill)
		{
			SoundManager.instance.PlaySound(SoundEnum.soundDramaticKill);
			PlayScene.instance.AlterTime(0.25f, 1f);
		}

		DropKillRewards(hadCrown);
		HUD.instance.ShowHeartButton();

		if(bossDeathDelegate != null)
		{
			bossDeathDelegate(iIsDramaticKill, iWeaponID, iBodyPart, hadCrown);
		}
	}

	private void DropKillRewards(bool iHadCrown)
	{
		PlayScene playScene = PlayScene.instance;
		playScene.DropXPOnGround((int)(playScene.GetBossMaxHP() * XP_PER_MAX_HP));

		if(iHadCrown)
		{
			playScene.DropCoinsOnGround(pushCoinReward);
			playScene.DropDiamondsOnGround(pushDiamondReward);
			pushCoinReward = 0;
			pushDiamondReward = 0;
			crown.SetActive(false);
		}

		// New players find parts more often: the chance falls with the level down to the usual one.
		ServerVars serverVars = GameModel.instance.serverVars;
		float weaponPartChance = serverVars.bossWeaponPartDropChanceMax / GameModel.instance.playerModel.playerInfo.GetLevel();
		if(weaponPartChance < serverVars.bossWeaponPartDropChance)
		{
			weaponPartChance = serverVars.bossWeaponPartDropChance;
		}
		if(Random.value < weaponPartChance)
		{
			playScene.DropRandomWeaponPart(1);
		}
	}

	/// <summary>
	/// Dead with no reward and no death event, as a boss that was already dead comes back.
	/// </summary>
	public void SetToDead()
	{
		isDead = true;
		currentHP = 0;
		SetBossExpression(BossExpression.Dead);
	}

	public void KillBossNoReward()
	{
		SetToDead();
	}

	/// <summary>
	/// Back to the server's default HP, limbs put back and bullet holes gone.
	/// </summary>
	public void ReviveBoss()
	{
		isDead = false;
		currentHP = PlayScene.instance.GetBossMaxHP();
		AttachBossLimbs();

		foreach(GameObject bulletHole in bulletHoles)
		{
			Destroy(bulletHole);
		}
		bulletHoles.Clear();

		SoundManager.instance.PlaySound(SoundEnum.soundRevive1);
		ShowEffect(psSpawnPrefab, bodyTransform, EFFECT_TIME, false);
		SetBossExpression(BossExpression.Normal);
		HUD.instance.HideAndIgnoreFreeCoinButton();
	}

	public void AddCrownToBoss(float iCrownCoins, float iCrownDiamonds)
	{
		pushCoinReward += iCrownCoins;
		pushDiamondReward += iCrownDiamonds;
		crown.SetActive(true);
	}

	public void DestroyBoss()
	{
		Destroy(gameObject);
	}
	#endregion

	#region Expression and voice
	/// <summary>
	/// The face stays until changed; a dead boss keeps his dead face.
	/// </summary>
	public void SetBossExpression(BossExpression iExpression)
	{
		if(isDead && iExpression != BossExpression.Dead)
		{
			return;
		}

		StopCoroutine("ResetExpressionEnum");
		currentExpression = iExpression;
		GHTool.ChangeSprite(expressionSprite, "Expression_" + iExpression);
	}

	public void SetBossExpressionWithSound(BossExpression iExpression, BossSound iSound)
	{
		SetBossExpression(iExpression);
		if(!isDead)
		{
			PlayBossSound(iSound);
		}
	}

	public void SetBossExpressionWithText(BossExpression iExpression, BossTextID iBossTextID, float iDelay)
	{
		SetBossExpressionWithText(iExpression, GameModel.instance.bossModel.GetRandomBossText(iBossTextID), iDelay);
	}

	/// <summary>
	/// The text shows in a bubble over his head iDelay seconds later, for BUBBLE_TIME seconds.
	/// </summary>
	public void SetBossExpressionWithText(BossExpression iExpression, string iText, float iDelay)
	{
		SetBossExpression(iExpression);
		// The options can turn the talk bubble off.
		if(GameModel.bossTalkBubbleIsOn)
		{
			StartCoroutine(ShowBubbleEnum(iText, iDelay));
		}
	}

	private IEnumerator ShowBubbleEnum(string iText, float iDelay)
	{
		yield return new WaitForSeconds(iDelay);

		if(currentBubble != null)
		{
			Destroy(currentBubble);
		}
		currentBubble = Instantiate(bubblePrefab, headTransform.position + BUBBLE_OFFSET, Quaternion.identity) as GameObject;
		currentBubble.GetComponentInChildren<SpriteText>().Text = iText;
		Destroy(currentBubble, BUBBLE_TIME);
	}

	private IEnumerator ResetExpressionEnum(float iTime)
	{
		yield return new WaitForSeconds(iTime);
		SetBossExpression(BossExpression.Normal);
	}

	private void SetBossExpressionFor(BossExpression iExpression, float iTime)
	{
		SetBossExpression(iExpression);
		StartCoroutine("ResetExpressionEnum", iTime);
	}

	public void SetBossVoice(BossVoiceID iBossVoiceID)
	{
		bossVoiceID = iBossVoiceID;
	}

	private void PlayBossSound(BossSound iSound)
	{
		AudioClip[] voiceSounds = defaultVoiceSounds;
		if(bossVoiceID == BossVoiceID.Robot)
		{
			voiceSounds = robotVoiceSounds;
		}
		else if(bossVoiceID == BossVoiceID.Tet)
		{
			voiceSounds = tetVoiceSounds;
		}
		// He speaks at the boss voice volume of the options; 0 silences him.
		SoundManager.instance.PlaySound(voiceSounds[(int)iSound], headTransform.position, GameModel.bossVoiceVolume);
	}
	#endregion

	#region Actions
	public void PlayOuchAction()
	{
		SetBossExpressionWithSound(BossExpression.Surprised, BossSound.Ah);
		StartCoroutine("ResetExpressionEnum", EXPRESSION_TIME);
	}

	public void PlayElectrifiedAction(float iTime)
	{
		SetBossExpressionFor(BossExpression.Surprised, iTime);
		// The hand and foot effects are drawn for the right side and mirrored for the left.
		ShowEffect(bossElectrifiedHeadPrefab, headTransform, iTime, false);
		ShowEffect(bossElectrifiedBodyPrefab, bodyTransform, iTime, false);
		ShowEffect(bossElectrifiedRightHandPrefab, rightHandTransform, iTime, false);
		ShowEffect(bossElectrifiedRightHandPrefab, leftHandTransform, iTime, true);
		ShowEffect(bossElectrifiedRightFootPrefab, rightFootTransform, iTime, false);
		ShowEffect(bossElectrifiedRightFootPrefab, leftFootTransform, iTime, true);
	}

	public void PlayHypnotisedAction(float iTime)
	{
		SetBossExpressionFor(BossExpression.Laugh, iTime);
	}

	public void PlayDancingAction(float iTime)
	{
		SetBossExpressionFor(BossExpression.Laugh, iTime);
		PlayJumpAction(false);
	}

	public void PlayPukingAction()
	{
		SetBossExpressionWithSound(BossExpression.Puke, BossSound.Puke);
		StartCoroutine("ResetExpressionEnum", EFFECT_TIME);
		ShowEffect(psPukePrefab, headTransform, EFFECT_TIME, false);
	}

	/// <summary>
	/// Opens and closes his mouth iChews times.
	/// </summary>
	public void PlayChewingAction(int iChews)
	{
		StartCoroutine(ChewEnum(iChews));
	}

	private IEnumerator ChewEnum(int iChews)
	{
		for(int i = 0; i < iChews; i++)
		{
			SetBossExpression(BossExpression.Surprised);
			yield return new WaitForSeconds(CHEW_TIME);
			SetBossExpression(BossExpression.Normal);
			yield return new WaitForSeconds(CHEW_TIME);
		}
	}

	public void PlayTwitchingAction()
	{
		foreach(BodyPart limb in limbs)
		{
			Vector3 twitch = new Vector3(Random.Range(-TWITCH_SPEED, TWITCH_SPEED), Random.Range(-TWITCH_SPEED, TWITCH_SPEED), 0);
			limb.GetComponent<Rigidbody>().AddForce(twitch, ForceMode.VelocityChange);
		}
	}

	public void PlayJumpAction(bool iIsBigJump)
	{
		float jumpSpeed = iIsBigJump ? BIG_JUMP_SPEED : JUMP_SPEED;
		body.GetComponent<Rigidbody>().AddForce(Vector3.up * jumpSpeed, ForceMode.VelocityChange);
	}

	public void PlayDizzyAction()
	{
		SetBossExpressionFor(BossExpression.Sad, DIZZY_TIME);
		ShowEffect(psDizzyPrefab, headTransform, DIZZY_TIME, false);
	}

	public void PlayDazzledAction()
	{
		SetBossExpressionFor(BossExpression.Surprised, DAZZLED_TIME);
		ShowEffect(psDizzyPrefab, headTransform, DAZZLED_TIME, false);
	}

	public void PlayBossCryAction()
	{
		SetBossExpressionFor(BossExpression.Sad, CRY_TIME);
		ShowEffect(psTearsPrefab, headTransform, CRY_TIME, false);
	}

	/// <summary>
	/// The effect rides on the part for iTime seconds. InstantiateManagedGO may refuse it when too
	/// many effects are running, and then nothing shows.
	/// </summary>
	private void ShowEffect(GameObject iPrefab, Transform iPart, float iTime, bool iIsMirrored)
	{
		GameObject effect = PlayScene.instance.InstantiateManagedGO(iPrefab, iPart.position, iPart.rotation);
		if(effect != null)
		{
			effect.transform.parent = iPart;
			if(iIsMirrored)
			{
				Vector3 scale = effect.transform.localScale;
				scale.x = -scale.x;
				effect.transform.localScale = scale;
			}
			Destroy(effect, iTime);
		}
	}
	#endregion

	#region Colour
	public void changeEntireBossColour(Color iColor, float iTime, bool iIsFading)
	{
		changeEntireBossColour(iColor, iTime, iIsFading, false, 0);
	}

	/// <summary>
	/// Tints every sprite of the boss to iColor, fading over iTime unless iIsFading is off; with
	/// iIsReverting he fades back to his own colours iRevertDelay seconds later.
	/// </summary>
	public void changeEntireBossColour(Color iColor, float iTime, bool iIsFading, bool iIsReverting, float iRevertDelay)
	{
		StartColourChange(iColor, iIsFading ? iTime : 0, iRevertDelay, iIsReverting);
	}

	/// <summary>
	/// Fades to iColor over iTime, keeps it iDuration seconds, then fades back, unless permanent.
	/// </summary>
	public void ChangeBossColour_New(Color iColor, float iTime, float iDuration, bool iIsPermanent, bool iIsInstant)
	{
		StartColourChange(iColor, iIsInstant ? 0 : iTime, iDuration, !iIsPermanent);
	}

	private void StartColourChange(Color iColor, float iFadeTime, float iStayTime, bool iIsReverting)
	{
		// The latest change wins over one still running.
		if(colourCoroutine != null)
		{
			StopCoroutine(colourCoroutine);
		}
		colourCoroutine = StartCoroutine(ColourEnum(iColor, iFadeTime, iStayTime, iIsReverting));
	}

	private IEnumerator ColourEnum(Color iColor, float iFadeTime, float iStayTime, bool iIsReverting)
	{
		yield return FadeColourEnum(iColor, iFadeTime);
		if(iIsReverting)
		{
			yield return new WaitForSeconds(iStayTime);
			yield return FadeColourEnum(GHConst.COLOR_REGULAR, iFadeTime);
		}
	}

	private IEnumerator FadeColourEnum(Color iColor, float iFadeTime)
	{
		Color[] startColors = new Color[bossSprites.Length];
		for(int i = 0; i < bossSprites.Length; i++)
		{
			startColors[i] = bossSprites[i].color;
		}

		float elapsed = 0;
		while(elapsed < iFadeTime)
		{
			elapsed += Time.deltaTime;
			float t = Mathf.Clamp01(elapsed / iFadeTime);
			for(int i = 0; i < bossSprites.Length; i++)
			{
				Color c = startColors[i];
				bossSprites[i].color = new Color(c.r + (iColor.r - c.r) * t, c.g + (iColor.g - c.g) * t, c.b + (iColor.b - c.b) * t, c.a + (iColor.a - c.a) * t);
			}
			yield return null;
		}

		foreach(tk2dBaseSprite sprite in bossSprites)
		{
			sprite.color = iColor;
		}
	}
	#endregion

	#region Limbs
	public void addBulletHole(GameObject iBodyPartGO)
	{
		if(!GameModel.instance.serverVars.canCutLimbsAndBulletHoles)
		{
			return;
		}

		Vector3 pos = iBodyPartGO.transform.position;
		pos.x += Random.Range(-0.05f, 0.05f);
		pos.y += Random.Range(-0.05f, 0.05f);
		pos.z = BOSS_REMAINS_Z;
		GameObject bulletHole = PlayScene.instance.InstantiateManagedGO(bossBulletHolePrefab, pos, Quaternion.identity);
		if(bulletHole != null)
		{
			bulletHole.transform.parent = iBodyPartGO.transform;
			bulletHoles.Add(bulletHole);
		}
	}

	public void SeverBossLimb(BodyPartType iBodyPartType)
	{
		SeverBossLimb(iBodyPartType, Vector3.zero, true, false, 0);
	}

	public void SeverBossLimb(GameObject iLimbGO)
	{
		SeverBossLimb(iLimbGO, Vector3.zero, true);
	}

	public void SeverBossLimb(GameObject iLimbGO, Vector3 iForce, bool iShowBlood)
	{
		SeverBossLimb(iLimbGO.GetComponent<BodyPart>().bodyPartType, iForce, iShowBlood, false, 0);
	}

	/// <summary>
	/// Cuts the limb off the body, only where rated R and the server allow it; the body itself
	/// cannot be cut. With iIsReattaching it is put back iReattachTime seconds later, otherwise it
	/// stays off until AttachBossLimbs or a revive.
	/// </summary>
	public void SeverBossLimb(BodyPartType iBodyPartType, Vector3 iForce, bool iShowBlood, bool iIsReattaching, float iReattachTime)
	{
		if(!GameModel.IsRatedR() || !GameModel.instance.serverVars.canCutLimbsAndBulletHoles)
		{
			return;
		}

		int limbIndex = GetLimbIndex(iBodyPartType);
		if(limbIndex < 0 || isLimbSevered[limbIndex])
		{
			return;
		}

		BodyPart limb = limbs[limbIndex];
		isLimbSevered[limbIndex] = true;
		Destroy(limb.GetComponent<ConfigurableJoint>());
		limb.GetComponent<Rigidbody>().AddForce(iForce);

		SoundManager.instance.PlaySound(Random.value < 0.5f ? SoundEnum.soundBoneBreak1 : SoundEnum.soundBoneBreak2);

		if(iShowBlood && GameModel.instance.CanDoBlood())
		{
			// The head leaves the big wound on the body, hands and feet the small one.
			GameObject woundPS = iBodyPartType == BodyPartType.Head ? limbSeveredPS : limbSeveredPSSmall;
			ShowEffect(woundPS, bodyTransform, EFFECT_TIME, false);
			ShowEffect(limbSeveredPSLimb, limb.transform, EFFECT_TIME, false);
		}

		if(iIsReattaching)
		{
			StartCoroutine(AttachLimbSoon(limbIndex, iReattachTime));
		}
	}

	private IEnumerator AttachLimbSoon(int iLimbIndex, float iTime)
	{
		yield return new WaitForSeconds(iTime);
		AttachLimb(iLimbIndex);
	}

	public void AttachBossLimbs()
	{
		for(int i = 0; i < limbs.Length; i++)
		{
			AttachLimb(i);
		}
	}

	/// <summary>
	/// Puts a severed limb back where it sat on the body and joins it again.
	/// </summary>
	private void AttachLimb(int iLimbIndex)
	{
		if(!isLimbSevered[iLimbIndex])
		{
			return;
		}
		isLimbSevered[iLimbIndex] = false;

		Transform limbTransform = limbs[iLimbIndex].transform;
		limbTransform.position = bodyTransform.TransformPoint(limbOffsets[iLimbIndex]);
		limbTransform.rotation = bodyTransform.rotation * limbRotations[iLimbIndex];
		limbs[iLimbIndex].GetComponent<Rigidbody>().velocity = body.GetComponent<Rigidbody>().velocity;

		ConfigurableJoint joint = limbs[iLimbIndex].gameObject.AddComponent<ConfigurableJoint>();
		joint.connectedBody = body.GetComponent<Rigidbody>();
		joint.angularZMotion = limbAngularZMotions[iLimbIndex];
	}

	private int GetLimbIndex(BodyPartType iBodyPartType)
	{
		for(int i = 0; i < limbs.Length; i++)
		{
			if(limbs[i].bodyPartType == iBodyPartType)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// The weapon sticks to the body part and moves with it.
	/// </summary>
	public void AttachToBoss(GameObject iWeaponGO, GameObject iBodyPartGO)
	{
		iWeaponGO.transform.parent = iBodyPartGO.transform;
	}

	public void DetachFromBoss(GameObject iWeaponGO)
	{
		iWeaponGO.transform.parent = null;
	}
	#endregion

	#region Body
	public void MakeBossKinematic(bool iIsKinematic)
	{
		foreach(BodyPart part in allParts)
		{
			part.GetComponent<Rigidbody>().isKinematic = iIsKinematic;
		}
	}

	/// <summary>
	/// Moves the whole ragdoll so the body stands at iPos's x and y, keeping his shape and depth.
	/// </summary>
	public void MoveBossTo(Vector3 iPos)
	{
		Vector3 offset = iPos - bodyTransform.position;
		offset.z = 0;
		foreach(BodyPart part in allParts)
		{
			part.transform.position += offset;
		}
	}

	public bool IsBeingDragged()
	{
		foreach(BodyPart part in allParts)
		{
			if(part.GetComponent<DraggableObject>().isBeingDragged)
			{
				return true;
			}
		}
		return false;
	}
	#endregion
}
