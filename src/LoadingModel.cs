using UnityEngine;

/// <summary>
/// The busy spinner: shown for a while after a call that waits on a store or server answer.
/// </summary>
public class LoadingModel
{
	private static LoadingModel sharedInstance = null;

	public static LoadingModel instance
	{
		get
		{
			if (sharedInstance == null)
			{
				sharedInstance = new LoadingModel();
			}
			return sharedInstance;
		}
	}

	private float busySpinEndTime = 0;

	public bool isBusySpinShown
	{
		get { return Time.unscaledTime < busySpinEndTime; }
	}

	// A later call extends the spin; an earlier end never cuts a longer one short.
	public void ShowBusySpinForDuration(float iSeconds)
	{
		busySpinEndTime = Mathf.Max(busySpinEndTime, Time.unscaledTime + iSeconds);
	}
}
