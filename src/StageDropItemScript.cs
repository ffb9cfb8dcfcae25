using UnityEngine;

/// <summary>
/// A reward lying on the stage floor: coins, diamonds, a heart, XP or a weapon part. Tapping near it,
/// or PlayScene collecting it to make room, adds its amount to the player's totals.
/// </summary>
public class StageDropItemScript : MonoBehaviour {

	public RewardType rewardType = RewardType.Coins;
	public float amount = 1;
	public float touchRadius = 0.2f;

	private bool isCollected = false;

	public void TouchBegan(Vector3 iTouchPos)
	{
		// Only x and y count: the touch comes from the camera's plane, the item lies on the stage.
		Vector3 itemPos = transform.position;
		Vector3 offset = new Vector3(itemPos.x - iTouchPos.x, itemPos.y - iTouchPos.y, 0);
		if(offset.magnitude <= touchRadius)
		{
			CollectNow();
		}
	}

	public void CollectNow()
	{
		// The ring in PlayScene can still hold an item that a tap collected; it is paid once.
		if(isCollected)
		{
			return;
		}
		isCollected = true;

		PlayerModel playerModel = GameModel.instance.playerModel;
		switch(rewardType)
		{
		case RewardType.Coins:
			playerModel.AddCoins(amount, IncomeType.Weapon);
			break;
		case RewardType.Diamonds:
			playerModel.AddDiamonds(amount, IncomeType.Weapon);
			break;
		case RewardType.Heart:
			playerModel.AddHearts((int)amount);
			break;
		case RewardType.Xp:
			playerModel.AddXP(amount);
			break;
		case RewardType.WeaponPart:
			// Real parts run from 1 to the last id; Random.Range with ints leaves out its maximum.
			WeaponPartID weaponPartID = (WeaponPartID)Random.Range(1, GHConst.WEAPON_PART_ID_COUNT);
			GameModel.instance.weaponModel.AddWeaponPart(weaponPartID, (int)amount);
			break;
		}

		SoundManager.instance.PlaySound(SoundEnum.soundGetItem);
		Destroy(gameObject);
	}
}
