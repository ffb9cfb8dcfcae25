using UnityEngine;

/// <summary>
/// A food stain left on the boss; its colour is the sprite it is switched to.
/// </summary>
public class FoodRemainsScript : MonoBehaviour
{
	public void changeSprite(string iSpriteName)
	{
		GetComponent<tk2dSprite>().SetSprite(iSpriteName);
	}
}
