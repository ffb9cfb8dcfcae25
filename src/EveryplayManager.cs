/*
 * Wraps the Everyplay video SDK behind static gates. On devices that aren't low-end, Start marks
 * Everyplay as spawned and configures it two seconds later. Static checks then test player, server
 * and device conditions. Recording, replay, metadata and UI calls go to the SDK only when the
 * matching static flag is set, and every caller shares those flags.
 */
using UnityEngine;
using System.Collections;

public class EveryplayManager : MonoBehaviour
{
	private static bool canRecordEveryplayVideo = false;
	private static bool canViewEveryplayUI      = false;
	private static bool isConfigured            = false;
	
	private EveryplayManager() { }

	private static bool everyplaySpawned = false;

	// Use this for initialization
	void Start()
	{
		if(!GameModel.IsLowEndDevice())
		{

			Debug.Log("Spawning Everyplay");

			everyplaySpawned = true;
			EveryplayManager.recordedAtLeastOnce = false;
			// Because of the two-second delay, Configured stays false right after the scene
			// starts.
			StartCoroutine(ConfigureEveryplaySoon());
		}

	}

	private IEnumerator ConfigureEveryplaySoon()
	{
		yield return new WaitForSeconds(2.0f);
		ConfigureEveryplay();
	}
	
	public static bool recordedAtLeastOnce
	{
		get;
		private set;
	}
	
	public static void ConfigureEveryplay()
	{
		// Runs once per spawn; ResetConfigure clears the flag so a later call runs again.
		if(isConfigured || !everyplaySpawned)
			return;

		Debug.Log("Configuring Everyplay");

		Debug.Log("Everyplay not supported on this device. Everyplay: " +Everyplay.IsSupported());

		isConfigured = true;
	}
	public static bool CanDoEveryPlay()
	{
		bool ret = false;
		
		// These early returns come before the test-mode override, so a null player model or
		// allowEveryPlay being false gives false even in test mode.
		if (GameModel.instance.playerModel == null)
			return false;

		if (!GameModel.allowEveryPlay)
			return false;

		if (canRecordEveryplayVideo 
			&& canViewEveryplayUI
			&& GameModel.instance.serverVars.enableEveryPlay 
			&& GameModel.instance.playerModel.playerInfo.GetLevel() >= GHConst.LEVEL_TO_BE_SHOWN_EVERYPLAY)
		{
			ret = true;
		}

		// some unity editor testing
		if (GameModel.isTestMode)
		{
			ret = true;
		}
		
		Debug.Log("cand do eveyrplay:" + ret);
		return ret;
	}

	public static bool CanDoEveryPlay2()
	{
		bool ret = false;

		if (GameModel.instance.playerModel == null)
			return false;
		
		// Unlike CanDoEveryPlay, this ignores the record and view flags and test mode, and asks
		// the SDK whether the device is supported.
		if (everyplaySpawned 
			&& !GameModel.IsLowEndDevice()
			&& GameModel.instance.serverVars.enableEveryPlay 
			&& Everyplay.IsSupported()
			&& GameModel.instance.playerModel.playerInfo.GetLevel() >= GHConst.LEVEL_TO_BE_SHOWN_EVERYPLAY)
		{
			ret = true;
		}
		return ret;
	}

	public static void StartRecording()
	{
		if(canRecordEveryplayVideo)
		{
			Debug.LogError("every play START--");
			Everyplay.StartRecording();
			// Set only here, after a gated start, and reset to false in Start.
			EveryplayManager.recordedAtLeastOnce = true;
		}
	}

	public static void StopRecording()
	{
		if(canRecordEveryplayVideo)
		{
			Debug.LogError("every play STOP");
			Everyplay.StopRecording();
		}
	}
	
	public static void ShowLastRecording()
	{
		if(canRecordEveryplayVideo)
		{
			Everyplay.PlayLastRecording();
		}
	}

	public static void OpenEveryplay()
	{
		if(canViewEveryplayUI)
		{
			Everyplay.ShowWithPath("/beat-the-boss-3");
		}
	}
	
	public static void SetMetadata(string key,object value)
	{
		if(canRecordEveryplayVideo)
		{
			Everyplay.SetMetadata(key, value);
		}
	}

	public static bool ShowReplayButton
	{
		get
		{
			return canRecordEveryplayVideo;
		}
	}
	
	public static bool CanViewEveryplayUI
	{
		get
		{
			return EveryplayManager.canViewEveryplayUI;
		}
	}

	public static bool Configured
	{
		get
		{
			return EveryplayManager.isConfigured;
		}
	}

	public static void ResetConfigure()
	{
		isConfigured = false;
	}


	public static bool IsRecording
	{
		get
		{
			// Asks the SDK directly, with no flag check.
			return Everyplay.IsRecording();
		}
	}
}
