using UnityEngine;

/// <summary>
/// Bird weapon that breaks into free-falling head and body pieces when a swiped bird hits a body
/// part after having flown above the camera's top edge.
/// </summary>
public class FlyingBirdWeaponScript : WeaponScript
{
    public bool birdSwiped;
    public UnityEngine.GameObject birdHead;
    public UnityEngine.GameObject birdBody;
    public AudioClip[] birdBreakSounds;
    //How fast does the object rotated to match its new trajectory
    public float rotationSpeed = 100;

    //How long to keep the pieces of the bird before destroying them
    public float newDestroyTime = 10;
    /// <summary>
    /// Default only; Start replaces it with camera half-height plus half the capsule height.
    /// </summary>
    protected float objectiveHeight = 2.5f;
    protected bool overCamera = false;

    protected override void Start()
    {
        base.Start();

        //Get height of camera
        float cameraSize = PlayScene.instance.mainCamera.orthographicSize;

        //Get height of vertical height of capsule
        CapsuleCollider birdCollide = base.gameObject.GetComponent<CapsuleCollider>();
        float capsuleCastSize = birdCollide.height / 2;

        //Target height
        objectiveHeight = cameraSize + capsuleCastSize;

       

    }
    protected override void OnCollisionEnter(Collision iCollision)
    {
        if (birdSwiped)
        {
            base.OnCollisionEnter(iCollision);

            // Both conditions are needed: only a swiped bird that has already cleared the screen
            // top completes the objective.
            if (iCollision.gameObject.tag == GHConst.TAG_BODY_PART && overCamera)
            {
                completeObjective();
                //Set parent null to body and head and set the body and head to be activated
            }
        }
    }
    protected override void Update()
    {
        rotateBird();
        // Latches once; overCamera is never reset, so coming back down still counts.
        if (!overCamera)
        {
            if (theTransform.position.y > objectiveHeight)
            {
                overCamera = true;
            }
        }
        base.Update();
    }
    /// <summary>
    /// Turns the bird to face opposite its velocity, easing toward it at rotationSpeed per second.
    /// </summary>
    protected virtual void rotateBird()
    {
        //Get new predicted velocity
        Vector3 birdVelo = base.gameObject.GetComponent<Rigidbody>().velocity;

        //Set this to show where the tip of the arrow should look
        Vector3 facingDirection = birdVelo.normalized * -1.0f;

        // A resting bird has zero velocity, and LookRotation would get a zero vector, so rotation
        // is skipped.
        if (facingDirection != Vector3.zero)
        {
            //Get quaternion rotation
            Quaternion rotationQuaternion = Quaternion.LookRotation(facingDirection, new Vector3(0f, 0f, 1f));

            //Negate to look front
            rotationQuaternion.x = 0;
            rotationQuaternion.y = 0;

            //Rotate where the arrow shaft looks at this new direction
            base.gameObject.transform.rotation = Quaternion.Slerp(base.gameObject.transform.rotation, rotationQuaternion, Time.deltaTime * rotationSpeed);
        }
        
    }
    //Complete the objective
    protected virtual void completeObjective()
    {
        Debug.Log("Complete Objective");
        
        ObjectiveModel.instance.AddToObjective(ObjectiveID.ObjTrivia27, 1);

        //Body
        if (birdBody != null)
        {
            // Unparenting first keeps the pieces alive when this object is destroyed below.
            birdBody.transform.parent = null;
            // Assumes each piece carries a CapsuleCollider; only the Rigidbody is null-checked.
            CapsuleCollider tempCollider = birdBody.GetComponent<CapsuleCollider>();
            tempCollider.enabled = true;
            Rigidbody tempRigidBody = birdBody.GetComponent<Rigidbody>();
            if (tempRigidBody != null)
            {
                tempRigidBody.isKinematic = false;

            }
            destroyThisTimed tempDestroy = birdBody.AddComponent<destroyThisTimed>();
            tempDestroy.destroyTime = newDestroyTime;

            // The break sound plays only when a body piece exists.
            SoundManager.instance.PlaySound(birdBreakSounds, this.gameObject.transform.position);


        }

        //Head
        if (birdHead != null)
        {
            birdHead.transform.parent = null;
            CapsuleCollider tempCollider = birdHead.GetComponent<CapsuleCollider>();
            tempCollider.enabled = true;
            Rigidbody tempRigidBody = birdHead.GetComponent<Rigidbody>();
            if (tempRigidBody != null)
            {
                tempRigidBody.isKinematic = false;
            }

            destroyThisTimed tempDestroy = birdHead.AddComponent<destroyThisTimed>();
            tempDestroy.destroyTime = newDestroyTime;
        }

        //Destroys bird
        Destroy(this.gameObject);



    }


}
