// Stand-in for the Everyplay replay recorder: keeps whether it records, the last recording and its metadata.
// This machine has no recorder, so it is not supported unless a test sets supported.
using System.Collections.Generic;
using UnityEngine;

public static class Everyplay
{
	// For tests: whether the device can record.
	public static bool supported = false;
	static bool recording;
	static bool hasRecording;
	static readonly Dictionary<string, object> metadata = new Dictionary<string, object>();

	public static bool IsSupported()
	{
		return supported;
	}

	public static bool IsRecording()
	{
		return recording;
	}

	public static void StartRecording()
	{
		if (!supported || recording)
			return;
		recording = true;
		metadata.Clear();
		Debug.Log("Everyplay: recording started");
	}

	public static void StopRecording()
	{
		if (!recording)
			return;
		recording = false;
		hasRecording = true;
		Debug.Log("Everyplay: recording stopped");
	}

	public static void PlayLastRecording()
	{
		if (!hasRecording)
			return;
		Debug.Log("Everyplay: playing the last recording");
	}

	public static void SetMetadata(string key, object val)
	{
		metadata[key] = val;
	}

	public static void ShowWithPath(string path)
	{
		if (!supported)
			return;
		Debug.Log("Everyplay: showing " + path);
	}
}
