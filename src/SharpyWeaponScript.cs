/*
 * Drives a dragged slashing weapon. While a drag is in progress the weapon follows the touch,
 * shows particles and chains slash sounds. Sounds are chained through the SoundManager end-of-clip
 * event, which is subscribed in Start and removed in OnDestroy. Contact with a boss body part
 * sends damage.
 */
using UnityEngine;

public class SharpyWeaponScript : SlashWeaponScript
{
    public AudioClip[] slashSounds;
    private ParticleSystem ps;
    private bool isBeingDragged;
    private bool isPlayingSound;

	protected override void Start()
	{

        base.Start();
        ps = gameObject.GetComponent<ParticleSystem>();
        if (ps == null)
        {
            Debug.LogError("No Particle System Found");
        }
        else
        {
            // Particles stay off until the first DoSlash of a drag.
            ps.enableEmission = false;
        }

        SoundManager.endOfSoundClipDelegate += PlayNextSound;
        isPlayingSound = false;
	}

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // The handler is removed here so a destroyed weapon does not keep receiving end-of-clip
        // calls.
        SoundManager.endOfSoundClipDelegate -= PlayNextSound;
    }
    protected override void Update()
    {
        base.Update();

    }

	protected override void OnCollisionEnter(Collision iCollision)
	{
		if(iCollision.gameObject.tag == GHConst.TAG_BODY_PART)
		{
			SendBossDamage(iCollision);
		}

        if (GameModel.IsRatedR())   // Rated R feature
        {
        }

	}

    public override void DoSlash(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos)
    {

        if (isBeingDragged == false)
        {
            ps.enableEmission = true;
            isBeingDragged = true;
            // A sound is started only if none is already running for this weapon. The chain in
            // PlayNextSound keeps it going for the rest of the drag.
            if (isPlayingSound == false)
            {
                SoundManager.instance.PlaySound(slashSounds, gameObject);
                isPlayingSound = true;
            }
        }
        else
        {

        }

        Vector3 newPos = iEndedPos;
        newPos.z = weaponInFrontOfBoss ? BOSS_Z_OFFSET : -0.48f;
        // Each call moves the weapon halfway toward the touch point, so it trails the finger and
        // catches up over a few frames. The depth is set first from weaponInFrontOfBoss.
        gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, newPos, 0.5f);
    }



    public override void DoneSlash()
    {
        ps.enableEmission = false;
        isBeingDragged = false;
        
    }

    void PlayNextSound(string iClipName, int iInstanceID)
    {
        // The event fires for every clip that ends, so only clips played on this weapon's own
        // object are handled.
        if (iInstanceID == gameObject.GetInstanceID())
        {
            if (isBeingDragged == true)
            {
                SoundManager.instance.PlaySound(slashSounds, gameObject);
            }
            else
            {
                // Once the drag has ended the chain stops here. The flag is cleared so the next
                // drag's DoSlash can start a new sound.
                isPlayingSound = false;
            }
        }
    }



}
