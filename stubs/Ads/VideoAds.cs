// Stand-in for the video-ad network's SDK: no video ad is ever ready, so none is ever shown.
using System;

public static class VideoAds
{
	public static bool IsVideoAvailable()
	{
		return false;
	}

	// Answers at once that no video was watched to the end.
	public static void ShowVideo(Action<bool> onFinished)
	{
		onFinished(false);
	}
}
