// Stand-in for EZ GUI's CSpriteFrame: one frame of a packed sprite; only its name is used here (by the sprite-packing interfaces).
using System;

[Serializable]
public class CSpriteFrame
{
}
