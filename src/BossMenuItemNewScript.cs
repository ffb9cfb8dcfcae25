/*
 * Wires a menu button's label and tap callback. InitScript replaces the label text with its
 * localized form, adds the caller's callback to the click delegate, hooks a tap handler onto the
 * click area and subscribes to language changes, which OnDestroy unsubscribes. A tap runs every
 * combined callback. On a language change, only an item flagged by SetNewBossButton rebuilds its
 * label with the HUD boss icon font.
 */
using System;
using UnityEngine;

public class BossMenuItemNewScript : MonoBehaviour
{
    public delegate void BossMenuItemNewClickedDelegate();

    private bool isNewBossButton;

    public SpriteText displayName;

    public UIButton clickArea;

    public BossMenuItemNewScript.BossMenuItemNewClickedDelegate bossMenuItemNewClickedDelegate;

    public void InitScript(BossMenuItemNewScript.BossMenuItemNewClickedDelegate iBossMenuNewItemClickedDelegate)
    {
        string text = Localization.GetLocalizedString(displayName.Text);
        displayName.Text = text;
        // Delegate.Combine appends, so each InitScript call adds one more callback rather than
        // replacing the earlier ones.
        bossMenuItemNewClickedDelegate = (BossMenuItemNewScript.BossMenuItemNewClickedDelegate)Delegate.Combine(bossMenuItemNewClickedDelegate, iBossMenuNewItemClickedDelegate);
        clickArea.AddInputDelegate(new EZInputDelegate(BossMenuItemNewHandler));
        GameModel.changedLanguageDelegate += UpdateLanguage;
    }

    public void SetNewBossButton()
    {
        isNewBossButton = true;
    }

    private void BossMenuItemNewHandler(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && bossMenuItemNewClickedDelegate != null)
        {
            bossMenuItemNewClickedDelegate();
        }
    }

    protected void OnDestroy()
    {
        GameModel.changedLanguageDelegate -= UpdateLanguage;
    }

    public void UpdateLanguage(Language iLanguage)
    {
        if (isNewBossButton)
        {
            displayName.Text = string.Empty;
            FontModel fontModel = GameModel.instance.fontModel;
            fontModel.SetHUDBossIconFont(displayName);
            displayName.Text = Localization.GetLocalizedString(163);
        }
    }
}
