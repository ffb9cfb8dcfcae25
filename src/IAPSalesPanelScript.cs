/*
 * An alert panel that advertises a sales offer. On start it fills the title, description and Okay
 * button text, and its Okay button opens the Store tab before the base handler runs.
 */
using UnityEngine;

public class IAPSalesPanelScript : PanelScript
{
    #region UnityMethods
    protected override void Start()
    {
        base.Start();

        SetLocalization();
    }
    
    protected void SetLocalization()
    {
        SetTitle(Localization.GetLocalizedString(SID.Multiplier));
        // The localized text's "[50%]" placeholder becomes plain "50%", and the white text code
        // goes in front.
        SetDescription( (GHConst.EZ_TEXT_WHITE) + GHTool.ReplaceStringInString( Localization.GetLocalizedString(SID.IAPSalesBlaTxt) , "[50%]" , "50%" ) );

        FontModel f = GameModel.instance.fontModel;
        f.SetAlertPanelOkayFont(yesButtonText);
        SetYesButtonText(Localization.GetLocalizedString(SID.StoreTitle));
    }
    #endregion

    protected override void YesButtonHandler(tk2dButton iButton)
    {
        HUD.instance.OpenMainMenuToTab(HUDTab.Store);
        base.YesButtonHandler(iButton);
        return;
    }
}
