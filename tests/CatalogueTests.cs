using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class CatalogueTests
{
	// Every weapon of the catalogue on the weapon tab is picked from its item as a player would and
	// makes its manager from its prefab.
	[Fact]
	public void EveryCatalogueWeaponIsSelectedFromItsTabItemAndMakesItsManager()
	{
		GameHost host = Scene.Start();
		Assert.True(host.Press("OpenMenuButton"));
		host.Wait(0.5f);
		string shown = null;
		foreach (WeaponInfo info in GameModel.instance.weaponModel.allWeaponInfo.Values.OrderBy(i => i.weaponCategory).ToList())
		{
			if (info.weaponID == WeaponID.None || info.weaponID == WeaponID.StageWeapon)
				continue;
			info.UnlockWeapon();
			string category = info.weaponCategory.ToString();
			if (category != shown)
				Assert.True(host.Press("CategoryButton" + category));
			shown = category;
			UIScrollList list = Object.FindObjectsOfType<UIScrollList>().First(l => l.name == "WeaponScrollList" + category);
			int index = GameObject.Find("WeaponContainer" + info.weaponID).GetComponent<IUIListObject>().Index;
			// A swipe that brings the item to the top of the list, or as near as the end allows.
			float range = Mathf.Max(0f, list.Count * list.itemSpacing - list.viewableArea.y);
			Assert.True(host.Scroll(list.name, range > 0f ? Mathf.Clamp01(index * list.itemSpacing / range) : 0f));
			Assert.True(host.Press("Weapon_" + info.weaponID), info.weaponID.ToString());
			Assert.Equal(info.weaponID, PlayScene.instance.GetCurrentWeaponID());
			Assert.Contains(Object.FindObjectsOfType<WeaponManager>(), m => m.name == info.weaponID + "WeaponManager(Clone)");
			Assert.Empty(Engine.Exceptions);
		}
	}
}
