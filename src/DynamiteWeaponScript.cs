using UnityEngine;
using System.Collections;

//Dynamite is a slow moving grenade that explodes after a few seconds exactly like real dynamite, just without all the effort of actually lighting the fuse.

public class DynamiteWeaponScript : GrenadeWeaponScript 
{
	public GameObject sparks;
	public tk2dSprite[] fuse;

	protected override void Start ()
	{
		base.Start();
		iTween.MoveTo(sparks, iTween.Hash("path", iTweenPath.GetPath("DynamiteFuse"),
										  "movetopath", false,
										  "easetype", iTween.EaseType.linear,
										  "islocal", true,
										  "time", explosionTime));
										  
		StartCoroutine(BurnFuse());
	}
	
	protected void LateUpdate()
	{
		// Cancels the dynamite's own rotation so the sparks stay upright while it tumbles.
		sparks.transform.localRotation = Quaternion.Inverse(theTransform.rotation);
	}
	
	private IEnumerator BurnFuse()
	{
		// Each fuse segment takes an equal share of the explosion time, e.g. 3 seconds over 6
		// segments is 0.5 seconds each.
		float burnInterval = explosionTime/fuse.Length;
		
		for (int i=0; i < fuse.Length; i++)
		{
			fuse[i].color = Color.clear;
			yield return new WaitForSeconds(burnInterval);
		}
	}
}
