// Stand-in for 2D Toolkit's tk2dSlicedSprite: a sprite drawn as nine slices; here like any sprite.
public class tk2dSlicedSprite : tk2dBaseSprite
{
}
