/*
 * Shows the weapon-part inventory as a grid of tiles, one for each part ID from 1 up to
 * GHConst.WEAPON_PART_ID_COUNT minus one, plus a detail area and buy/sell buttons for the selected
 * part. InitInventoryPanelScript must run first: it builds the tiles, files them in an array
 * indexed by part ID, and subscribes to the static part-count delegate. Start wires the buttons
 * and the language delegate. Pressing a tile or calling Highlight sets the selected ID that buy
 * and sell act on and refreshes the detail area. Count changes come back through the delegate, and
 * OnDestroy removes both static subscriptions.
 */
using UnityEngine;

public class InventoryPanelScript : PanelScript
{
    public SpriteText titleText;
    public tk2dButton closeButton;
    public tk2dButton darkScreenButton;
    public tk2dSprite highlighterSprite;

    /// <summary>
    /// Template cloned once per tile, then deactivated at the end of InitInventoryPanelScript.
    /// </summary>
    public GameObject inventoryWeaponPartGO;

    //Current selected weapon part
    public tk2dSprite currentPartSprite;
    public SpriteText currentPartNameText;
    public SpriteText currentPartOwnCountText;

    public tk2dButton buyButton;
    public SpriteText buyDiamondPriceText;
    public SpriteText buyLabel;
    public tk2dButton sellButton;

    public SpriteText sellCoinPriceText;
    public SpriteText sellLabel;

    /// <summary>
    /// Indexed by the int value of WeaponPartID. Slot 0 is never filled because the build loop
    /// starts at 1, and an ID whose info is missing also leaves its slot null.
    /// </summary>
    private InventoryWeaponPart[] inventoryWeaponPart;
    /// <summary>
    /// Before any selection this holds the enum's default value, which UpdateLanguage looks up when
    /// Start calls it.
    /// </summary>
    private WeaponPartID currentSelectedWeaponPartID;

    /// <summary>
    /// Highlight, buy, sell and the count handler all index inventoryWeaponPart, so this must run
    /// before any of them.
    /// </summary>
    public void InitInventoryPanelScript()
    {
        inventoryWeaponPart = new InventoryWeaponPart[GHConst.WEAPON_PART_ID_COUNT];

        Camera hudCamera = HUD.instance.hudCamera;

        float startX = -0.956f;
        float startY = 0.415f;
        float offsetX = 0.35f;
        float offsetY = 0.33f;

        float curX = startX;
        float curY = startY;

        for (int i = 1; i < GHConst.WEAPON_PART_ID_COUNT; i++)
        {
            GameObject go = Instantiate(inventoryWeaponPartGO) as GameObject;

            InventoryWeaponPart weaponPart = go.GetComponent<InventoryWeaponPart>();

            go.transform.parent = transform;

            //Calc positioning.
            int partIndex = i - 1; //We are skipping part id: 0.

            // Tiles are laid out five per row. curY is only recomputed at the start of each row,
            // and the first tile always starts a row, so curY is set before any other tile uses
            // it. For example, i = 7 gives partIndex 6, column 6 % 5 = 1, x = -0.956 + 0.35 =
            // -0.606, and y = 0.415 - 0.33 * 1 = 0.085, which was set at partIndex 5.
            if (partIndex % 5 == 0)
            {
                curX = startX;
                curY = startY - (offsetY * (partIndex / 5.0f));
            }
            else
            {
                curX = startX + (offsetX * (partIndex % 5));
            }

            weaponPart.transform.localPosition = new Vector3(curX, curY, -0.20f);

            weaponPart.partButton.viewCamera = hudCamera;
            // Every tile shares one handler, which finds the pressed part from the
            // InventoryWeaponPart on the button's own GameObject.
            weaponPart.partButton.ButtonPressedEvent += PartButtonHandler;

            //Get weapon part info from data from Model.
            WeaponPartInfo weaponPartInfo = GameModel.instance.weaponModel.GetWeaponPartInfo(
                (WeaponPartID)i
            );

            // A tile with no info is still created and positioned, but it keeps the prefab's ID,
            // count and sprite and is not stored in the array.
            if (weaponPartInfo == null)
            {
                Debug.LogError("Weapon Part:" + i + " is missing!");
            }
            else
            {
                weaponPart.weaponPartID = weaponPartInfo.weaponPartID;

                weaponPart.partCountText.Text = weaponPartInfo.count + string.Empty;

                GHTool.ChangeSprite(
                    weaponPart.partSprite,
                    "inventory" + weaponPartInfo.weaponPartID
                );

                // Stored under the ID reported by the info rather than under i.
                inventoryWeaponPart[(int)weaponPartInfo.weaponPartID] = weaponPart;
            }
        }

        // The clones are made before this call, so they stay active while only the template is
        // hidden.
        inventoryWeaponPartGO.SetActive(false);

        // Static subscription that outlives the panel's active state, so OnDestroy must remove it.
        WeaponPartInfo.weaponPartCountChangedDelegate += WeaponPartCountChangedHandler;
    }

    /// <summary>
    /// UpdateLanguage is called once here so the labels are filled at once, not only after a later
    /// language change.
    /// </summary>
    void Start()
    {
        Camera hudCamera = HUD.instance.hudCamera;

        closeButton.viewCamera = hudCamera;
        darkScreenButton.viewCamera = hudCamera;
        buyButton.viewCamera = hudCamera;
        sellButton.viewCamera = hudCamera;

        closeButton.ButtonPressedEvent += CloseButtonHandler;

        // The dark backdrop uses the close handler, so pressing it hides the panel just as the
        // close button does.
        darkScreenButton.ButtonPressedEvent += CloseButtonHandler;

        buyButton.ButtonPressedEvent += BuyButtonHandler;
        sellButton.ButtonPressedEvent += SellButtonHandler;

        GameModel.changedLanguageDelegate += UpdateLanguage;
        UpdateLanguage(GameModel.language);
    }

    /// <summary>
    /// HighlightHelper reads the info's fields directly, so the ID must have info in the model.
    /// </summary>
    public void Highlight(WeaponPartID iWeaponPartID)
    {
        //Find weapon part in the list.
        WeaponPartInfo info = GameModel.instance.weaponModel.GetWeaponPartInfo(iWeaponPartID);

        HighlightHelper(info);
    }

    /// <summary>
    /// The selection is stored before the range check, so an out-of-range ID still becomes the
    /// target of buy and sell, even though the early return leaves the highlighter and the detail
    /// texts unchanged.
    /// </summary>
    private void HighlightHelper(WeaponPartInfo iWeaponPartInfo)
    {
        currentSelectedWeaponPartID = iWeaponPartInfo.weaponPartID;

        int lengthOfWeaponPartArray = inventoryWeaponPart.Length;

        if ((int)iWeaponPartInfo.weaponPartID >= (lengthOfWeaponPartArray))
        {
            return;
        }

        //Position higlighter prefab.
        InventoryWeaponPart selectedWeaponPart = inventoryWeaponPart[
            (int)iWeaponPartInfo.weaponPartID
        ];

        Vector3 selectedPartButtonPos = selectedWeaponPart.partButton.transform.position;
        // The highlighter takes the tile button's world position, moved 0.006 to the right.
        selectedPartButtonPos.x += 0.006f;
        highlighterSprite.transform.position = selectedPartButtonPos;

        //Update name.
        currentPartNameText.Text = iWeaponPartInfo.GetDisplayName();

        //Update own count.
        currentPartOwnCountText.Text = iWeaponPartInfo.count + string.Empty;

        //Change sprite.
        GHTool.ChangeSprite(currentPartSprite, "inventory" + iWeaponPartInfo.weaponPartID);

        //Update diamond buy price label.
        buyDiamondPriceText.Text = iWeaponPartInfo.GetWeaponPartDiamondCost() + string.Empty;

        //Update sell price.
        sellCoinPriceText.Text = iWeaponPartInfo.sellPrice + string.Empty;
    }

    /// <summary>
    /// Without these removals the static delegates would keep calling this destroyed panel.
    /// </summary>
    void OnDestroy()
    {
        GameModel.changedLanguageDelegate -= UpdateLanguage;
        WeaponPartInfo.weaponPartCountChangedDelegate -= WeaponPartCountChangedHandler;
    }

    /// <summary>
    /// Each tile's button sits on the same GameObject as its InventoryWeaponPart, which is how
    /// GetComponent finds the part ID.
    /// </summary>
    private void PartButtonHandler(tk2dButton iButton)
    {
        //Figure out clicked part id.
        WeaponPartID weaponPartID = iButton.GetComponent<InventoryWeaponPart>().weaponPartID;

        //Get weaponPartInfo from weaponModel.
        WeaponPartInfo weaponPartInfo = GameModel.instance.weaponModel.GetWeaponPartInfo(
            weaponPartID
        );

        //Play selected sound.
        SoundManager.instance.PlaySound(SoundEnum.soundButtonClick);

        //Highlight the clicked part.
        HighlightHelper(weaponPartInfo);
    }

    /// <summary>
    /// The model decides whether the purchase goes through. Only on success does the tile count get
    /// re-read from the model.
    /// </summary>
    private void BuyButtonHandler(tk2dButton iButton)
    {
        //Ask model to buy.
        bool success = GameModel.instance.weaponModel.BuyWeaponPart(currentSelectedWeaponPartID);

        if (success)
        {
            SoundManager.instance.PlaySound(SoundEnum.soundPurchase);

            //Update count.
            inventoryWeaponPart[(int)currentSelectedWeaponPartID].partCountText.Text =
                GameModel.instance.weaponModel.GetWeaponPartCount(currentSelectedWeaponPartID)
                + string.Empty;
        }
    }

    /// <summary>
    /// Unlike buy, this checks ownership here. SellWeaponPart's outcome is not checked, and the
    /// tile is refreshed from the model afterwards.
    /// </summary>
    private void SellButtonHandler(tk2dButton iButton)
    {
        //Check to make sure we have some to sell.
        WeaponPartInfo weaponPartInfo = GameModel.instance.weaponModel.GetWeaponPartInfo(
            currentSelectedWeaponPartID
        );

        if (weaponPartInfo.count > 0)
        {
            SoundManager.instance.PlaySound(SoundEnum.soundPurchase);

            //Ask model to sell.
            GameModel.instance.weaponModel.SellWeaponPart(currentSelectedWeaponPartID);

            //Update count.
            inventoryWeaponPart[(int)currentSelectedWeaponPartID].partCountText.Text =
                GameModel.instance.weaponModel.GetWeaponPartCount(currentSelectedWeaponPartID)
                + string.Empty;
        }
    }

    private void CloseButtonHandler(tk2dButton iButton)
    {
        //Play sound.
        SoundManager.instance.PlaySound(SoundEnum.soundButtonClick);

        // Deactivating does not run OnDestroy, so the static handlers stay subscribed and keep
        // updating the texts while the panel is hidden.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The tile lookup assumes that iWeaponPartID has a tile in the array.
    /// </summary>
    private void WeaponPartCountChangedHandler(WeaponPartID iWeaponPartID, int iCount)
    {
        // The detail count changes only for the selected part.
        inventoryWeaponPart[(int)iWeaponPartID].partCountText.Text = iCount + string.Empty;

        if (iWeaponPartID == currentSelectedWeaponPartID)
        {
            currentPartOwnCountText.Text = iCount + string.Empty;
        }
    }

    /// <summary>
    /// All four texts are cleared, their fonts are set from FontModel, and then the texts are
    /// filled again.
    /// </summary>
    public void UpdateLanguage(Language iLanguage)
    {
        //Reset text.
        titleText.Text = string.Empty;
        buyLabel.Text = string.Empty;
        sellLabel.Text = string.Empty;
        currentPartNameText.Text = string.Empty;

        FontModel fontModel = GameModel.instance.fontModel;

        fontModel.SetInventoryPanelTitleFont(titleText);
        fontModel.SetInventoryPanelBuySellFont(buyLabel);
        fontModel.SetInventoryPanelBuySellFont(sellLabel);

        // The part name uses the title font, not the buy/sell font.
        fontModel.SetInventoryPanelTitleFont(currentPartNameText);

        //Set text.
        titleText.Text = Localization.GetLocalizedString(149);
        buyLabel.Text = Localization.GetLocalizedString(SID.WEAPONSHOP_BUY_UPPER_KEY);
        sellLabel.Text = Localization.GetLocalizedString(107);

        //Update name.
        WeaponPartInfo weaponPartInfo = GameModel.instance.weaponModel.GetWeaponPartInfo(
            currentSelectedWeaponPartID
        );

        // With no valid selection the part name stays empty after the reset above.
        if ((weaponPartInfo != null) && (weaponPartInfo.weaponPartID != WeaponPartID.nil))
        {
            currentPartNameText.Text = weaponPartInfo.GetDisplayName();
        }
    }
}
