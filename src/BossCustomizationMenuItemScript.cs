/*
 * A list entry in the boss customization menu that shows one option: its number, a "new" badge, a
 * locked or price tag, and a base sprite with the option's icon. Each InitScriptFor method looks
 * up the option's info in the boss model by its ID. It then records the ID value and a zero-based
 * scroll index, draws the entry and connects taps on clickArea to the caller's callback. A locked
 * entry listens for XP updates and redraws itself as unlocked once the player's level reaches the
 * required level. The language and XP subscriptions go onto static delegates, and OnDestroy
 * removes both.
 */
using UnityEngine;

public class BossCustomizationMenuItemScript : MonoBehaviour
{
    public UIButton clickArea;
    public SpriteText indexText;
    public tk2dSprite customizationBase;
    public tk2dSprite customizationIcon1;
    public tk2dSprite customizationIcon2;
    public GameObject lockedGO;
    public tk2dSprite lockedCostIcon;
    public SpriteText lockedCost;
    public SpriteText lockedLevel;
    public SpriteText lockedLabel;
    public GameObject buyButtonGO;
    public SpriteText buyLabel;
    public GameObject unlockedGO;
    public GameObject unlockedTagGO;
    public SpriteText unlockedCost;
    public tk2dSprite unlockedCostIcon;

    private BossCustomizationInfo info;

    /// <summary>
    /// Callback raised on a tap; the handler passes the item's category and its zero-based
    /// scrollIndex as iID, not enumIndex.
    /// </summary>
    public delegate void BossCustomizationMenuItemClickedDelegate(BossCustomizationCategory iCategory, int iID);
    public BossCustomizationMenuItemClickedDelegate bossCustomizationMenuItemClickedDelegate;
    public delegate void UpdateCategoryIconDelegate(WeaponCategory iWeaponCategory);
    public static UpdateCategoryIconDelegate updateCategoryIconDelegate;

    /// <summary>
    /// Integer value of whichever ID enum was passed to the InitScriptFor method that set up this
    /// item.
    /// </summary>
    public int enumIndex
    {
        get;
        private set;
    }

    /// <summary>
    /// Zero-based position in the scroll list, derived from the one-based iScrollIndex given to
    /// init; for example, iScrollIndex 3 shows "3" but stores 2.
    /// </summary>
    public int scrollIndex
    {
        get;
        private set;
    }

    /// <summary>
    /// Prefab for the "new" badge; ShowNewIcon creates nothing when it is unassigned.
    /// </summary>
    public GameObject newIconPrefab;

    private GameObject newIconGO;
    /// <summary>
    /// Sprite names used by GHTool.ChangeSprite and SetSprite for the currency icons and the base
    /// images.
    /// </summary>
    private string DIAMOND_ICON = "menuDiamondIcon";
    private string COIN_ICON = "menuCoinIcon";
    private string HEAD_BASE = "HeadBase";
    private string HEAD_HALF_BASE = "HeadHalfBase";
    private string NONE_BASE = "OptionOnOff";
    /// <summary>
    /// Local offset of the "new" badge, applied after it is parented to this item.
    /// </summary>
    private Vector3 NEW_ICON_POS = new Vector3(-0.15f, 0.1f, -0.5f);

    protected void Start()
    {
        // Subscribes, then applies the current language at once, so labels are correct before any
        // language change happens.
        GameModel.changedLanguageDelegate += UpdateLanguage;
        UpdateLanguage(GameModel.language);
    }

    /// <summary>
    /// Sets up a body base entry; unlike the other categories, it shows the option through
    /// customizationBase, using the sprite named after the enum value, and loads no icon.
    /// </summary>
    public void InitScriptForBodyBase(BossBaseID iBossBase, int iScrollIndex, BossCustomizationMenuItemClickedDelegate iBossCustomizationMenuItemClickedDelegate)
    {
        enumIndex = (int)iBossBase;
        // Call only one InitScriptFor method, and only once per item, because each call adds to
        // the callback and input delegates and a repeated call would fire them more than once per
        // tap.
        scrollIndex = iScrollIndex - 1;
        info = GameModel.instance.bossModel.allBossBaseInfo[iBossBase];

        indexText.Text = iScrollIndex + string.Empty;

        if (info.isNew)
        {
            ShowNewIcon();
        }

        // The currency is chosen by the info: diamond items pass costDiamond, and all others pass
        // costCoin.
        if (info.IsCostDiamonds())
        {
            SetUpTag(info.isUnlocked, info.isBought, true, info.costDiamond);
        }
        else
        {
            SetUpTag(info.isUnlocked, info.isBought, false, info.costCoin);
        }

        GHTool.ChangeSprite(customizationBase, iBossBase.ToString());

        bossCustomizationMenuItemClickedDelegate += iBossCustomizationMenuItemClickedDelegate;
        clickArea.AddInputDelegate(BossCustomizationMenuItemHandler);
    }

    /// <summary>
    /// Sets up a clothing entry; the base sprite is hidden and only the clothing icon is shown.
    /// </summary>
    public void InitScriptForClothing(ClothingID iClothing, int iScrollIndex, BossCustomizationMenuItemClickedDelegate iBossCustomizationMenuItemClickedDelegate)
    {
        enumIndex = (int)iClothing;
        scrollIndex = iScrollIndex - 1;
        info = GameModel.instance.bossModel.allClothingInfo[iClothing];
        indexText.Text = iScrollIndex + string.Empty;

        if (info.isNew)
        {
            ShowNewIcon();
        }

        if (info.IsCostDiamonds())
        {
            SetUpTag(info.isUnlocked, info.isBought, true, info.costDiamond);
        }
        else
        {
            SetUpTag(info.isUnlocked, info.isBought, false, info.costCoin);
        }

        bossCustomizationMenuItemClickedDelegate += iBossCustomizationMenuItemClickedDelegate;
        clickArea.AddInputDelegate(BossCustomizationMenuItemHandler);
        customizationBase.gameObject.SetActive(false);
        LoadCustomizationIcon(BossCustomizationCategory.Clothing, iClothing.ToString());
    }

    /// <summary>
    /// Sets up a shoe entry; like clothing and hats, it hides the base sprite and shows only the
    /// icon.
    /// </summary>
    public void InitScriptForShoe(ShoeID iShoe, int iScrollIndex, BossCustomizationMenuItemClickedDelegate iBossCustomizationMenuItemClickedDelegate)
    {
        enumIndex = (int)iShoe;
        scrollIndex = iScrollIndex - 1;
        info = GameModel.instance.bossModel.allShoeInfo[iShoe];
        indexText.Text = iScrollIndex + string.Empty;

        if (info.isNew)
        {
            ShowNewIcon();
        }

        if (info.IsCostDiamonds())
        {
            SetUpTag(info.isUnlocked, info.isBought, true, info.costDiamond);
        }
        else
        {
            SetUpTag(info.isUnlocked, info.isBought, false, info.costCoin);
        }

        bossCustomizationMenuItemClickedDelegate += iBossCustomizationMenuItemClickedDelegate;
        clickArea.AddInputDelegate(BossCustomizationMenuItemHandler);
        customizationBase.gameObject.SetActive(false);
        LoadCustomizationIcon(BossCustomizationCategory.Shoe, iShoe.ToString());
    }

    /// <summary>
    /// Sets up a beard entry drawn over the half-head base sprite.
    /// </summary>
    public void InitScriptForBeard(BeardID iBeard, int iScrollIndex, BossCustomizationMenuItemClickedDelegate iBossCustomizationMenuItemClickedDelegate)
    {
        enumIndex = (int)iBeard;
        scrollIndex = iScrollIndex - 1;
        info = GameModel.instance.bossModel.allBeardInfo[iBeard];
        indexText.Text = iScrollIndex + string.Empty;

        if (info.isNew)
        {
            ShowNewIcon();
        }

        if (info.IsCostDiamonds())
        {
            SetUpTag(info.isUnlocked, info.isBought, true, info.costDiamond);
        }
        else
        {
            SetUpTag(info.isUnlocked, info.isBought, false, info.costCoin);
        }

        // The half-head base is used for beards, while eyes, glasses, hair, mouth and nose use the
        // full head base.
        GHTool.ChangeSprite(customizationBase, HEAD_HALF_BASE);

        LoadCustomizationIcon(BossCustomizationCategory.Beard, iBeard.ToString());
        bossCustomizationMenuItemClickedDelegate += iBossCustomizationMenuItemClickedDelegate;
        clickArea.AddInputDelegate(BossCustomizationMenuItemHandler);
    }

    /// <summary>
    /// Sets up an eye entry drawn over the full head base sprite.
    /// </summary>
    public void InitScriptForEye(EyeID iEye, int iScrollIndex, BossCustomizationMenuItemClickedDelegate iBossCustomizationMenuItemClickedDelegate)
    {
        enumIndex = (int)iEye;
        scrollIndex = iScrollIndex - 1;
        info = GameModel.instance.bossModel.allEyeInfo[iEye];
        indexText.Text = iScrollIndex + string.Empty;

        if (info.isNew)
        {
            ShowNewIcon();
        }

        if (info.IsCostDiamonds())
        {
            SetUpTag(info.isUnlocked, info.isBought, true, info.costDiamond);
        }
        else
        {
            SetUpTag(info.isUnlocked, info.isBought, false, info.costCoin);
        }

        GHTool.ChangeSprite(customizationBase, HEAD_BASE);

        LoadCustomizationIcon(BossCustomizationCategory.Eye, iEye.ToString());

        bossCustomizationMenuItemClickedDelegate += iBossCustomizationMenuItemClickedDelegate;
        clickArea.AddInputDelegate(BossCustomizationMenuItemHandler);
    }

    /// <summary>
    /// Sets up a glasses entry drawn over the full head base sprite.
    /// </summary>
    public void InitScriptForGlasses(GlassesID iGlasses, int iScrollIndex, BossCustomizationMenuItemClickedDelegate iBossCustomizationMenuItemClickedDelegate)
    {
        enumIndex = (int)iGlasses;
        scrollIndex = iScrollIndex - 1;
        info = GameModel.instance.bossModel.allGlassesInfo[iGlasses];
        indexText.Text = iScrollIndex + string.Empty;

        if (info.isNew)
        {
            ShowNewIcon();
        }

        if (info.IsCostDiamonds())
        {
            SetUpTag(info.isUnlocked, info.isBought, true, info.costDiamond);
        }
        else
        {
            SetUpTag(info.isUnlocked, info.isBought, false, info.costCoin);
        }

        GHTool.ChangeSprite(customizationBase, HEAD_BASE);

        LoadCustomizationIcon(BossCustomizationCategory.Glasses, iGlasses.ToString());

        bossCustomizationMenuItemClickedDelegate += iBossCustomizationMenuItemClickedDelegate;
        clickArea.AddInputDelegate(BossCustomizationMenuItemHandler);
    }

    /// <summary>
    /// Sets up a hair entry drawn over the full head base sprite.
    /// </summary>
    public void InitScriptForHair(HairID iHair, int iScrollIndex, BossCustomizationMenuItemClickedDelegate iBossCustomizationMenuItemClickedDelegate)
    {
        enumIndex = (int)iHair;
        scrollIndex = iScrollIndex - 1;
        info = GameModel.instance.bossModel.allHairInfo[iHair];
        indexText.Text = iScrollIndex + string.Empty;

        if (info.isNew)
        {
            ShowNewIcon();
        }

        if (info.IsCostDiamonds())
        {
            SetUpTag(info.isUnlocked, info.isBought, true, info.costDiamond);
        }
        else
        {
            SetUpTag(info.isUnlocked, info.isBought, false, info.costCoin);
        }

        GHTool.ChangeSprite(customizationBase, HEAD_BASE);

        LoadCustomizationIcon(BossCustomizationCategory.Hair, iHair.ToString());

        bossCustomizationMenuItemClickedDelegate += iBossCustomizationMenuItemClickedDelegate;
        clickArea.AddInputDelegate(BossCustomizationMenuItemHandler);
    }

    /// <summary>
    /// Sets up a mouth entry drawn over the full head base; its icon is shifted down and scaled to
    /// 70% in LoadCustomizationIcon.
    /// </summary>
    public void InitScriptForMouth(MouthID iMouth, int iScrollIndex, BossCustomizationMenuItemClickedDelegate iBossCustomizationMenuItemClickedDelegate)
    {
        enumIndex = (int)iMouth;
        scrollIndex = iScrollIndex - 1;
        info = GameModel.instance.bossModel.allMouthInfo[iMouth];
        indexText.Text = iScrollIndex + string.Empty;

        if (info.isNew)
        {
            ShowNewIcon();
        }

        if (info.IsCostDiamonds())
        {
            SetUpTag(info.isUnlocked, info.isBought, true, info.costDiamond);
        }
        else
        {
            SetUpTag(info.isUnlocked, info.isBought, false, info.costCoin);
        }

        GHTool.ChangeSprite(customizationBase, HEAD_BASE);

        LoadCustomizationIcon(BossCustomizationCategory.Mouth, iMouth.ToString());

        bossCustomizationMenuItemClickedDelegate += iBossCustomizationMenuItemClickedDelegate;
        clickArea.AddInputDelegate(BossCustomizationMenuItemHandler);
    }

    /// <summary>
    /// Sets up a nose entry drawn over the full head base sprite.
    /// </summary>
    public void InitScriptForNose(NoseID iNose, int iScrollIndex, BossCustomizationMenuItemClickedDelegate iBossCustomizationMenuItemClickedDelegate)
    {
        enumIndex = (int)iNose;
        scrollIndex = iScrollIndex - 1;
        info = GameModel.instance.bossModel.allNoseInfo[iNose];
        indexText.Text = iScrollIndex + string.Empty;

        if (info.isNew)
        {
            ShowNewIcon();
        }

        if (info.IsCostDiamonds())
        {
            SetUpTag(info.isUnlocked, info.isBought, true, info.costDiamond);
        }
        else
        {
            SetUpTag(info.isUnlocked, info.isBought, false, info.costCoin);
        }

        GHTool.ChangeSprite(customizationBase, HEAD_BASE);

        LoadCustomizationIcon(BossCustomizationCategory.Nose, iNose.ToString());

        bossCustomizationMenuItemClickedDelegate += iBossCustomizationMenuItemClickedDelegate;
        clickArea.AddInputDelegate(BossCustomizationMenuItemHandler);
    }

    /// <summary>
    /// Sets up a hat entry; the base sprite is hidden, and the icon is offset and scaled to 70% in
    /// LoadCustomizationIcon.
    /// </summary>
    public void InitScriptForHat(HatID iHat, int iScrollIndex, BossCustomizationMenuItemClickedDelegate iBossCustomizationMenuItemClickedDelegate)
    {
        enumIndex = (int)iHat;
        scrollIndex = iScrollIndex - 1;
        info = GameModel.instance.bossModel.allHatInfo[iHat];
        indexText.Text = iScrollIndex + string.Empty;

        if (info.isNew)
        {
            ShowNewIcon();
        }

        if (info.IsCostDiamonds())
        {
            SetUpTag(info.isUnlocked, info.isBought, true, info.costDiamond);
        }
        else
        {
            SetUpTag(info.isUnlocked, info.isBought, false, info.costCoin);
        }

        bossCustomizationMenuItemClickedDelegate += iBossCustomizationMenuItemClickedDelegate;
        clickArea.AddInputDelegate(BossCustomizationMenuItemHandler);
        customizationBase.gameObject.SetActive(false);

        LoadCustomizationIcon(BossCustomizationCategory.Hat, iHat.ToString());
    }

    /// <summary>
    /// Returns the info bound by the last InitScriptFor call, or null if no init has run.
    /// </summary>
    public BossCustomizationInfo GetInfo()
    {
        return info;
    }

    /// <summary>
    /// Reacts only to TAP events and ignores other pointer events; the category comes from the
    /// bound info.
    /// </summary>
    private void BossCustomizationMenuItemHandler(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            if (bossCustomizationMenuItemClickedDelegate != null)
            {
                bossCustomizationMenuItemClickedDelegate(info.bossCustomizationCategory, scrollIndex);
            }
        }
    }

    /// <summary>
    /// Draws one of three states. A locked item shows the locked panel with its price, required
    /// level and currency icon. An unlocked, unbought item shows the unlocked panel with a price
    /// tag. An unlocked, bought item shows the unlocked panel with its tag hidden. The buy button
    /// is hidden in both unlocked states.
    /// </summary>
    private void SetUpTag(bool isUnlocked, bool isBought, bool isCostDiamonds, float cost)
    {
        if (!isUnlocked)
        {
            // Each locked item subscribes separately; the subscription is removed in UnlockByXP
            // once the level is reached, or in OnDestroy.
            PlayerInfo.updateXPDelegate += UnlockByXP;
            unlockedGO.SetActive(false);
            lockedGO.SetActive(true);
            // The float cost is turned into text by concatenation; for example, 150 shows as "150"
            // and 2.5 as "2.5".
            lockedCost.Text = cost + string.Empty;
            // Reads levelToUnlock from the info field, not from a parameter, so info must be
            // assigned before this method runs, as every caller does.
            lockedLevel.Text = info.levelToUnlock + string.Empty;
            if (isCostDiamonds)
            {
                GHTool.ChangeSprite(lockedCostIcon, DIAMOND_ICON);
            }
            else
            {
                GHTool.ChangeSprite(lockedCostIcon, COIN_ICON);
            }
        }
        else
        {
            unlockedGO.SetActive(true);
            lockedGO.SetActive(false);

            HideBuyIcon();

            if (!isBought)
            {
                if (isCostDiamonds)
                {
                    GHTool.ChangeSprite(unlockedCostIcon, DIAMOND_ICON);
                }
                else
                {
                    GHTool.ChangeSprite(unlockedCostIcon, COIN_ICON);
                }
                unlockedCost.Text = cost + string.Empty;
            }
            else
            {
                HideTag();
            }
        }
    }

    public void HideBuyIcon()
    {
        buyButtonGO.SetActive(false);
    }

    public void ShowBuyIcon()
    {
        buyButtonGO.SetActive(true);
    }

    public void HideTag()
    {
        unlockedTagGO.SetActive(false);
    }

    public void HideLockedIcon()
    {
        lockedGO.SetActive(false);
    }

    /// <summary>
    /// Called through PlayerInfo.updateXPDelegate. It acts only when the update reports a level-up
    /// and the player's level is at least levelToUnlock. For example, with levelToUnlock 5,
    /// reaching level 4 does nothing, while reaching level 5 unlocks the item, marks it new, adds
    /// the badge and redraws the tag in its unlocked state.
    /// </summary>
    private void UnlockByXP(float iXP, string iOldRank, bool iHasLeveledUp, bool iHasNewRank)
    {
        if (iHasLeveledUp)
        {
            if (GameModel.instance.playerModel.playerInfo.GetLevel() >= info.levelToUnlock)
            {
                info.UnlockCustomization();
                info.IsNew(true);
                ShowNewIcon();
                // The tag is redrawn after UnlockCustomization, so SetUpTag reads the now-unlocked
                // flag and switches from the locked panel to the price tag.
                if (info.IsCostDiamonds())
                {
                    SetUpTag(info.isUnlocked, info.isBought, true, info.costDiamond);
                }
                else
                {
                    SetUpTag(info.isUnlocked, info.isBought, false, info.costCoin);
                }
                // Unsubscribes once unlocked, so later level-ups do not unlock the item again or
                // show the badge again.
                PlayerInfo.updateXPDelegate -= UnlockByXP;
            }
        }
    }

    /// <summary>
    /// Creates at most one badge per item, because an existing newIconGO is left in place; the main
    /// menu is told to flag the category only when a badge is actually created.
    /// </summary>
    public void ShowNewIcon()
    {
        if (newIconGO == null)
        {
            if (newIconPrefab != null)
            {
                // The badge is created at the item's world position, then parented and moved to
                // NEW_ICON_POS in local space, so it follows the item as the list scrolls.
                newIconGO = (GameObject)Instantiate(newIconPrefab, transform.position, Quaternion.identity);

                if (newIconGO != null)
                {
                    newIconGO.transform.parent = transform;
                    newIconGO.transform.localPosition = NEW_ICON_POS;

                    HUD.instance.mainMenu.ShowNewIconCustomizationCategory(info.bossCustomizationCategory);
                }
            }
        }
    }

    /// <summary>
    /// Destroys the badge if one exists. The main menu is asked to recheck the category even when
    /// there was no badge, so it can clear the category's flag.
    /// </summary>
    public void HideNewIcon()
    {
        if (newIconGO != null)
        {
            Destroy(newIconGO);
        }

        HUD.instance.mainMenu.CheckNewIconCustomizationCategory(info.bossCustomizationCategory);
    }

    /// <summary>
    /// Loads the sprite named after the category and the ID string joined by an underscore; for
    /// example, category Hair with ID text X loads "Hair_X". The ID "None" shows the on/off option
    /// sprite instead and leaves the icon's position and scale unchanged.
    /// </summary>
    private void LoadCustomizationIcon(BossCustomizationCategory iBossCustomizationCategory, string iCustomizationIDAsString)
    {
        if (iCustomizationIDAsString == "None")
        {
            customizationIcon1.SetSprite(NONE_BASE);
        }
        else
        {
            customizationIcon1.SetSprite(iBossCustomizationCategory.ToString() + "_" + iCustomizationIDAsString);

            // Default placement is centred and slightly toward the camera on z (-0.005), at full
            // scale; the categories below override it.
            Vector3 uLocalPos = new Vector3(0f, 0f, -0.005f);
            float uScale = 1f;

            // Per-category adjustment: beards are raised, mouths are lowered and scaled to 70%,
            // hats are shifted and scaled to 70%, and clothing is offset. Shoes and the head
            // features not listed keep the default placement.
            if (iBossCustomizationCategory == BossCustomizationCategory.Beard)
            {
                uLocalPos = new Vector3(0f, 0.0914f, -0.005f);
            }
            else if (iBossCustomizationCategory == BossCustomizationCategory.Beard)
            {
                uLocalPos = new Vector3(0f, 0.024f, -0.005f);
            }
            else if (iBossCustomizationCategory == BossCustomizationCategory.Mouth)
            {
                uLocalPos = new Vector3(0f, -0.02f, -0.005f);
                uScale = 0.7f;
            }
            else if (iBossCustomizationCategory == BossCustomizationCategory.Hat)
            {
                uScale = 0.7f;
                uLocalPos = new Vector3(-0.021f, 0.0283f, -0.005f);
            }
            else if (iBossCustomizationCategory == BossCustomizationCategory.Clothing)
            {
                uLocalPos = new Vector3(0.028f, -0.028f, -0.005f);
            }

            customizationIcon1.transform.localPosition = uLocalPos;
            // Scale is applied to x and y only, with z kept at 1.
            customizationIcon1.transform.localScale = new Vector3(uScale, uScale, 1f);
        }
    }

    /// <summary>
    /// Removes both static subscriptions so the static delegates stop calling into this destroyed
    /// item. Removing UnlockByXP is harmless when it was never added or was already removed.
    /// </summary>
    private void OnDestroy()
    {
        GameModel.changedLanguageDelegate -= UpdateLanguage;
        PlayerInfo.updateXPDelegate -= UnlockByXP;
    }

    /// <summary>
    /// Clears both labels, applies the buy and locked fonts, and then sets the localized buy and
    /// locked strings for the current language.
    /// </summary>
    private void UpdateLanguage(Language iLanguage)
    {
        buyLabel.Text = string.Empty;
        lockedLabel.Text = string.Empty;

        FontModel f = GameModel.instance.fontModel;
        f.SetBossCustomizationBuyFont(buyLabel);
        f.SetBossCustomizationLockedFont(lockedLabel);

        buyLabel.Text = Localization.GetLocalizedString((int)SID.WEAPONSHOP_BUY_UPPER_KEY);
        lockedLabel.Text = Localization.GetLocalizedString((int)SID.CUSTOMIZEMENU_LOCKED);
    }
}
