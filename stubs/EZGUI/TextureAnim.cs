// Stand-in for EZ GUI's TextureAnim: an animation state of a sprite; only its name is used here (by the sprite-packing interfaces).
using System;

[Serializable]
public class TextureAnim
{
}
