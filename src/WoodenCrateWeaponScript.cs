/*
 * Runs a thrown crate that can damage a boss body part on softer impacts and bursts on harder
 * ones. A burst spawns an effect, plays a sound, pushes nearby rigidbodies and scatters five wood
 * remains before the crate destroys itself. At weapon level index 1 the crate has an even chance
 * to switch to TNT art, which changes the effect prefab, the sound slot and the push on the
 * remains. The exploded flag limits the burst to once per crate, and a crate that is burning
 * passes its fire to the remains.
 */
using UnityEngine;

public class WoodenCrateWeaponScript : WeaponScript
{
    public WeaponID weaponNeeded;
    public int numOfShards = 3;
    public Color shardColor = Color.white;
    public bool showPSOnWall = false;

    public AudioClip ExpSound;
    public GameObject[] explosionPS = new GameObject[2];
    public float velocityToExplode = 2.5f;
    public float woodenCrateRemainExplosionForce = 10.0f;
    public string CrateImageName = "WoodenCrate_Texture_Tnt";
    public GameObject backSp;
    public GameObject backSp1;
    protected bool isTnt = false;
    public GameObject CrateRemains;
    public GameObject CrateRemains1;
    public GameObject CrateRemains2;
    protected WeaponCustomizationSprite[] remainsCustomizationSprites;
    /// <summary>
    /// Set when the burst starts, so later collisions skip both the damage check and the burst
    /// check.
    /// </summary>
    private bool exploded = false;
    protected GameObject[] allShards;
    /// <summary>
    /// Multiplier on each remain's push: 1 for TNT and 0.3 for a plain crate.
    /// </summary>
    protected float woodenCrateExplosionScale;

    protected override void Start()
    {
        base.Start();

        // Only level index 1 can roll TNT, at a 50% chance, and isTnt stays false unless both back
        // sprites exist, so the TNT look always comes with the TNT sound and effect choices.
        if (weaponLevelInInt == 1 && Random.value < 0.5f)
        {
            if (backSp != null && backSp1 != null)
            {
                GHTool.SwitchImageTo(backSp, CrateImageName);
                GHTool.SwitchImageTo(backSp1, CrateImageName + "_gradient");

                // Reapplies the current skin to the first customization sprite after the images
                // are swapped.
                weaponCustomizationSprites[0].SetSkin(currentSkin);
                isTnt = true;
            }
        }
    }

    // Make wood remain spread
    public void WoodRemainsSpread(Vector3 ExplosionPosition)
    {
        if (CrateRemains != null)
        {
            Vector3 explosionSpread = ExplosionPosition;
            // Remains are placed at a fixed depth rather than at the impact's z.
            explosionSpread.z = -0.541f;

            // Makes five remains, x from -2 to 2, and each one picks among the three prefabs at
            // 25%, 25% and 50% odds.
            for (int x = -2; x <= 2; x++)
            {
                if (CrateRemains != null && CrateRemains1 != null && CrateRemains2 != null)
                {
                    GameObject CrateRemainsCopy;
                    float rand = Random.value;

                    if (rand < 0.25f)
                    {
                        CrateRemainsCopy = WeaponManagerHandler.InstantiateWeapon(CrateRemains, false);
                    }
                    else if (rand < 0.5f)
                    {
                        CrateRemainsCopy = WeaponManagerHandler.InstantiateWeapon(CrateRemains1, false);
                    }
                    else
                    { 
                        CrateRemainsCopy = WeaponManagerHandler.InstantiateWeapon(CrateRemains2, false);
                    }

                    CrateRemainsCopy.transform.position = explosionSpread;

                    if (isTnt)
                    {
                        woodenCrateExplosionScale = 1f;
                    }
                    else
                    {
                        woodenCrateExplosionScale = 0.3f;
                    }

                    // The push is along each remain's own x axis and grows with the index's
                    // distance from the middle. With the default force of 10, a plain crate gives
                    // x = -2 a push of 300 × 0.3 × 10 = 900, gives x = 2 a push of -900, and gives
                    // x = 0 none. A TNT crate pushes 3000 at the ends.
                    CrateRemainsCopy.GetComponent<Rigidbody>().AddRelativeForce(new Vector3(-150 * x, 0, 0) * woodenCrateExplosionScale * Mathf.Abs(woodenCrateRemainExplosionForce));
                    InitializeRemainsCustomization(currentSkin, CrateRemainsCopy);

                    // if the broken wood is close to a crate on fire, set on fire
                    FlammableScript newCrateFlame = CrateRemainsCopy.GetComponent<FlammableScript>();
                    // A remain catches fire only if this crate is burning at the moment of the
                    // burst and the remain has a FlammableScript.
                    FlammableScript myFlame = GetComponent<FlammableScript>();
                    if (newCrateFlame != null && myFlame != null && myFlame.isOnFire)
                    {
                        newCrateFlame.SetOnFire();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Initializes any CustomizationZones attached to the WeaponScript.
    /// </summary>
    /// <param name="skinID">the skin to change all customization zones to.</param>
    public virtual void InitializeRemainsCustomization(SkinID skinID, GameObject remains)
    {
        WeaponCustomizationSprite cs = remains.GetComponent<WeaponCustomizationSprite>();
        WeaponCustomizationSprite[] csArray = remains.GetComponentsInChildren<WeaponCustomizationSprite>();
        // Collects the remain's customization sprites in one of three ways: the
        // GetComponentsInChildren results only, the root component only, or the results followed
        // by the root as the last entry. With none at all it returns before currentSkin is
        // changed.
        if (cs == null && csArray != null && csArray.Length > 0)
        {
            remainsCustomizationSprites = csArray;
        }
        else if (cs != null && (csArray == null || csArray.Length <= 0))
        {
            remainsCustomizationSprites = new WeaponCustomizationSprite[1];
            remainsCustomizationSprites[0] = cs;
        }
        else if (cs != null && csArray != null && csArray.Length > 0)
        {
            remainsCustomizationSprites = new WeaponCustomizationSprite[csArray.Length + 1];
            for (int i = 0; i < csArray.Length; i++)
            {
                remainsCustomizationSprites[i] = csArray[i];
            }
            remainsCustomizationSprites[remainsCustomizationSprites.Length - 1] = cs;
        }
        else
        {
            return;
        }
        // Both remainsCustomizationSprites and currentSkin are overwritten on each call, so they
        // hold whatever the last remain set up.
        currentSkin = skinID;
        foreach (WeaponCustomizationSprite wcs in remainsCustomizationSprites)
        {
            wcs.SetSkin(currentSkin);
        }
    }

    // Here is where the sounds are changed for the crate.
    protected override void DoExplosion(GameObject iExplosionPrefab, float iForce, float iTorque, float iRadius, float iUpwardMult, Vector3 iPosition)
    {
        // Create explosion for crate.
        Vector3 psPosition = iPosition;
        // Pulls the effect forward to a fixed depth when it should show in front of the boss.
        if (explosionPSInFrontOfBoss)
        {
            psPosition.z = -0.7f;
        }
        #region Explosion PS
        if (iExplosionPrefab != null)
        {
            Instantiate(iExplosionPrefab, psPosition, Quaternion.identity);
        }
        #endregion Explosion PS

        #region SFX
        // Slot 1 of collideBossSounds is the TNT sound and slot 0 the plain one. A TNT crate with
        // an empty slot 1 falls back to slot 0.
        if (isTnt && collideBossSounds[1] != null)
        {
            SoundManager.instance.PlaySound(collideBossSounds[1], transform.position);
        }
        else if (collideBossSounds[0] != null)
        {
            SoundManager.instance.PlaySound(collideBossSounds[0], transform.position);
        }
        #endregion SFX

        // Do an explosion.
        #region Force

        if (explosionForce > 1)
        {
            // Runs only when the explosionForce field exceeds 1. Every collider with a rigidbody
            // inside iRadius then gets an explosion push from iPosition, using iForce and
            // iUpwardMult.
            Collider[] touched = Physics.OverlapSphere(iPosition, iRadius);
            foreach (Collider col in touched)
            {
                if (col == null)
                {
                    continue;
                }
                if (col.GetComponent<Rigidbody>() != null)
                {
                    col.GetComponent<Rigidbody>().AddExplosionForce(iForce, iPosition, iRadius, iUpwardMult);
                }
            }
        }
        #endregion Force

        Vector3 woodSpreadSource = iPosition;
        // The remains are made before DestroyWeapon, while the crate's position, fire state and
        // skin are still available.
        WoodRemainsSpread(woodSpreadSource);

        DestroyWeapon();
    }

    protected override void OnCollisionEnter(Collision collision)
    {
        // Check if something else was hit.

        if (!exploded)
        {
            // This is the squared relative speed, compared directly with velocityToExplode. At the
            // default of 2.5, a body part takes damage from 2.5 / 3 ≈ 0.83 (a speed of about
            // 0.91), and the crate bursts from 2.5 (a speed of about 1.58).
            float velocity = collision.relativeVelocity.sqrMagnitude;
            if (collision.gameObject.tag == GHConst.TAG_BODY_PART && velocity >= velocityToExplode / 3f)
            {
                // Damage can land on several hits below the burst threshold, and a body-part hit
                // at burst speed both damages and bursts.
                SendBossDamage(collision);
            }

            if (velocity >= velocityToExplode)
            {
                exploded = true;

                if (isTnt)
                {
                    // TNT uses slot 1 of explosionPSOnBossPrefab and a plain crate uses slot 0.
                    // Only a plain crate can make the boss dizzy, at a 50% chance while the boss's
                    // HP is below 50.
                    PlayScene.instance.InstantiateManagedGO(explosionPSOnBossPrefab[1], transform.position, Quaternion.identity);
                }
                else
                {
                    PlayScene.instance.InstantiateManagedGO(explosionPSOnBossPrefab[0], transform.position, Quaternion.identity);

                    if (UnityEngine.Random.value < 0.5f &&
                        PlayScene.instance.GetBoss().currentHP < 50f)
                    {
                        PlayScene.instance.GetBoss().PlayDizzyAction();
                    }
                }

                // The prefab passed on here comes from explosionPS by level index, in addition to
                // the managed effect created above.
                DoExplosion(explosionPS[weaponLevelInInt], explosionForce, explosionTorque, explosionRadius, explosionUpwardMult, transform.position);
            }
        }
        
        // A wall sound plays on every wall contact, whether or not the crate has exploded.
        if (collision.gameObject.tag == GHConst.TAG_WALL && collideWallSounds != null)
        {
            SoundManager.instance.PlaySound(collideWallSounds, transform.position);
        }
    }

    public override void InitWeaponScript(Vector3 iWeaponPosition, int iWeaponLevel)
    {
        base.InitWeaponScript(iWeaponPosition, iWeaponLevel);
        FlammableScript myFlame = GetComponent<FlammableScript>();
        if (myFlame != null)
        {
            // Each time the crate catches fire, ObjTrivia14 advances by one.
            myFlame.onFireDelegate += OnFireStart;
        }
    }

    private void OnFireStart()
    {
        ObjectiveModel.instance.AddToObjective(ObjectiveID.ObjTrivia14, 1);
    }

    public override void DestroyWeapon()
    {
        base.DestroyWeapon();
    }
}
