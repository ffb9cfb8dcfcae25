/*
 * Checks the HUD through the GameHost: the diamond counter that appears when diamonds are won
 * while the menu is closed, and what the main HUD buttons do when pressed.
 */
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class HudTests
{
	// With the menu closed, diamonds won show their total beside the coins for a while, also after
	// the menu was opened and closed.
	[Fact]
	public void DiamondsWonWithTheMenuClosedShowTheirTotalForAWhile()
	{
		GameHost host = Scene.Start();
		host.Wait(2f);
		for (int i = 0; i < 2; i++)
		{
			// Each round begins with no DiamondText, so the counter from the round before has gone
			// in the 3 s waited since it appeared.
			Assert.Null(Scene.Text(host, "DiamondText"));
			GameModel.instance.playerModel.AddDiamonds(1, IncomeType.Weapon);
			host.Wait(0.5f);
			// The counter shows the whole-number total.
			Assert.Equal(((int)Scene.Player.GetDiamonds()).ToString(), Scene.Text(host, "DiamondText"));
			host.Wait(2f);
			Assert.True(host.Press("OpenMenuButton"));
			host.Wait(0.5f);
			Assert.True(host.Press("CloseMenuButton"));
			host.Wait(0.5f);
		}
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void EachHudButtonDoesWhatItsHandlerSays()
	{
		GameHost host = Scene.Start();

		Assert.True(host.Press("OpenWeaponCustomizationMenuButton"));
		// This press leaves the customization menu closed; after 0.5 s bossText reads "Not
		// editable".
		Assert.False(HUD.isWeaponCustomizationMenuOpen);
		host.Wait(0.5f);
		Assert.Contains("text bossText: Not editable", host.ShowScreen());

		Assert.True(host.Press("OpenMenuButton"));
		host.Wait(0.5f);
		int hearts = Scene.Player.GetRevives();
		// On a living boss the heart costs nothing and closes the main menu.
		Assert.True(host.Press("HeartMenuButton"));
		Assert.Equal(hearts, Scene.Player.GetRevives());
		Assert.False(HUD.isMainMenuOpen);

		host.Wait(0.5f);
		Assert.True(host.Press("OpenMenuButton"));
		host.Wait(0.5f);
		Assert.True(host.Press("OptionButton"));
		Assert.NotNull(Object.FindObjectOfType<OptionPanelScript>());

		Assert.Empty(Engine.Exceptions);
	}
}
