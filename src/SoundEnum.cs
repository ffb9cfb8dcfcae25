/*
 * Sound identifiers numbered implicitly from none at 0, so inserting an entry shifts every later
 * value.
 */
using UnityEngine;

public enum SoundEnum
{
	none = 0,
	
	// Add Sound Here
	soundRevive1,
	
    soundPunch1,
	soundPunch2,
    soundDramaticKill,
	soundBoneBreak1,
	soundBoneBreak2,
	soundPurchase,
    soundButtonClick,
	soundNotificationLoud,

    soundImpact13,
    soundImpact14,
    soundImpact16,
    soundImpact21,
    soundFail,
    soundGetItem,
    soundTick,

    /// <summary>
    /// The voice clips share this numbering and take the values 17 and 18.
    /// </summary>
    DefaultVoiceClip,
    Female1VoiceClip,
}
