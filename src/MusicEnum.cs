using UnityEngine;

/// <summary>
/// none = 0 stands for no track, so musicTest1 is 1.
/// </summary>
public enum MusicEnum
{
	none = 0,
	
	// Add Music Here
	musicTest1,
		
}
