using UnityEngine;

/// <summary>
/// A prop of the stage that the player can touch. A clickable prop plays its sound when touched; a
/// swipeable one is pushed along the swipe when the touch ends. Weapons read canApplyStageObject,
/// and canHaveRemains lets weapon remains stick to it.
/// </summary>
public class StageObjectScript : MonoBehaviour {

	public bool canClick = false;
	public bool canSwipe = false;
	public bool canApplyStageObject = false;
	public bool canHaveRemains = false;

	public AudioClip[] clickSounds = null;
	public float swipeForce = 100;

	public virtual void TouchAction(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType)
	{
		if(iTouchType == TouchType.OnBegan && canClick)
		{
			SoundManager.instance.PlaySound(clickSounds, transform.position);
		}
		else if(iTouchType == TouchType.OnEnded && canSwipe && GetComponent<Rigidbody>() != null)
		{
			Vector3 swipe = iEndedPos - iBeganPos;
			swipe.z = 0;
			GetComponent<Rigidbody>().AddForce(swipe * swipeForce);
		}
	}
}
