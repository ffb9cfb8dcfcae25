using UnityEngine;

/// <summary>
/// A prop of the stage that the player can touch. Weapons read canApplyStageObject, and canHaveRemains
/// lets weapon remains stick to it. A prop that answers touches overrides TouchAction; no stage of this
/// version holds one.
/// </summary>
public class StageObjectScript : MonoBehaviour {

	public bool canClick = false;
	public bool canSwipe = false;
	public bool canApplyStageObject = false;
	public bool canHaveRemains = false;

	public virtual void TouchAction(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType)
	{
	}
}
