/*
 * Draws a jittered line from the touch point to the boss head while the player drags, and hurts
 * the head on a timer. SlashWeaponManager calls DoSlash on each move and DoneSlash on release.
 * Update counts the dragged frames that limit how often the line is redrawn and sparks appear, and
 * it deals the hits. A looping idle sound is kept going through the static end-of-clip delegate on
 * SoundManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ForceLightningWeaponScript : SlashWeaponScript
{
    public float maxDistance = 1.0f;
    public int numNodes = 5;
    public float noise = 0.005f;
    public float hitCoolDown = 1.0f;
    public int totalSkipCounter = 3;
    public int totalSparkCounter = 5;
    /// <summary>
    /// Set to hitCoolDown in Start, so the first dragged Update hits at once. Releasing does not
    /// reset it, so a new drag resumes from the leftover time.
    /// </summary>
    private float coolDownCounter;
    private LineRenderer lightningLine;
    private Vector3[] nodeLocations;
    public LineRenderer[] branches;
    private bool isBeingDragged;
    private BossScript boss;
    public GameObject spark;
    public AudioClip lightningHitSound;
    public AudioClip lightningIdleSound;
    private bool isPlayingIdle;
    private AudioSource idleSound;
    /// <summary>
    /// Both counters rise once per dragged Update frame. skipCounter limits redraws in DoSlash, and
    /// sparkCounter limits sparks on the middle nodes.
    /// </summary>
    private int skipCounter;
    private int sparkCounter;

    protected override void Start()
    {
        base.Start();
        boss = PlayScene.instance.GetBoss();
        lightningLine = GetComponent<LineRenderer>();
        lightningLine.SetVertexCount(numNodes);
        
        nodeLocations = new Vector3[numNodes];

        skipCounter = totalSkipCounter;
        sparkCounter = totalSparkCounter;
        coolDownCounter = hitCoolDown;

        // The delegate is static, so OnDestroy must remove this handler or it keeps being called
        // after the script is destroyed.
        SoundManager.endOfSoundClipDelegate += ElectricIdle;
        isPlayingIdle = false;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        SoundManager.endOfSoundClipDelegate -= ElectricIdle;
    }

    protected override void Update()
    {
        base.Update();

        if(isBeingDragged)
        {
            coolDownCounter += Time.deltaTime;
            if(coolDownCounter > hitCoolDown)
            {
                coolDownCounter = 0;
                if(boss == null)
                {
                    boss = PlayScene.instance.GetBoss();
                }
                Vector3 targetPos = boss.head.transform.position;
                targetPos.x += Random.Range(-0.2f, 0.2f);
                targetPos.y += Random.Range(-0.2f, 0.2f);
                CreateSpark(targetPos);

                BodyPart boltPart = boss.head.gameObject.GetComponent<BodyPart>();
                
                boss.AttackBoss(damage[weaponLevelInInt], coinsPerHit[weaponLevelInInt], WoundID.Bruise, weaponID, boltPart);
                // One roll picks the reaction. Above 0.75 gives electrified plus the hit sound,
                // and 0.5 to 0.75 gives electrified only. 0.25 to 0.5 gives a twitch with
                // jump(false), and below 0.25 a twitch with jump(true).
                float electricRotation = Random.value;
                if (electricRotation > 0.5f)
                {
                    boss.PlayElectrifiedAction(0.5f);
                    if (electricRotation > 0.75f)
                    {
                        SoundManager.instance.PlaySound(lightningHitSound, boss.head.transform.position);
                    }
                }
                else
                {
                    boss.PlayTwitchingAction();
                    if (electricRotation < 0.25f)
                    {
                        boss.PlayJumpAction(true);
                    }
                    else
                    {
                        boss.PlayJumpAction(false);
                    }
                }
            }
            skipCounter++;
            sparkCounter++;
        }
    }

    /// <summary>
    /// The first call of a drag only arms it: it marks dragging, finds the boss and starts the idle
    /// sound unless one is still in play. Drawing starts on later calls.
    /// </summary>
    public override void DoSlash(GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos)
    {
        if(!isBeingDragged)
        {
            isBeingDragged = true;
            if (boss == null)
            {
                boss = PlayScene.instance.GetBoss();
            }

            if (!isPlayingIdle)
            {
                idleSound = SoundManager.instance.PlaySound(lightningIdleSound, this.gameObject, 0.5f);
                isPlayingIdle = true;
            }
        }
        else
        {
            // With totalSkipCounter 3, the line is redrawn at most once every 3 dragged frames.
            // The counter starts full, so the first redraw is immediate.
            if(skipCounter < totalSkipCounter)
            {
                return;
            }
            else
            {
                skipCounter = 0;
            }

            if(boss == null)
            {
                boss = PlayScene.instance.GetBoss();
            }
            
            // Both ends take the head's z plus 0.1, so the whole line lies in one plane.
            Vector3 startingPoint = iEndedPos;
            Vector3 endingPoint = boss.head.transform.position;
            endingPoint.z += 0.1f;
            startingPoint.z = endingPoint.z;
            nodeLocations[0] = startingPoint;
            lightningLine.SetPosition(0, startingPoint);
            
            float middleX = startingPoint.x;
            float middleXEnd = endingPoint.x;
            float middleY = startingPoint.y;
            float middleYEnd = endingPoint.y;

            // Middle nodes start on the straight path at fraction i/(numNodes-1). With 5 nodes,
            // they sit at 0.25, 0.5 and 0.75 of the way.
            for (int i = 1; i < numNodes - 1; i++)
            {
                Vector3 middle = Vector3.zero;
                float percentage = i / (numNodes - 1.0f);

                middle.x = middleX + (middleXEnd - middleX) * (percentage);

                middle.y = middleY + (middleYEnd - middleY) * (percentage);

                middle.z = endingPoint.z;
                if (branches.Length>i-1)
                {
                    // Half the time, branch i-1 runs from this pass's previous node to a point
                    // near this node, with double jitter and 0.01 further along z. Otherwise both
                    // ends sit on the start point and nothing shows. The main jitter is added
                    // afterwards, so the branch aims at the unjittered point.
                    if (Random.value>0.5f)
                    {
                        branches[i-1].SetPosition(0, nodeLocations[i - 1]);
                        Vector3 branchMiddle = middle;
                        branchMiddle.x += Random.Range(-noise * 2, noise * 2);
                        branchMiddle.y += Random.Range(-noise * 2, noise * 2);
                        branchMiddle.z += 0.01f;
                        branches[i - 1].SetPosition(1, branchMiddle);
                    }
                    else
                    {
                        branches[i - 1].SetPosition(0, startingPoint);
                        branches[i - 1].SetPosition(1, startingPoint);
                    }
                    
                }

                middle.x += Random.Range(-noise, noise);
                middle.y += Random.Range(-noise, noise);
                nodeLocations[i] = middle;
                
                lightningLine.SetPosition(i, middle);

                // sparkCounter is reset only after the loop, so when sparks are due, every middle
                // node sparks in the same pass.
                if(sparkCounter >= totalSparkCounter)
                {
                    CreateSpark(middle);
                }
            }

            Vector3 endPos = endingPoint;
            endPos.x += Random.Range(-noise, noise) ;
            endPos.y += Random.Range(-noise, noise) ;
            lightningLine.SetPosition(numNodes-1, endPos);
            nodeLocations[numNodes - 1] = endPos;
            // Each redraw moves the weapon object halfway toward the touch. Its z is BOSS_Z_OFFSET
            // when weaponInFrontOfBoss is set and -0.48 otherwise.
            iEndedPos.z = (weaponInFrontOfBoss) ? BOSS_Z_OFFSET : -0.48f;
            gameObject.transform.position = Vector3.Lerp (gameObject.transform.position, iEndedPos, 0.5f);
            
            
            if(sparkCounter >= totalSparkCounter)
            {
                sparkCounter = 0;
            }

        }
    }

    /// <summary>
    /// Folds every node and branch onto the weapon's position. SlashWeaponManager moves the weapon
    /// to GHConst.POS_OFF_SCREEN just before calling this.
    /// </summary>
    public override void DoneSlash()
    {
        isBeingDragged = false;
        Vector3 worldToLocal = gameObject.transform.position;
        for (int i = 0; i < numNodes; i++)
        {
            nodeLocations[i]= worldToLocal;
            lightningLine.SetPosition(i, worldToLocal);
        }
        foreach (var item in branches)
        {
            item.SetPosition(0, worldToLocal);
            item.SetPosition(1, worldToLocal);
        }

        if (!isBeingDragged && idleSound != null)
        {
            idleSound.Stop();
        }
    }

    /// <summary>
    /// Only clip ends reported with this object's instance ID count. While dragging, the idle clip
    /// is replayed; otherwise CoolDown runs.
    /// </summary>
    private void ElectricIdle(string iClipName, int iInstanceID)
    {
        if(iInstanceID == gameObject.GetInstanceID())
        {
            if(isBeingDragged)
            {
                idleSound = SoundManager.instance.PlaySound(lightningIdleSound, this.gameObject, 0.5f);
            }
            else
            {
                StartCoroutine(CoolDown());
            }
        }
    }

    /// <summary>
    /// isPlayingIdle stays true for one second after the clip ends, which stops DoSlash from
    /// starting a second idle sound. A drag begun within that second gets the sound restarted here.
    /// </summary>
    private IEnumerator CoolDown()
    {
        yield return new WaitForSeconds(1.0f);
        isPlayingIdle = false;
        if (isBeingDragged)
        {
            idleSound = SoundManager.instance.PlaySound(lightningIdleSound, this.gameObject, 0.5f);
        }
    }

    private void CreateSpark(Vector3 iPosition)
    {
        if(spark != null)
        {
            GameObject instantiatedSpirit = Instantiate(spark, iPosition, transform.rotation) as GameObject;        
        }
    }
}
