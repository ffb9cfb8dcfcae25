/*
 * Subclasses SpriteText without adding anything, so it behaves exactly as a SpriteText.
 */
using UnityEngine;

public class GHSpriteText : SpriteText {
}
