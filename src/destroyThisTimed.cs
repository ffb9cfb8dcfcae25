using UnityEngine;

/// <summary>
/// Destroys its object destroyTime seconds after it starts.
/// </summary>
public class destroyThisTimed : MonoBehaviour
{
	public float destroyTime = 1f;
	
	void Start()
	{
		Destroy(gameObject, destroyTime);
	}
}
