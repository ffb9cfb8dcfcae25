using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class HudTests
{
	[Fact]
	public void EachHudButtonDoesWhatItsHandlerSays()
	{
		GameHost host = Scene.Start();

		Assert.True(host.Press("OpenWeaponCustomizationMenuButton"));
		Assert.False(HUD.isWeaponCustomizationMenuOpen);
		host.Wait(0.5f);
		Assert.Contains("text bossText: Not editable", host.ShowScreen());

		Assert.True(host.Press("OpenBossCustomizationMenuButton"));
		Assert.True(HUD.isBossCustomizationMenuOpen);
		host.Wait(0.5f);
		Assert.True(host.Press("CloseButton"));
		Assert.False(HUD.isBossCustomizationMenuOpen);
		Assert.True(HUD.isMainMenuOpen);	// left on the Boss tab, as after the edit button

		host.Wait(0.5f);
		int hearts = Scene.Player.GetRevives();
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
