/*
 * Instantiates panel prefabs as children of this object at one fixed local position. CreatePanel
 * is the shared step. The typed creators then fill in the text and button callbacks through the
 * panel's PanelScript or LockedCustomizationPanelScript, so each prefab must carry that component.
 */
using UnityEngine;

/// <summary>
/// Creates the popup panels as children of the HUD, in front of everything else on it.
/// </summary>
public class PanelModel : MonoBehaviour {

	public GameObject alertPanelPrefab;
	public GameObject confirmationPanelPrefab;
	public GameObject levelUpPanelPrefab;
	public GameObject lockedCustomizationPanelPrefab;
	
	/// <summary>
	/// Every panel gets this local position, centred on this object with x and y at zero, so panels
	/// that are open together overlap.
	/// </summary>
	private Vector3 PANEL_IN_POS = new Vector3(0, 0, -29);
	
	public GameObject CreatePanel(GameObject iPanelPrefab)
	{
		GameObject panelGO = Instantiate(iPanelPrefab) as GameObject;
		panelGO.transform.parent = transform;
		// Setting the parent keeps the world position, so the local position is overwritten right
		// after it. The prefab's own position therefore plays no part.
		panelGO.transform.localPosition = PANEL_IN_POS;
		return panelGO;
	}
	
	public PanelScript CreateAlertPanel(string iTitle, string iDescription)
	{
		PanelScript panelScript = CreatePanel(alertPanelPrefab).GetComponent<PanelScript>();
		panelScript.SetTitle(iTitle);
		panelScript.SetDescription(iDescription);
		panelScript.SetYesButtonText(Localization.GetLocalizedString(55)); //"Okay"
		return panelScript;
	}
	
	public PanelScript CreateConfirmationPanel(PanelScript.PanelButtonPressedDelegate iYesHandler, PanelScript.PanelButtonPressedDelegate iNoHandler,
	                                           PanelScript.PanelButtonPressedDelegate iCloseHandler, string iTitle, string iDescription)
	{
		PanelScript panelScript = CreatePanel(confirmationPanelPrefab).GetComponent<PanelScript>();
		// The callbacks are assigned rather than added, so they replace whatever the prefab's
		// script held.
		panelScript.yesButtonDelegate = iYesHandler;
		panelScript.noButtonDelegate = iNoHandler;
		panelScript.closeButtonDelegate = iCloseHandler;
		panelScript.SetTitle(iTitle);
		panelScript.SetDescription(iDescription);
		panelScript.SetYesButtonText(Localization.GetLocalizedString(91)); //"Yes"
		panelScript.SetNoButtonText(Localization.GetLocalizedString(92)); //"No"
		return panelScript;
	}
	
	public void CreateLevelUpPanel()
	{
		CreatePanel(levelUpPanelPrefab);
	}
	
	public void CreateLockedCustomizationPanel(int iLevel, float iDiamondCost)
	{
		GameObject panelGO = CreatePanel(lockedCustomizationPanelPrefab);
		panelGO.GetComponent<LockedCustomizationPanelScript>().InitScript(iLevel, iDiamondCost);
	}
}
