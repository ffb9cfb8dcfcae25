using UnityEngine;

/// <summary>
/// Counts a trivia objective when a thrown turd hits a boss body part hard enough to explode,
/// before the usual food collision handling runs.
/// </summary>
public class SlingshotTurdWeaponScript : FoodWeaponScript {

	protected override void OnCollisionEnter(Collision collision){
		if (collision.gameObject.tag == GHConst.TAG_BODY_PART){
			if (collision.relativeVelocity.sqrMagnitude >= velocityToExplode){
				ObjectiveModel.instance.AddToObjective(ObjectiveID.ObjTrivia21, 1);
			}
		}
		base.OnCollisionEnter(collision);
	}

}
