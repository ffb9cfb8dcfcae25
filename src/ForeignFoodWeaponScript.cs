/*
 * Counts fast hits on body parts in a tally shared by every instance. Past poopNum, or when the
 * boss carries both fruit and dessert remains, the boss poos: the food hides, a poo effect follows
 * the boss body, the body is pushed every frame, and the weapon is destroyed after pooTime. A
 * sauce gun hit on the right food makes it feed the boss on touching the head. A smell object
 * follows the food until it is hidden or destroyed.
 */
using UnityEngine;
using System.Collections;

public class ForeignFoodWeaponScript : ExchangelableFoodWeaponScript
{
    public int poopNum = 10;
    public int diarrheaForce = 50;
    public GameObject pooPS;
    public GameObject pooRainbowPS;
    public float pooTime = 1.0f;
    public GameObject smellyPrefab;
    public AudioClip[] pooSound;
    /// <summary>
    /// Cleared when a poo starts, so later collisions skip the base handling while endPoop runs.
    /// </summary>
    protected bool destroyable = true;

    protected GameObject instantiatedSmellyPrefab;
    protected GameObject instantiatedPooPrefab;

    protected bool pooping;
    protected BossScript boss;

    /// <summary>
    /// Static, so hits from every instance add to one tally. It is reset only when a poo starts.
    /// </summary>
    protected static int eatNum = 0;

    protected bool isCombinationCorrect = false;

    protected override void Start()
    {
        boss = PlayScene.instance.GetBoss();
        base.Start();
        pooping = false;

        if(smellyPrefab != null)
        {
            instantiatedSmellyPrefab = PlayScene.instance.InstantiateManagedGO(smellyPrefab, theTransform.position, Quaternion.identity);
        }
    }

    protected override void Update()
    {
        base.Update();

        if (pooping)
        {
            addDiarrhea();
        }

        if(boss == null)
        {
            boss = PlayScene.instance.GetBoss();
        }

        if(instantiatedSmellyPrefab != null)
        {
            instantiatedSmellyPrefab.transform.position = theTransform.position;
        }
    }

    protected virtual void incrementEatNum(int foodEaten)
    {
        eatNum++;
        GameObject pooPrefabSelect = null;
        // The rainbow poo needs fruit remains and dessert remains somewhere under the boss. It
        // counts toward its objective even when the plain effect replaces it below.
        if (CheckFruitRemains(boss.transform) && CheckDessertRemains(boss.transform))
        {
            pooPrefabSelect = pooRainbowPS;
            ObjectiveModel.instance.AddToObjective(ObjectiveID.ObjTrivia28, 1);
        }
        // Reaching poopNum picks the plain effect, overriding the rainbow choice.
        if (eatNum >= poopNum)
        {
            pooPrefabSelect = pooPS;
        }
        if (pooPrefabSelect != null)
        {
            destroyable = false;
            eatNum = 0;
            StartCoroutine(endPoop());
            pooping = true;
            hideFood();
            // The effect spawns only when pooPS is assigned and the boss is alive. Any earlier poo
            // instance is destroyed first, so only one follows the body.
            if (pooPS != null && boss != null && !boss.IsBossDead())
            {
                Vector3 worldPos = boss.bodyTransform.position;
                worldPos.z = -0.48f;
                if (instantiatedPooPrefab != null)
                    Destroy(instantiatedPooPrefab);
                Debug.Log("Pooping");
                GameObject temp = instantiatedPooPrefab = PlayScene.instance.InstantiateManagedGO(pooPrefabSelect, worldPos, Quaternion.identity);
                if(temp == null)
                {
                    Debug.Log("null!!!!!!!!");
                }
                else
                {
                    Debug.Log(temp + "time" + Time.time);
                }
            }
            SoundManager.instance.PlaySound(pooSound, transform.position);
        }
    }

    protected virtual void addDiarrhea()
    {
        if (boss != null && !boss.IsBossDead())
        {
            // Runs on every Update while pooing, adding an impulse of diarrheaForce from body
            // toward head. The total push depends on how many frames fit in pooTime.
            Vector3 direction = (boss.headTransform.position - boss.bodyTransform.position).normalized;

            boss.body.gameObject.GetComponent<Rigidbody>().AddForce(direction * diarrheaForce, ForceMode.Impulse);
            if (instantiatedPooPrefab != null)
            {
                Vector3 worldPos = boss.bodyTransform.position;
                worldPos.z = -0.48f;
                instantiatedPooPrefab.transform.position = worldPos;
            }
        }
    }

    protected override void OnCollisionEnter(Collision iCollision)
    {
        if (isCombinationCorrect)
        {
            // Once sauced, touching the boss head feeds it. The method keeps running after
            // Destroy, since Unity destroys the object at the end of the frame.
            if (iCollision.gameObject == PlayScene.instance.GetBoss().head.gameObject)
            {
                Debug.Log("OBJECTIVE FEED THE BOSSS");
                ObjectiveModel.instance.AddToObjective(ObjectiveID.ObjTrivia29, 1);
                PlayScene.instance.GetBoss().PlayChewingAction(4);
                Destroy(gameObject);
            }
        }

        SauceGunWeaponScript sauceGun = iCollision.gameObject.GetComponent<SauceGunWeaponScript>();
        if(sauceGun != null)
        {
            // Only sprites numbered 5 or below, paired with sauce gun number 2, make a correct
            // combination.
            if (chosenSpriteNum <= 5 && sauceGun.WeaponNumber == 2)
            {
                Debug.Log("Sushi");
                isCombinationCorrect = true;
            }

            // Once correct, every sauce gun hit hides the smell, raises the burst threshold and
            // returns before the normal handling.
            if (isCombinationCorrect)
            {
                if (instantiatedSmellyPrefab != null)
                {
                    instantiatedSmellyPrefab.SetActive(false);
                }
                velocityToExplode = 1000.0f;
                destroyTime = 30.0f;
                Debug.Log("Sauce");
                return;
            }
        }

        // This is the squared relative speed, so a velocityToExplode of 1000 needs a speed of
        // about 31.6.
        float velocity = iCollision.relativeVelocity.sqrMagnitude;
        if (destroyable)
        {
            if (velocity >= velocityToExplode)
            {
                if (iCollision.gameObject.tag == GHConst.TAG_BODY_PART)
                {
                    incrementEatNum(chosenSpriteNum / basicSpriteNum + 1);
                }

                // Checked again because incrementEatNum may just have started a poo. In that case
                // the base handling is skipped for this hit as well.
                if (destroyable)
                {
                    base.OnCollisionEnter(iCollision);
                }
            }
            else
            {
                base.OnCollisionEnter(iCollision);
            }
        }
    }

    protected virtual IEnumerator endPoop()
    {
        yield return new WaitForSeconds(pooTime);
        pooping = false;
        DestroyWeapon();

    }

    /// <summary>
    /// Removes the collider and sprite components but keeps the object alive, so Update and the
    /// endPoop coroutine continue.
    /// </summary>
    protected virtual void hideFood()
    {
        //Disable the colliders
        Collider currentCollider = base.gameObject.GetComponent<Collider>();
        if (currentCollider != null)
        {
            Destroy(currentCollider);
        }
        //Disable the sprites
        tk2dSprite currentSprite = base.GetComponent<tk2dSprite>();
        if (currentSprite != null)
        {
            Destroy(currentSprite);
        }
        if (instantiatedSmellyPrefab != null)
        {
            Destroy(instantiatedSmellyPrefab);
        }
    }

    /// <summary>
    /// Searches depth-first through the whole hierarchy below the transform for an exact child
    /// name. CheckDessertRemains works the same way.
    /// </summary>
    protected virtual bool CheckFruitRemains(Transform checkingTransform)
    {
        Debug.Log("name:" + checkingTransform.name);
        foreach (Transform item in checkingTransform)
        {
            if (item.name == "FruitRemainsPrefab(Clone)" || CheckFruitRemains(item))
            {
                return true;
            }
        }
        return false;
    }

    protected virtual bool CheckDessertRemains(Transform checkingTransform)
    {
        foreach (Transform item in checkingTransform)
        {
            if (item.name == "RedFoodRemainsPrefab(Clone)" || item.name == "ChocolateRemainsPrefab(Clone)" || CheckDessertRemains(item))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The smell and poo objects are separate scene objects, so they are destroyed here together
    /// with the food.
    /// </summary>
    protected override void OnDestroy()
    {
        if(instantiatedSmellyPrefab != null)
        {
            Destroy(instantiatedSmellyPrefab);
        }
        if(instantiatedPooPrefab != null)
        {
            Destroy(instantiatedPooPrefab);
        }

        base.OnDestroy();
    }
}
