using UnityEngine;

/// <summary>
/// The root of a loaded stage: its walls and where the boss stands. Each wall's position is the
/// stage's edge on its side (its collider lies beyond it), so the floor's y is bottomWall's y and the
/// roof's is topWall's.
/// </summary>
public class StageScript : MonoBehaviour {

	public Vector3 defaultSpawnPos;

	public GameObject topWall;
	public GameObject bottomWall;
	public GameObject leftWall;
	public GameObject rightWall;
	public GameObject backWall;

	public float floorY
	{
		get
		{
			return bottomWall.transform.position.y;
		}
	}

	public float roofY
	{
		get
		{
			return topWall.transform.position.y;
		}
	}
}
