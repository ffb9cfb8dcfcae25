using UnityEngine;

/// <summary>
/// Loads the stages into the play scene: one stage at a time, built from its prefab
/// "Stages/<StageID>". Listeners of stageChangedDelegate hear of every stage loaded.
/// </summary>
public class StageHandler : MonoBehaviour {

	public delegate void StageChangedDelegate(StageID iStageID);
	public static StageChangedDelegate stageChangedDelegate;

	public StageID defaultStageID = StageID.Office;

	private StageScript currentStage;
	private StageID currentStageID = StageID.None;

	public StageID GetCurrentStageID()
	{
		return currentStageID;
	}

	public StageScript GetCurrentStage()
	{
		return currentStage;
	}

	public void LoadDefaultStage()
	{
		SelectStage(defaultStageID);
	}

	/// <summary>
	/// Loads the stage the player chose last time.
	/// </summary>
	public void ResetStage()
	{
		SelectStage(GameModel.instance.playerModel.playerInfo.lastSelectedStage);
	}

	public void SelectStage(StageID iStageID)
	{
		GameObject stagePrefab = GetStagePrefab(iStageID);
		if(stagePrefab == null)
		{
			Debug.LogError("No stage prefab for " + iStageID);
			return;
		}

		RemoveCurrentStage();

		GameObject stageGO = Instantiate(stagePrefab) as GameObject;
		currentStage = stageGO.GetComponent<StageScript>();
		currentStageID = iStageID;

		if(stageChangedDelegate != null)
		{
			stageChangedDelegate(iStageID);
		}
	}

	public void RemoveCurrentStage()
	{
		if(currentStage != null)
		{
			Destroy(currentStage.gameObject);
		}
		currentStage = null;
		currentStageID = StageID.None;
	}

	/// <summary>
	/// True for a point on or behind the current stage's back wall.
	/// </summary>
	public bool IsBackWall(Vector3 iPos)
	{
		return iPos.z >= currentStage.backWall.transform.position.z;
	}

	private GameObject GetStagePrefab(StageID iStageID)
	{
		return Resources.Load("Stages/" + iStageID) as GameObject;
	}
}
