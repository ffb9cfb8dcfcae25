/*
 * Picks one of several look variants for a food weapon when it starts, then applies that variant's
 * sprite and optionally its collider shape, destroy particle prefab and remains colour.
 * spriteNames and the other arrays are parallel and share the chosen index. The optional arrays
 * apply only when their length equals spriteNames.Length.
 */
using UnityEngine;

public class ExchangelableFoodWeaponScript : FoodWeaponScript 
{
	public string[] spriteNames;
	public int basicSpriteNum;	// it specifies a part of spriteNames array which is used at the basic level.
	protected tk2dSprite mySprite;
	
	public float[] spriteColliderRadius;
	public float[] spriteColliderHeight;
	public int[] spriteColliderDirection;
	public string[] remainsColour;
	public GameObject[] DestroyPSArray;
	
	/// <summary>
	/// Index into spriteNames and the parallel arrays; it stays 0 when spriteNames has fewer than
	/// two entries.
	/// </summary>
	protected int chosenSpriteNum;
		
	protected override void Start ()
	{
		base.Start ();
		chosenSpriteNum = 0;				
		int nLastIndex = spriteNames.Length - 1;		
		
		// With zero or one name nothing is changed, so the sprite, collider and remains set up
		// elsewhere stay as they are.
		if( nLastIndex > 0 )
		{			
			// Random.Range with ints excludes the maximum, so at level 0 with basicSpriteNum 3 the
			// pick is 0, 1 or 2. Any other case draws from the whole array, for example 0 to 4 for
			// five names.
			if( weaponLevelInInt == 0 &&
				basicSpriteNum > 0 &&
				basicSpriteNum <= nLastIndex )
			{
				chosenSpriteNum = Random.Range( 0, basicSpriteNum );
			}
			else
			{
				chosenSpriteNum = Random.Range( 0, spriteNames.Length );
			}		

			CapsuleCollider thisCollider = this.gameObject.GetComponent<CapsuleCollider>();
			
			// An array whose length differs from spriteNames, such as an empty one, is skipped and
			// leaves the collider value untouched.
			if( spriteColliderRadius.Length == nLastIndex + 1 )
			{
				thisCollider.radius = spriteColliderRadius[chosenSpriteNum];
			}
			
			if( spriteColliderHeight.Length == nLastIndex + 1 )
			{
				thisCollider.height = spriteColliderHeight[chosenSpriteNum];
			}
			
			if( spriteColliderDirection.Length == nLastIndex + 1 )
			{
				thisCollider.direction = spriteColliderDirection[chosenSpriteNum];
			}
			
			mySprite = GetComponent<tk2dSprite>();
			int nSpriteID = mySprite.GetSpriteIdByName( spriteNames[ chosenSpriteNum ] );
			mySprite.spriteId = nSpriteID;		
	
			// A null entry keeps the destroyPSPrefab inherited from the base script.
			if( DestroyPSArray.Length == nLastIndex + 1 &&
				DestroyPSArray[chosenSpriteNum] != null )
			{
				destroyPSPrefab = DestroyPSArray[chosenSpriteNum];		
			}
			
			// remainsColour is indexed with no length check, so it needs an entry for every sprite
			// name. A null entry leaves the remains sprite unchanged.
			FoodRemainsScript remainsScript = prefabRemainsOnHead[0].GetComponent<FoodRemainsScript>();
			
			if( remainsScript != null &&
				remainsColour[ chosenSpriteNum ] != null )
			{
				remainsScript.changeSprite( remainsColour[chosenSpriteNum] );
			}
			
			remainsScript = prefabRemainsOnBody[0].GetComponent<FoodRemainsScript>();
			
			if( remainsScript != null &&
				remainsColour[ chosenSpriteNum ] != null )
			{
				remainsScript.changeSprite( remainsColour[chosenSpriteNum] );
			}			
		}		
	}
}
