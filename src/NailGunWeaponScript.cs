/*
 * Counts one trivia objective each time a nail strikes a left or right foot, after the arrow's
 * normal collision handling.
 */
using UnityEngine;

public class NailGunWeaponScript : ArrowWeaponScript
{
    protected override void OnCollisionEnter(Collision iCollision)
    {
        base.OnCollisionEnter(iCollision);

        BodyPart objBodyPart = iCollision.gameObject.GetComponent<BodyPart>();

        if (objBodyPart != null)
        {
            if (objBodyPart.bodyPartType == BodyPartType.LeftFoot ||
                objBodyPart.bodyPartType == BodyPartType.RightFoot)
            {
                ObjectiveModel.instance.AddToObjective(ObjectiveID.ObjTrivia9, 1);
            }
        }
    }
}
