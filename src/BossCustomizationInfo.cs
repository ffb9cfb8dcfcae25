/*
 * Describes one purchasable boss customization item: its category, the single ID it carries, coin
 * and diamond prices, unlock level, and flags for bought, unlocked, rated R and new. Each
 * constructor overload is chosen by the type of its ID argument, sets the category and stores only
 * that ID. The typed getters return the stored ID only when asked for the item's own category.
 * Unlock state is worked out once, at construction, from the player's level in GameModel, and
 * IsNew copies the new flag into per-category dictionaries on GameModel's boss model.
 */
using UnityEngine;

public class BossCustomizationInfo { 

	/// <summary>
	/// A constructor sets only the field that matches bossCustomizationCategory; the other ID
	/// fields keep their enum default, which is why each getter checks the category first.
	/// </summary>
	private BossVoiceID bossVoiceID;
	private BossBaseID bossBaseID;
	private ClothingID clothingID;
	private ShoeID shoeID;
	private HatID hatID;
	private BeardID beardID;
	EyeID eyeID;
	HairID hairID;
	MouthID mouthID;
	NoseID noseID;
	GlassesID glassesID;

	/// <summary>
	/// Order matters in every overload: isBought and levelToUnlock must be assigned before
	/// SetLockedState runs, because it reads both, and calling it earlier would compare against
	/// zero and false. GameModel.instance and its player info must already exist whenever an item
	/// is built.
	/// </summary>
	public BossCustomizationInfo(float costCoin, float costDiamond, bool iIsBought, int levelToUnlock, bool iIsRatedR, BossVoiceID bossVoiceID, bool iIsNew)
	{
		this.costCoin = costCoin;
		this.costDiamond = costDiamond;
		bossCustomizationCategory = BossCustomizationCategory.BossVoice;
		this.bossVoiceID = bossVoiceID;
		this.levelToUnlock = levelToUnlock;
		isBought = iIsBought;
		isUnlocked = SetLockedState ();
		isRatedR = iIsRatedR;
		isNew = iIsNew;
	}

	public BossCustomizationInfo(float costCoin, float costDiamond, bool iIsBought, int levelToUnlock, bool iIsRatedR, BossBaseID bossBaseID, bool iIsNew)
	{
		this.costCoin = costCoin;
		this.costDiamond = costDiamond;
		bossCustomizationCategory = BossCustomizationCategory.BossBase;
		this.bossBaseID = bossBaseID;
		this.levelToUnlock = levelToUnlock;
		isBought = iIsBought;
		isUnlocked = SetLockedState ();
		isRatedR = iIsRatedR;
		isNew = iIsNew;
	}

	public BossCustomizationInfo(float costCoin, float costDiamond, bool iIsBought, int levelToUnlock, bool iIsRatedR, ClothingID clothingID, bool iIsNew)
	{
		this.costCoin = costCoin;
		this.costDiamond = costDiamond;
		bossCustomizationCategory = BossCustomizationCategory.Clothing;
		this.clothingID = clothingID;
		this.levelToUnlock = levelToUnlock;
		isBought = iIsBought;
		isUnlocked = SetLockedState ();
		isRatedR = iIsRatedR;
		isNew = iIsNew;
	}

	public BossCustomizationInfo(float costCoin, float costDiamond, bool iIsBought, int levelToUnlock, bool iIsRatedR, ShoeID shoeID, bool iIsNew)
	{
		this.costCoin = costCoin;
		this.costDiamond = costDiamond;
		bossCustomizationCategory = BossCustomizationCategory.Shoe;
		this.shoeID = shoeID;
		this.levelToUnlock = levelToUnlock;
		isBought = iIsBought;
		isUnlocked = SetLockedState ();
		isRatedR = iIsRatedR;
		isNew = iIsNew;
	}

	public BossCustomizationInfo(float costCoin, float costDiamond, bool iIsBought, int levelToUnlock, bool iIsRatedR, HatID hatID, bool iIsNew)
	{
		this.costCoin = costCoin;
		this.costDiamond = costDiamond;
		bossCustomizationCategory = BossCustomizationCategory.Hat;
		this.hatID = hatID;
		this.levelToUnlock = levelToUnlock;
		isBought = iIsBought;
		isUnlocked = SetLockedState ();
		isRatedR = iIsRatedR;
		isNew = iIsNew;
	}


	public BossCustomizationInfo(float costCoin, float costDiamond, bool iIsBought, int levelToUnlock, bool iIsRatedR, BeardID beardID, bool iIsNew)
	{
		this.costCoin = costCoin;
		this.costDiamond = costDiamond;
		bossCustomizationCategory = BossCustomizationCategory.Beard;
		this.beardID = beardID;
		this.levelToUnlock = levelToUnlock;
		isBought = iIsBought;
		isUnlocked = SetLockedState ();
		isRatedR = iIsRatedR;
		isNew = iIsNew;
	}

	public BossCustomizationInfo(float costCoin, float costDiamond, bool iIsBought, int levelToUnlock, bool iIsRatedR, EyeID eyeID, bool iIsNew)
	{
		this.costCoin = costCoin;
		this.costDiamond = costDiamond;
		bossCustomizationCategory = BossCustomizationCategory.Eye;
		this.eyeID = eyeID;
		this.levelToUnlock = levelToUnlock;
		isBought = iIsBought;
		isUnlocked = SetLockedState ();
		isRatedR = iIsRatedR;
		isNew = iIsNew;
	}

	public BossCustomizationInfo(float costCoin, float costDiamond, bool iIsBought, int levelToUnlock, bool iIsRatedR, HairID hairID, bool iIsNew)
	{
		this.costCoin = costCoin;
		this.costDiamond = costDiamond;
		bossCustomizationCategory = BossCustomizationCategory.Hair;
		this.hairID = hairID;
		this.levelToUnlock = levelToUnlock;
		isBought = iIsBought;
		isUnlocked = SetLockedState ();
		isRatedR = iIsRatedR;
		isNew = iIsNew;
	}

	public BossCustomizationInfo(float costCoin, float costDiamond, bool iIsBought, int levelToUnlock, bool iIsRatedR, MouthID mouthID, bool iIsNew)
	{
		this.costCoin = costCoin;
		this.costDiamond = costDiamond;
		bossCustomizationCategory = BossCustomizationCategory.Mouth;
		this.mouthID = mouthID;
		this.levelToUnlock = levelToUnlock;
		isBought = iIsBought;
		isUnlocked = SetLockedState ();
		isRatedR = iIsRatedR;
		isNew = iIsNew;
	}

	public BossCustomizationInfo(float costCoin, float costDiamond, bool iIsBought, int levelToUnlock, bool iIsRatedR, NoseID noseID, bool iIsNew)
	{
		this.costCoin = costCoin;
		this.costDiamond = costDiamond;
		bossCustomizationCategory = BossCustomizationCategory.Nose;
		this.noseID = noseID;
		this.levelToUnlock = levelToUnlock;
		isBought = iIsBought;
		isUnlocked = SetLockedState ();
		isRatedR = iIsRatedR;
		isNew = iIsNew;
	}

	public BossCustomizationInfo(float costCoin, float costDiamond, bool iIsBought, int levelToUnlock, bool iIsRatedR, GlassesID glassesID, bool iIsNew)
	{
		this.costCoin = costCoin;
		this.costDiamond = costDiamond;
		bossCustomizationCategory = BossCustomizationCategory.Glasses;
		this.glassesID = glassesID;
		this.levelToUnlock = levelToUnlock;
		isBought = iIsBought;
		isUnlocked = SetLockedState ();
		isRatedR = iIsRatedR;
		isNew = iIsNew;
	}

	/// <summary>
	/// Set once by the chosen constructor and never changed; it decides which ID field is
	/// meaningful and which dictionary IsNew writes to.
	/// </summary>
	public BossCustomizationCategory bossCustomizationCategory
	{
		get; private set;
	}

	public float costCoin
	{
		get; private set;
	}

	public float costDiamond
	{
		get; private set;
	}

	public int levelToUnlock
	{
		get; private set;
	}

	/// <summary>
	/// Fixed at construction, so a later rise in player level does not change it; only
	/// UnlockCustomization does.
	/// </summary>
	public bool isUnlocked
	{
		get; private set;
	}

	public bool isBought
	{
		get; private set;
	}

	public bool isRatedR
	{
		get; private set;
	}

	public bool isNew
	{
		get; private set;
	}

	/// <summary>
	/// Despite the name, returns true when the item counts as unlocked: either it is already
	/// bought, or the player's level has reached levelToUnlock. With levelToUnlock 5, player level
	/// 5 gives true because the test is &lt;=, while level 4 and not bought gives false.
	/// </summary>
	bool SetLockedState()
	{
		if (isBought || levelToUnlock <= GameModel.instance.playerModel.playerInfo.GetLevel()) {
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Voice items fall back to BossVoiceID.Default when the category differs; the getters below
	/// use the same check but fall back to None.
	/// </summary>
	public BossVoiceID GetBossVoiceID()
	{
		if (bossCustomizationCategory == BossCustomizationCategory.BossVoice) {
			return bossVoiceID;
		}
		return BossVoiceID.Default;
	}

	public BossBaseID GetBossBaseID()
	{
		if (bossCustomizationCategory == BossCustomizationCategory.BossBase) {
			return bossBaseID;
		}
		return BossBaseID.None;
	}

	public ClothingID GetClothingID()
	{
		if (bossCustomizationCategory == BossCustomizationCategory.Clothing) {
			return clothingID;
		}
		return ClothingID.None;
	}

	public ShoeID GetShoeID()
	{
		if (bossCustomizationCategory == BossCustomizationCategory.Shoe) {
			return shoeID;
		}
		return ShoeID.None;
	}

	public HatID GetHatID()
	{
		if (bossCustomizationCategory == BossCustomizationCategory.Hat) {
			return hatID;
		}
		return HatID.None;
	}

	public BeardID GetBeardID()
	{
		if (bossCustomizationCategory == BossCustomizationCategory.Beard) {
			return beardID;
		}
		return BeardID.None;
	}

	public EyeID GetEyeID()
	{
		if (bossCustomizationCategory == BossCustomizationCategory.Eye) {
			return eyeID;
		}
		return EyeID.None;
	}

	public HairID GetHairID()
	{
		if (bossCustomizationCategory == BossCustomizationCategory.Hair) {
			return hairID;
		}
		return HairID.None;
	}

	public MouthID GetMouthID()
	{
		if (bossCustomizationCategory == BossCustomizationCategory.Mouth) {
			return mouthID;
		}
		return MouthID.None;
	}

	public NoseID GetNoseID()
	{
		if (bossCustomizationCategory == BossCustomizationCategory.Nose) {
			return noseID;
		}
		return NoseID.None;
	}

	public GlassesID GetGlassesID()
	{
		if (bossCustomizationCategory == BossCustomizationCategory.Glasses) {
			return glassesID;
		}
		return GlassesID.None;
	}

	/// <summary>
	/// Diamond pricing depends only on costDiamond, so zero or a negative value means the item is
	/// treated as priced in coins.
	/// </summary>
	public bool IsCostDiamonds()
	{
		return (costDiamond > 0);
	}

	/// <summary>
	/// Only sets the local flag; isBought and the new-state dictionaries are left as they are.
	/// </summary>
	public void UnlockCustomization()
	{
		isUnlocked = true;
	}

	/// <summary>
	/// Updates the local flag and then copies it into the boss model's new-state dictionary for
	/// this category, keyed by the stored ID; the indexer adds the key if it is absent and
	/// overwrites it otherwise. BossVoice has no case here, so voice items change only the local
	/// field.
	/// </summary>
	public void IsNew(bool iIsNew)
	{
		isNew = iIsNew;
		switch(bossCustomizationCategory)
		{
		case BossCustomizationCategory.Beard:
			GameModel.instance.bossModel.beardNewStates[beardID] = isNew;
			break;
		case BossCustomizationCategory.BossBase:
			GameModel.instance.bossModel.bossBaseNewStates[bossBaseID] = isNew;
			break;
		case BossCustomizationCategory.Clothing:
			GameModel.instance.bossModel.clothingNewStates[clothingID] = isNew;
			break;
		case BossCustomizationCategory.Eye:
			GameModel.instance.bossModel.eyeNewStates[eyeID] = isNew;
			break;
		case BossCustomizationCategory.Glasses:
			GameModel.instance.bossModel.glassesNewStates[glassesID] = isNew;
			break;
		case BossCustomizationCategory.Hair:
			GameModel.instance.bossModel.hairNewStates[hairID] = isNew;
			break;
		case BossCustomizationCategory.Hat:
			GameModel.instance.bossModel.hatNewStates[hatID] = isNew;
			break;
		case BossCustomizationCategory.Mouth:
			GameModel.instance.bossModel.mouthNewStates[mouthID] = isNew;
			break;
		case BossCustomizationCategory.Nose:
			GameModel.instance.bossModel.noseNewStates[noseID] = isNew;
			break;
		case BossCustomizationCategory.Shoe:
			GameModel.instance.bossModel.shoeNewStates[shoeID] = isNew;
			break;
		}
	}

	/// <summary>
	/// Marks the item bought and no longer new on this object only; it does not write to the boss
	/// model's new-state dictionaries, and it does not touch isUnlocked.
	/// </summary>
	public void BuyCustomization()
	{
		isBought = true;
		isNew = false;
	}

	/// <summary>
	/// Converts the coin price at a fixed 20 coins per diamond with no rounding: 500 coins gives 25
	/// diamonds, and 30 coins gives 1.5.
	/// </summary>
	public float GetInstantDiamondBuyCost()
	{
		return costCoin / 20f;
	}
}
