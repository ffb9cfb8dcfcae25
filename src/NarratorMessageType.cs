/*
 * Narrator message kinds: None is -1, then Tutorial is 0, Hint is 1 and Notification is 2.
 */
using UnityEngine;

public enum NarratorMessageType
{
	None = -1,

	Tutorial,
	Hint,
	Notification,
}
