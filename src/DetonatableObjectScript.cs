using UnityEngine;

/// <summary>
/// Marks an object that a nearby explosion can set off. DetonateNow runs what the object registered
/// in detonateCall.
/// </summary>
public class DetonatableObjectScript : MonoBehaviour
{
	public delegate void DetonateCallDelegate();
	public DetonateCallDelegate detonateCall = null;
	
	public void DetonateNow()
	{
		if(detonateCall != null)
		{
			detonateCall();
		}
	}
}
