/// <summary>
/// None = -1 leaves 0 free for the first real channel.
/// </summary>
public enum MusicChannel
{
	None = -1

	// Add Music Channels Here
}
