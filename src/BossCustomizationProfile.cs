/*
 * Holds one boss character's look (base body, voice, clothing, shoes, beard, eyes, hair, mouth,
 * nose, hat, glasses) together with a display name and an index. A profile comes from a saved
 * dictionary, from one of two preset looks, or from explicit values. GetSaveDictionary writes each
 * field under the same key the dictionary constructor reads, with enums as ints, so a saved
 * profile can be rebuilt from its own output. The Update methods change one field at a time, and
 * they are the only outside path to the name and index.
 */
using System.Collections.Generic;
/// <summary>
/// Saved as its int value, so Default is 0, Robot is 1 and Tet is 2 by implicit numbering;
/// reordering members changes what old saves load as.
/// </summary>
public enum BossVoiceID
{
    Default,
    Robot,
    Tet
};

public class BossCustomizationProfile
{
    /// <summary>
    /// Each enum is read back as an int and cast, and the cast does not check that the int names a
    /// defined member. The key set must match GetSaveDictionary exactly.
    /// </summary>
    public BossCustomizationProfile(Dictionary<string, object> iSavedDictionary)
    {
        this.bossBaseID = (BossBaseID)GHTool.GetIntFromDict("bossBaseID", iSavedDictionary);
        this.bossVoiceID = (BossVoiceID)GHTool.GetIntFromDict("bossVoiceID", iSavedDictionary);
        this.clothingID = (ClothingID)GHTool.GetIntFromDict("clothingID", iSavedDictionary);
        this.shoeID = (ShoeID)GHTool.GetIntFromDict("shoeID", iSavedDictionary);
        this.beardID = (BeardID)GHTool.GetIntFromDict("beardID", iSavedDictionary);
        this.eyeID = (EyeID)GHTool.GetIntFromDict("eyeID", iSavedDictionary);
        this.hairID = (HairID)GHTool.GetIntFromDict("hairID", iSavedDictionary);
        this.mouthID = (MouthID)GHTool.GetIntFromDict("mouthID", iSavedDictionary);
        this.noseID = (NoseID)GHTool.GetIntFromDict("noseID", iSavedDictionary);
        this.hatID = (HatID)GHTool.GetIntFromDict("hatID", iSavedDictionary);
        this.glassesID = (GlassesID)GHTool.GetIntFromDict("glassesID", iSavedDictionary);
        // The name is read with the dictionary indexer, so a save without a "bossName" key throws
        // KeyNotFoundException, and a null value throws on ToString.
        this.bossName = iSavedDictionary["bossName"].ToString();
        this.bossIndex = GHTool.GetIntFromDict("bossIndex", iSavedDictionary);
    }

    /// <summary>
    /// Both presets share the Joe base, Joe shoes, Joe mouth, no hat, glasses or nose, the Default
    /// voice and index 0. true adds the Joe suit, eyes, hair and beard with the fixed name "Joe".
    /// false uses a black suit, Eye2, JoesDad hair and no beard.
    /// </summary>
    public BossCustomizationProfile(bool iJoe)
    {
        bossVoiceID = BossVoiceID.Default;
        bossIndex = 0;

        if (iJoe)
        {
            this.bossBaseID = BossBaseID.JoeBase;
            this.hatID = HatID.None;
            this.glassesID = GlassesID.None;
            this.clothingID = ClothingID.JoeSuit;
            this.shoeID = ShoeID.JoeShoes;
            this.eyeID = EyeID.JoeEye;
            this.mouthID = MouthID.JoeMouth;
            this.noseID = NoseID.None;
            this.hairID = HairID.JoeHair;
            this.beardID = BeardID.JoeBeard;
            this.bossName = "Joe";
        }
        else
        {
            this.bossBaseID = BossBaseID.JoeBase;
            this.hatID = HatID.None;
            this.glassesID = GlassesID.None;

            this.clothingID = ClothingID.BlackSuit;
            this.shoeID = ShoeID.JoeShoes;
            this.eyeID = EyeID.Eye2;
            this.noseID = NoseID.None;
            this.mouthID = MouthID.JoeMouth;
            this.hairID = HairID.JoesDad;
            this.beardID = BeardID.None;

            // The localized string is copied at construction, so a later language change does not
            // rename this profile.
            this.bossName = Localization.GetLocalizedString(161);
        }
    }

    /// <summary>
    /// Copies every argument as given, with no range or null checks; iBossIndex becomes bossIndex.
    /// </summary>
    public BossCustomizationProfile(
        BossBaseID bossBaseID
        , BossVoiceID bossVoiceID
        , ClothingID clothingID
        , ShoeID shoeID
        , BeardID beardID
        , EyeID eyeID
        , HairID hairID
        , MouthID mouthID
        , NoseID noseID
        , HatID hatID
        , GlassesID glassesID
        , string bossName
        , int iBossIndex
    )
    {
        this.bossBaseID = bossBaseID;
        this.bossVoiceID = bossVoiceID;
        this.clothingID = clothingID;
        this.shoeID = shoeID;
        this.beardID = beardID;
        this.eyeID = eyeID;
        this.hairID = hairID;
        this.mouthID = mouthID;
        this.noseID = noseID;
        this.hatID = hatID;
        this.glassesID = glassesID;
        this.bossName = bossName;
        this.bossIndex = iBossIndex;
    }

    public BossBaseID bossBaseID { get; set; }

    public BossVoiceID bossVoiceID { get; set; }

    public ClothingID clothingID { get; set; }

    public ShoeID shoeID { get; set; }

    public BeardID beardID { get; set; }

    public EyeID eyeID { get; set; }

    public HairID hairID { get; set; }

    public MouthID mouthID { get; set; }

    public NoseID noseID { get; set; }

    public HatID hatID { get; set; }

    public GlassesID glassesID { get; set; }

    /// <summary>
    /// Private setter: only the constructors and UpdateName change the name.
    /// </summary>
    public string bossName { get; private set; }

    /// <summary>
    /// Private setter: only the constructors and UpdateIndex change the index.
    /// </summary>
    public int bossIndex { get; private set; }

    /// <summary>
    /// Builds a new dictionary on each call, so a caller can edit the result without touching this
    /// profile. Enums are stored as ints, the name as a string and the index as an int.
    /// </summary>
    public Dictionary<string, object> GetSaveDictionary()
    {
        return new Dictionary<string, object>
        {
            ["bossBaseID"] = (int)this.bossBaseID,
            ["bossVoiceID"] = (int)this.bossVoiceID,
            ["clothingID"] = (int)this.clothingID,
            ["shoeID"] = (int)this.shoeID,
            ["beardID"] = (int)this.beardID,
            ["eyeID"] = (int)this.eyeID,
            ["hairID"] = (int)this.hairID,
            ["mouthID"] = (int)this.mouthID,
            ["noseID"] = (int)this.noseID,
            ["hatID"] = (int)this.hatID,
            ["glassesID"] = (int)this.glassesID,
            ["bossName"] = this.bossName,
            ["bossIndex"] = this.bossIndex
        };
    }

    /// <summary>
    /// Stores the index without bounds checks.
    /// </summary>
    public void UpdateIndex(int index)
    {
        this.bossIndex = index;
    }

    public void UpdateName(string iName)
    {
        this.bossName = iName;
    }

    /// <summary>
    /// This and the Update methods below assign straight to properties that also have public
    /// setters, so either path has the same effect.
    /// </summary>
    public void UpdateVoice(BossVoiceID iVoice)
    {
        this.bossVoiceID = iVoice;
    }

    public void UpdateBossBase(BossBaseID iBossBase)
    {
        this.bossBaseID = iBossBase;
    }

    public void UpdateClothing(ClothingID iClothing)
    {
        this.clothingID = iClothing;
    }

    public void UpdateShoes(ShoeID iShoes)
    {
        this.shoeID = iShoes;
    }

    public void UpdateBeard(BeardID iBeard)
    {
        this.beardID = iBeard;
    }

    public void UpdateEye(EyeID iEye)
    {
        this.eyeID = iEye;
    }

    public void UpdateHair(HairID iHair)
    {
        this.hairID = iHair;
    }

    public void UpdateMouth(MouthID iMouth)
    {
        this.mouthID = iMouth;
    }

    public void UpdateNose(NoseID iNose)
    {
        this.noseID = iNose;
    }

    public void UpdateHat(HatID iHat)
    {
        this.hatID = iHat;
    }

    public void UpdateGlasses(GlassesID iGlasses)
    {
        this.glassesID = iGlasses;
    }
}
