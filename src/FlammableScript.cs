using UnityEngine;

/// <summary>
/// Something that can burn. SetOnFire lights it once, shows firePrefab on it and tells
/// onFireDelegate; while burning it lights the flammable things it touches.
/// </summary>
public class FlammableScript : MonoBehaviour
{
	public delegate void OnFireDelegate();
	public OnFireDelegate onFireDelegate = null;
	
	public GameObject firePrefab;
	
	public bool isOnFire{get; private set;}
	
	public void SetOnFire()
	{
		if(isOnFire)
		{
			return;
		}
		
		isOnFire = true;
		if(firePrefab != null)
		{
			GameObject fire = PlayScene.instance.InstantiateManagedGO(firePrefab, transform.position, Quaternion.identity);
			if(fire != null)
			{
				fire.transform.parent = transform;
			}
		}
		
		if(onFireDelegate != null)
		{
			onFireDelegate();
		}
	}
	
	void OnCollisionEnter(Collision iCollision)
	{
		if(isOnFire)
		{
			FlammableScript other = iCollision.gameObject.GetComponent<FlammableScript>();
			if(other != null)
			{
				other.SetOnFire();
			}
		}
	}
}
