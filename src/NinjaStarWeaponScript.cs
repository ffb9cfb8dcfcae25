/*
 * A spinning star attacks each time its level-based cooldown expires. It glides in a straight line
 * through the boss head's position to a point just past the visible camera area, then resumes
 * spinning.
 */
using UnityEngine;

public class NinjaStarWeaponScript : WeaponScript
{

	private float SpinSpeed = 20.0f;

	private float AttackFlyTime = 0.5f;
	/// <summary>
	/// Indexed by weaponLevelInInt, so only levels 0 and 1 have a cooldown.
	/// </summary>
	public float[] AttackCD = new float[2]{2.0f, 1.3f};
	private float AttackCDTimer;

    // This is here to guarantee that the stars get pushed into the screen to prevent rb stall issue
    private Vector3 iPadOffset = Vector3.zero;

	private bool isMoving;
	private float startMoveTime;
	private float totalMoveTime;
	private Vector3 moveStart = Vector3.zero;
	private Vector3 moveTowards = Vector3.zero;
	private float moveSpeed = 7.5f;

	private float xSize, ySize;

	private BossScript boss;

	protected override void Start ()
	{
		base.Start();
		gameObject.GetComponent<Rigidbody>().angularVelocity = Vector3.back * SpinSpeed;

		AttackCDTimer = AttackCD[weaponLevelInInt];
		// orthographicSize is half the view height; both sizes then lose a 0.4 margin.
		ySize = PlayScene.instance.mainCamera.orthographicSize * 2;
		xSize = ySize *	PlayScene.instance.mainCamera.aspect;

		ySize -= 0.4f;
		xSize -= 0.4f;

        if (GameModel.IsIPad())
        {
            // When GameModel.IsIPad is true, the bounds are shifted down 0.15 and made 0.3
            // shorter.
            iPadOffset = new Vector3(0, -0.15f, 0);
            ySize -= 0.3f;
        }

	}

	protected override void Update ()
	{
		base.Update();

		AttackCDTimer -= Time.deltaTime;
		
		if (AttackCDTimer <= 0)
		{
			AttackCDTimer = AttackCD[weaponLevelInInt];
			Attack();
		}

		if (isMoving == true)
		{
			float percent = (Time.time - startMoveTime) / totalMoveTime;
			if (percent >= 1.0f)
			{
				theTransform.position = moveTowards;
				isMoving = false;
				gameObject.GetComponent<Rigidbody>().angularVelocity = Vector3.back * SpinSpeed;
			}
			else 
			{
				theTransform.position = Vector3.Lerp(moveStart, moveTowards, percent);
			}
		}
	}

	void Attack()
	{
		if (boss == null)
		{
			boss = PlayScene.instance.GetBoss();
		}

		if(boss == null)
			return;

		Vector3 headPos = boss.head.transform.position;
		Vector3 fromWeaponToHeadDir = (headPos - transform.position).normalized * 0.2f;

        Bounds cameraBounds = new Bounds(PlayScene.instance.mainCamera.transform.position + iPadOffset, new Vector3(xSize, ySize, 2));
		Vector3 posToMove = headPos;

        // Steps outward from the head in 0.2-unit increments along the star-to-head direction
        // until the point leaves the bounds. If the head is already outside, no step is taken.
        while (cameraBounds.Contains(posToMove))
		{
			posToMove += fromWeaponToHeadDir;
		}

		// Pulls the target back toward the head by up to 0.04 units.
		posToMove += fromWeaponToHeadDir * -0.2f * Random.value;
		// Reset so the star can hit again on each pass.
		hasCollided = false;
		moveStart = transform.position;
		moveTowards = posToMove;
		// Speed is fixed, so a 3-unit path takes 0.4 s.
		totalMoveTime = (moveTowards - moveStart).magnitude / moveSpeed;
		startMoveTime = Time.time;
		isMoving = true;
	}
	

}
