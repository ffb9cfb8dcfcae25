using UnityEngine;

/// <summary>
/// Destroys its object destroyTime seconds after it starts; used for debris such as ejected clips.
/// </summary>
public class AutoDestroyObject : MonoBehaviour
{
	public float destroyTime = 10f;
	
	void Start()
	{
		Destroy(gameObject, destroyTime);
	}
}
