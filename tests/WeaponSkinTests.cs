/*
 * Drives the weapon customization menu end to end. Each test goes through OpenMenu, which starts
 * the game, owns and selects a weapon and sets an exact coin balance. The test then presses
 * buttons by name and checks the screen listing, the coins, the weapon's saved skinID and the skin
 * texture worn by the icon and by weapons in play. Skin reads the texture name from a material's
 * second slot, so the icon and live objects can be compared by name. Tests given a save folder
 * restart on it to check that a purchase is kept.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class WeaponSkinTests
{
	static WeaponInfo Info(WeaponID iWeaponID)
	{
		return GameModel.instance.GetWeaponInfo(iWeaponID);
	}

	static WeaponCustomizationMenuScript Menu
	{
		get { return HUD.instance.weaponCustomizationMenu; }
	}

	// The skin in the second texture slot of an object's material (art is blank: a texture is named after the skin).
	static string Skin(Component iComponent)
	{
		Material mat = iComponent.GetComponent<Renderer>().material;
		// Reads the material's non-public textures dictionary by reflection; if the field cannot
		// be found, GetValue throws and the test fails.
		var textures = (Dictionary<string, Texture>)typeof(Material).GetField("textures", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(mat);
		Texture texture;
		// A missing slot and a slot holding null both give null, which is how a locked skin shows
		// that nothing was previewed.
		return textures.TryGetValue("_MainTex2", out texture) && texture != null ? texture.name : null;
	}

	static string IconSkin()
	{
		return Skin(Menu.weaponIconTran.GetComponentInChildren<WeaponCustomizationSprite>());
	}

	// The weapon owned and picked, the player given coins, then the HUD's edit-weapon button pressed.
	static GameHost OpenMenu(WeaponID iWeaponID, float iCoins, string iSave = null)
	{
		GameHost host = Scene.Start(iSave);
		Info(iWeaponID).UnlockWeapon();
		PlayScene.instance.SelectWeapon(iWeaponID);
		// The balance is set, not added to. With 120 coins and iCoins 500, more is 380 and that is
		// added. With 800 coins, more is -300 and 300 are spent. Either way the balance ends at
		// 500.
		float more = iCoins - Scene.Player.GetCoins();
		if (more >= 0)
			GameModel.instance.playerModel.AddCoins(more, IncomeType.None);
		else
			GameModel.instance.playerModel.SpendCoins(-more);
		host.Wait(0.5f);
		Assert.True(host.Press("OpenWeaponCustomizationMenuButton"));
		host.Wait(0.5f);
		Assert.True(HUD.isWeaponCustomizationMenuOpen);
		return host;
	}

	[Fact]
	public void TheEditButtonOpensTheMenuWithTheWeaponIconAndTheSkinsOfEachCategory()
	{
		GameHost host = OpenMenu(WeaponID.Uzi, 500);
		Assert.NotNull(Menu.weaponIconTran.GetComponentInChildren<WeaponCustomizationIconScript>());
		List<string> screen = host.ShowScreen();
		Assert.Contains("button Skin_None", screen);
		Assert.Contains("button Skin_Camo0", screen);
		// Before any pick, colour skins belong to another category and ApplyButton is absent.
		Assert.DoesNotContain("button Skin_ColourRed", screen);
		Assert.DoesNotContain("button ApplyButton", screen);

		Assert.True(host.Press("CategoryButtonCategory2"));
		screen = host.ShowScreen();
		Assert.Contains("button Skin_PatternPlaid", screen);
		Assert.Contains("text Level: 2", screen);
		Assert.DoesNotContain("button Skin_Camo0", screen);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void APickedSkinShowsOnTheIconAndApplyingPaysForItAndTheGunWearsIt()
	{
		GameHost host = OpenMenu(WeaponID.Uzi, 500);
		Assert.True(host.Press("CategoryButtonCategory1"));
		Assert.True(host.Press("Skin_ColourRed"));
		// Picking only previews: the icon already wears ColourRed, and CoinText shows its price of
		// 200. Applying takes those 200 of the 500 coins, leaving 300, saves the skin and closes
		// the menu.
		Assert.Equal("ColourRed", IconSkin());
		Assert.Contains("text CoinText: 200", host.ShowScreen());

		Assert.True(host.Press("ApplyButton"));
		host.Wait(0.5f);
		Assert.Equal(300f, Scene.Player.GetCoins());
		Assert.Equal(SkinID.ColourRed, Info(WeaponID.Uzi).skinID);
		Assert.False(HUD.isWeaponCustomizationMenuOpen);

		// After a tap at a fixed screen point during play, the gun's shaderGO material must carry
		// the applied skin.
		host.Tap(568, 400);
		Assert.Equal("ColourRed", Skin(Object.FindObjectOfType<CustomGunWeaponManager>().shaderGO.transform));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TheTennisRacketsIconSwingsAndTheSkinAppliedShowsOnTheRacketInPlay()
	{
		GameHost host = OpenMenu(WeaponID.TennisRacket, 500);
		Transform icon = Menu.weaponIconTran.GetComponentInChildren<TennisRacketCustomizationIconScript>().transform;
		Quaternion before = icon.rotation;
		host.Wait(0.05f);
		// A short wait is enough for the racket icon's rotation to change.
		Assert.NotEqual(before, icon.rotation);

		Assert.True(host.Press("Skin_Camo0"));
		Assert.Equal("Camo0", IconSkin());
		Assert.True(host.Press("ApplyButton"));
		Assert.Equal(SkinID.Camo0, Info(WeaponID.TennisRacket).skinID);
		host.Wait(0.5f);
		// The racket is used with a hold, after which a MeleeWeaponScript object in the scene must
		// wear Camo0.
		host.Hold(568, 400, 0.3f);
		Assert.Equal("Camo0", Skin(Object.FindObjectOfType<MeleeWeaponScript>()));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void CloseShutsTheMenuAndTheEditButtonComesBack()
	{
		GameHost host = OpenMenu(WeaponID.Uzi, 500);
		// The menu's own edit button is gone while it is open, and it returns only after
		// CloseButton and a wait.
		Assert.DoesNotContain("button OpenWeaponCustomizationMenuButton", host.ShowScreen());
		Assert.True(host.Press("CloseButton"));
		Assert.False(HUD.isWeaponCustomizationMenuOpen);
		host.Wait(0.5f);
		List<string> screen = host.ShowScreen();
		Assert.Contains("button OpenWeaponCustomizationMenuButton", screen);
		Assert.DoesNotContain("button Skin_None", screen);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ALockedSkinCannotBePickedUntilThePlayerReachesItsLevel()
	{
		GameHost host = OpenMenu(WeaponID.Uzi, 5000);
		Assert.True(host.Press("CategoryButtonCategory2"));
		Assert.True(host.Press("Skin_PatternPlaid"));
		// Pressing a locked skin previews nothing: the icon's slot is empty (null, not "None") and
		// no ApplyButton appears.
		Assert.Null(IconSkin());
		Assert.DoesNotContain("button ApplyButton", host.ShowScreen());

		// 100 XP takes the player to level 2, which lets PatternPlaid be picked. The new-marker is
		// off on category index 2 and still on at index 0.
		GameModel.instance.playerModel.AddXP(100);
		Assert.Equal(2, Scene.Player.GetLevel());
		Assert.False(Menu.skinCategoryButtonNewIcon[2].activeSelf);
		Assert.True(Menu.skinCategoryButtonNewIcon[0].activeSelf);
		Assert.True(host.Press("Skin_PatternPlaid"));
		Assert.Equal("PatternPlaid", IconSkin());
		Assert.Contains("button ApplyButton", host.ShowScreen());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void WithTooFewCoinsNothingIsSpentAndTheFreeNoneSkinCostsNothing()
	{
		GameHost host = OpenMenu(WeaponID.Uzi, 299);
		Assert.True(host.Press("Skin_Camo0"));
		Assert.True(host.Press("ApplyButton"));
		// Camo0 costs 300, so 299 coins are one short and the message names that shortfall. The
		// balance, the saved skin and the open menu all stay as they were.
		Assert.Contains("text Description: You need 1 Coins", host.ShowScreen());
		Assert.Equal(299f, Scene.Player.GetCoins());
		Assert.Equal(SkinID.None, Info(WeaponID.Uzi).skinID);
		Assert.True(HUD.isWeaponCustomizationMenuOpen);
		// Both CloseButton presses are needed before the menu reports closed, and no "Apply skin?"
		// prompt may appear on the way.
		Assert.True(host.Press("CloseButton"));
		Assert.True(host.Press("CloseButton"));
		Assert.DoesNotContain(host.ShowScreen(), l => l.Contains("Apply skin?"));
		Assert.False(HUD.isWeaponCustomizationMenuOpen);

		// SetSkinID gives the Uzi Camo0 without payment, so returning to None can be checked as
		// free: FreeText shows FREE and all 299 coins remain.
		Info(WeaponID.Uzi).SetSkinID(SkinID.Camo0);
		host.Wait(0.5f);
		Assert.True(host.Press("OpenWeaponCustomizationMenuButton"));
		host.Wait(0.5f);
		Assert.True(host.Press("Skin_None"));
		Assert.Contains("text FreeText: FREE", host.ShowScreen());
		Assert.True(host.Press("ApplyButton"));
		Assert.Equal(SkinID.None, Info(WeaponID.Uzi).skinID);
		Assert.Equal(299f, Scene.Player.GetCoins());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ClosingWithAnUnappliedSkinAsksAndNoKeepsTheCoins()
	{
		GameHost host = OpenMenu(WeaponID.Uzi, 500);
		Assert.True(host.Press("Skin_Camo0"));
		Assert.True(host.Press("CloseButton"));
		// Closing with a picked, unbought skin asks first, quoting the 300-coin price.
		Assert.Contains("text Description: This skin is not bought yet. Buy and apply it?  [300 Coins]", host.ShowScreen());
		Assert.True(host.Press("NoButton"));
		Assert.Equal(500f, Scene.Player.GetCoins());
		Assert.Equal(SkinID.None, Info(WeaponID.Uzi).skinID);
		// After No, the icon is back on the None texture as well.
		Assert.Equal("None", IconSkin());
		Assert.False(HUD.isWeaponCustomizationMenuOpen);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ASkinBoughtOnCloseIsKeptInTheSaveAndTheThrownWeaponWearsItAfterARestart()
	{
		string save = Scene.NewSaveFolder();
		GameHost host = OpenMenu(WeaponID.StickyBomb, 500, save);
		Assert.True(host.Press("Skin_Camo0"));
		Assert.True(host.Press("CloseButton"));
		// Yes buys and applies on close: 500 minus 300 leaves 200, and the restart over the same
		// folder must show both the skin and the 200 coins.
		Assert.True(host.Press("YesButton"));
		Assert.Equal(200f, Scene.Player.GetCoins());
		host.Wait(0.5f);

		host = Scene.Start(save);
		Assert.Equal(SkinID.Camo0, Info(WeaponID.StickyBomb).skinID);
		Assert.Equal(200f, Scene.Player.GetCoins());
		PlayScene.instance.SelectWeapon(WeaponID.StickyBomb);
		host.Tap(568, 400);
		// The sticky bomb thrown by the tap carries a WeaponCustomizationSprite child, which must
		// wear Camo0.
		Assert.Equal("Camo0", Skin(Object.FindObjectOfType<StickyBombWeaponScript>().GetComponentInChildren<WeaponCustomizationSprite>()));
		Assert.Empty(Engine.Exceptions);
	}
}
