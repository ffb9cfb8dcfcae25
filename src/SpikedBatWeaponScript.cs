/*
 * A melee bat that either knocks a tooth loose on a flat hit to the head or, when its spikes land,
 * hooks onto the boss head or body with a hinge joint. Start randomly mirrors it and fixes its
 * depth; OnCollisionEnter gates everything on impact speed; the coroutines time the tooth spawn,
 * the release of the hook and a dropped head.
 */
using UnityEngine;
using System.Collections;

public class SpikedBatWeaponScript : MeleeWeaponScript
{
	protected bool attached = false;
	protected float breakForce = 45f;	
	public AudioClip hitSound;
	public GameObject NailedBatTooth;
	/// <summary>
	/// The attached flag allows one hook at a time and is cleared half a second after each hook.
	/// </summary>
	private bool willSpurtChunk = false;
	private BossScript BS;

	protected override void Start()
	{
		base.Start();
		BS = PlayScene.instance.GetBoss();
		// Random.Range with ints gives 1–99, and 50 of those values are odd, so about half of the
		// bats are mirrored.
		if(Random.Range(1,100)%2==1)
		{
			//Mirror the bat if true
			this.gameObject.transform.localScale = new Vector3(1f,-1f,1f);
		}

		//Move the bat forward a bit
		transform.position= new Vector3(transform.position.x, transform.position.y, -0.49f);
	}

	protected override void OnCollisionEnter(Collision iCollision)
	{
		base.OnCollisionEnter(iCollision);
		//When the bat hit the boss with a certain velocity
		if(gameObject.GetComponent<Rigidbody>().velocity.sqrMagnitude >= hitBossVelocitySquare)
		{
			//Test for spike;
			bool isItSpikes = false;

			// A hit counts as spiked if any contact involves this bat's collider named "spike".
			foreach(ContactPoint contact in iCollision.contacts)
			{
				if(contact.thisCollider.name == "spike")
				{
					isItSpikes = true;
				}
			}

			// Squared speed, so the limits below (7, 14, 0.1, 1) are squared as well.
			float velMag = base.GetComponent<Rigidbody>().velocity.sqrMagnitude;
			//If you hit without spikes
			if(isItSpikes==false && !attached && iCollision.gameObject.tag == GHConst.TAG_BODY_PART && velMag >7f)
			{
				BossScript boss = PlayScene.instance.GetBoss();
				// Head only, about 70% of the time, rated R, level-1 weapon, and a tooth prefab
				// set.
				if(iCollision.gameObject.name == "head" && 
				   GameModel.IsRatedR() && Random.value > 0.3f && this.weaponLevelInInt == 1 && NailedBatTooth != null)
				{
					StartCoroutine(spurtBrain(base.GetComponent<Rigidbody>().position, base.GetComponent<Rigidbody>().velocity, 0.15f));
				}
					
			}
			//classic way of bearing the boss
			if (isItSpikes && !attached && iCollision.gameObject.tag == GHConst.TAG_BODY_PART && velMag < 14f && velMag > 0.1f)
			{
				BossScript boss = PlayScene.instance.GetBoss();
				if (boss != null)
				{
					if (iCollision.gameObject == boss.head.gameObject || iCollision.gameObject == boss.body.gameObject) 
					{
						

						if(this.GetExplosionPrefabOnBoss()!= null)
						PlayScene.instance.InstantiateManagedGO(this.GetExplosionPrefabOnBoss(), 
						                                        this.transform.position,this.transform.rotation);

						if (hitSound != null){
							SoundManager.instance.PlaySound(hitSound, this.transform.position);
					}

						
						// Needs squared speed above 1, so a range of 1–14 effectively applies to
						// the hook.
						if (!attached && velMag > 1f)
						{
							
							attached = true;
							HingeJoint joint = this.gameObject.AddComponent<HingeJoint>();
							joint.connectedBody = iCollision.gameObject.GetComponent<Rigidbody>();
							// A pull of 45 snaps the joint, letting the bat fall off.
							joint.breakForce = breakForce;
							
							// Clears attached after half a second.
							StartCoroutine(CanAttachAgainSoon());

							// About 30% of head hooks sever the head; the very high break force
							// keeps it hanging from the bat until DropHead lowers the limit.
							if (iCollision.gameObject.name == "head" && Random.value > 0.7f  && GameModel.IsRatedR())
							{
								
								BS.SeverBossLimb(BodyPartType.Head);
								
								StartCoroutine(DropHead(joint));
								
								joint.breakForce = 10000f;
									
							}
							
						}//end of if velMag
						
					}//end of boss part
				}//end of if boss
			}//old way of battering boss.	
		}//end of new if
	}//end of oncollisionenter

	/// <summary>
	/// Position and velocity are captured at impact, so the tooth appears where the hit happened
	/// even after the delay.
	/// </summary>
	private IEnumerator spurtBrain(Vector3 position, Vector3 velocity, float delay)
	{
		yield return new WaitForSeconds(delay);
		float tempRand = Random.value;
		if(tempRand < 0.5)
		{
			// The image is switched on the NailedBatTooth object itself before it is instantiated,
			// so the new tooth shows the image picked here.
			GHTool.SwitchImageTo(this.NailedBatTooth, "NewTooth1");
		}
		else 
		{
			GHTool.SwitchImageTo(this.NailedBatTooth, "NewTooth2");
		}
		GameObject brainGO = PlayScene.instance.InstantiateManagedGO (NailedBatTooth, position, Quaternion.identity);
		if(brainGO != null)
		{
			// VelocityChange ignores mass: the tooth starts at 80% of the bat's impact velocity
			// and spins about z.
			brainGO.GetComponent<Rigidbody>().AddForce(velocity * 0.8f, ForceMode.VelocityChange);
			brainGO.GetComponent<Rigidbody>().AddTorque(Vector3.forward*3000f);
		}
	}

	
	
	IEnumerator DropHead(HingeJoint joint)
	{
		yield return new WaitForSeconds(3f);
		
		// A break force of zero lets the next physics step break the joint, dropping the head, and
		// then the boss's limbs are attached again.
		joint.breakForce = 0f;
		
		if (BS != null)
			BS.AttachBossLimbs();
		
			
	}
	
	IEnumerator CanAttachAgainSoon()
	{
		yield return new WaitForSeconds(0.5f);
		attached = false;
	}
				
}// end of spiked batwep
