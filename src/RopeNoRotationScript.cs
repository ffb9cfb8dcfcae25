using UnityEngine;

public class RopeNoRotationScript : MonoBehaviour 
{

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	/// <summary>
	/// Keeps the segment flat on the 2D plane, allowing only spin about z and a local z of zero.
	/// </summary>
	void FixedUpdate()
	{
		Vector3 tempAngle = transform.eulerAngles;
		tempAngle.x = 0f;
		tempAngle.y = 0f;
		
		Vector3 tempPos = transform.localPosition;
		tempPos.z = 0f;
		
		transform.localPosition = tempPos;
		transform.eulerAngles = tempAngle;
	}
}
