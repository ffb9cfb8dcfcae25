/*
 * Holds one titan reference. The first touch creates the titan at the bottom edge of the camera
 * view, and later touches go to its PlayerTap. A stage change moves it to the new bottom edge, and
 * DestroyManagerSoon destroys it before handing over to the base.
 */
using System.Collections;
using UnityEngine;

public class TapTitanWeaponManager : WeaponManager {
	protected TapTitanWeaponScript tapTitanWeaponScript;
	
	protected override void Start(){
		StageHandler.stageChangedDelegate += stageChangedHandler;
		base.Start();
	}
	
	protected override void OnDestroy ()
	{
		StageHandler.stageChangedDelegate -= stageChangedHandler;
		base.OnDestroy();
	}
	
	public override void WeaponManagerAction (GameObject iTouchedGO, Vector3 iBeganPos, Vector3 iEndedPos, TouchType iTouchType){
		if(iTouchType == TouchType.OnBegan){
			if (tapTitanWeaponScript == null){
				//create a new one
				Vector3 newPosition = GetNewPosition(iEndedPos);
				
				tapTitanWeaponScript = CreateWeapon(iTouchedGO, iBeganPos, newPosition, launchForce, iTouchType) as TapTitanWeaponScript;
			}else{
				tapTitanWeaponScript.PlayerTap(iBeganPos);
			}
		}
	}
	
	protected void stageChangedHandler(StageID newStage){
		if (tapTitanWeaponScript != null){
			tapTitanWeaponScript.gameObject.transform.position = GetNewPosition(tapTitanWeaponScript.gameObject.transform.position);
		}
	}
	
	Vector3 GetNewPosition(Vector3 titanPosition){
		// y becomes minus the orthographic size, the bottom of the view when the camera sits at y
		// zero; on the Tibet stage it is raised by 0.15.
		titanPosition.y = -PlayScene.instance.mainCamera.orthographicSize;
		if (PlayScene.instance.GetCurrentStageID() == StageID.Tibet){
			titanPosition.y += .15f;
		}
		return titanPosition;
	}
	
	protected override IEnumerator DestroyManagerSoon(){
		if (tapTitanWeaponScript != null){
			Destroy (tapTitanWeaponScript.gameObject);
		}
		return base.DestroyManagerSoon();
	}
}
