/*
 * Passes the snake's trigger contacts on to its SnakeWeaponScript. A boss body part causes a
 * normal attack. Food that the player is dragging is counted for an objective, destroyed soon
 * after, and attacked as food. Food that is not being dragged is ignored.
 */
using UnityEngine;

public class SnakeColliderScript : MonoBehaviour
{

    public SnakeWeaponScript snakeWeaponScript;

    // Capture different collisions
    protected virtual void OnTriggerEnter(Collider collider)
    {
        if (snakeWeaponScript == null)
        {
            return;
        }


        // capture collision with boss
        if (collider.gameObject.tag == GHConst.TAG_BODY_PART)
        {
			snakeWeaponScript.DoAttack(collider, false);
        }

        // capture collision with props
        FoodWeaponScript food = collider.gameObject.GetComponent<FoodWeaponScript>();
        if (food != null)
        {

			DraggableObject dragFoodScript = collider.gameObject.GetComponent<DraggableObject>();
			if(dragFoodScript != null){
				if (dragFoodScript.isBeingDragged == true){

					// Check for Objective Die By Snake
					ObjectiveModel.instance.AddToObjective(ObjectiveID.ObjTrivia10, 1);

					// The coroutine runs on the snake script, so it is tied to that object and not
					// to this collider.
					snakeWeaponScript.StartCoroutine(snakeWeaponScript.DestroyFoodSoon(collider.gameObject));
					snakeWeaponScript.DoAttack(collider, true);
				}
			}
        }


    }
	
	
	
}
