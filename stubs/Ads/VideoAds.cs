// Stand-in for the video-ad network's SDK: a video is ready whenever none is playing; a shown video plays
// for its length in game time, then reports that it was watched to the end.
using System;
using UnityEngine;

public class VideoAds : MonoBehaviour
{
	public const float VideoLength = 15f;

	static VideoAds playing;
	Action<bool> onFinished;

	public static bool IsVideoAvailable()
	{
		return playing == null;
	}

	public static void ShowVideo(Action<bool> onFinished)
	{
		playing = new GameObject("VideoAds").AddComponent<VideoAds>();
		playing.onFinished = onFinished;
		playing.Invoke("VideoEnded", VideoLength);
	}

	void VideoEnded()
	{
		playing = null;
		Destroy(gameObject);
		onFinished(true);
	}
}
