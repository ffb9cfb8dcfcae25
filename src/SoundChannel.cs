/// <summary>
/// None = -1 leaves 0 free for the first real channel.
/// </summary>
public enum SoundChannel
{
	None = -1

	// Add Sound Channels Here
}
