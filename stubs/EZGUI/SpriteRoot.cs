// Stand-in for EZ GUI's SpriteRoot: the base of its sprites; here only the anchor type its interfaces name.
using UnityEngine;

public abstract class SpriteRoot : MonoBehaviour
{
	public enum ANCHOR_METHOD
	{
	}
}
