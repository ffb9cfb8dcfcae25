// Stand-in for the Everyplay replay recorder. This machine has no recorder: it is not supported, so it
// never records and has no recording to play or show.

public static class Everyplay
{
	public static bool IsSupported()
	{
		return false;
	}

	public static bool IsRecording()
	{
		return false;
	}

	public static void StartRecording()
	{
	}

	public static void StopRecording()
	{
	}

	public static void PlayLastRecording()
	{
	}

	public static void SetMetadata(string key, object val)
	{
	}

	public static void ShowWithPath(string path)
	{
	}
}
