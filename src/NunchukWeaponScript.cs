/*
 * Positions a held nunchuk relative to the boss and, on activation, starts one of five start
 * animations chosen at random. StartWeapon faces the weapon along the line from the boss body and
 * mirrors it by angle. It then picks the animation, which also decides whether the weapon draws in
 * front of the boss.
 */
using UnityEngine ;

public class NunchukWeaponScript : HeldLWFWeaponScript
{

    public override void StartWeapon()
    {
        isStoppingAnimation = false ;

        if( boss == null )
        {
            boss = PlayScene.instance.GetBoss() ;
        }

        if( boss != null )
        {
            // The vector points from the boss body to the weapon.
            Vector3 nunDirVec = theTransform.position - boss.body.transform.position ;
            Quaternion lookRot = Quaternion.LookRotation(nunDirVec, Vector3.forward);
            // Zeroing the x and y quaternion components leaves only a turn about the z axis.
            lookRot.x = 0f;
            lookRot.y = 0f;
  
            theTransform.rotation = lookRot ;

            // Angles above 180 keep normal scale; otherwise the sprite is flipped along x.
            if (lookRot.eulerAngles.z > 180){ theTransform.localScale = Vector3.one; }
            else{ theTransform.localScale = new Vector3(-1, 1, 1); }
        }

        // The animation and sound start only on the first activation; later calls re-aim the
        // weapon only.
        if( !isWeaponActive )
        {
            isWeaponActive = true;

            //play a random start animation
            WeaponLWFSprite.Animations ranAnim;
            float ranNum = Random.value;
            // There are five equal 20% bands. For example, 0.35 selects Anim2 in front of the
            // boss, and only Anim1 stays behind.
            if (ranNum < 0.2f)
            {
                ranAnim = WeaponLWFSprite.Animations.Anim1 ;
                weaponInFrontOfBoss = false;
            }
            else if(ranNum < 0.4f)
            {
                ranAnim = WeaponLWFSprite.Animations.Anim2 ;
                weaponInFrontOfBoss = true;
            }
            else if(ranNum < 0.6f)
            {
                ranAnim = WeaponLWFSprite.Animations.Anim3 ;
                weaponInFrontOfBoss = true;
            }
            else if(ranNum < 0.8f)
            {
                ranAnim = WeaponLWFSprite.Animations.Anim4 ;
                weaponInFrontOfBoss = true;
            }
            else
            {
                ranAnim = WeaponLWFSprite.Animations.Anim5 ;
                weaponInFrontOfBoss = true;
            }
            
            if( lwfScript != null )
            {
                lwfScript.PlayAnimation( ranAnim, lwfScript.looped ) ;
            }

            SoundManager.instance.PlaySound( creationSounds, gameObject );
        }
    }

    protected override void WeaponActiveHandler( bool isActive )
    {
        base.WeaponActiveHandler( isActive ) ;
    }


}
