/*
 * Starts the game through the Scene helper and checks two things: what the first load shows, and
 * what a restart over the same save folder shows. The checks cover the stage, the boss within the
 * stage's floorY to roofY range, and the HUD's coin, diamond and heart totals.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void FirstStartLoadsTheDefaultStageWithTheBossAndShowsTheTotals()
	{
		GameHost host = Scene.Start();
		host.Wait(2f);

		Assert.True(GameModel.instance.isGameLoaded);
		StageScript stage = Object.FindObjectOfType<StageScript>();
		Assert.NotNull(stage);
		Assert.NotNull(Scene.Boss);
		Vector3 head = Scene.Boss.transform.position;
		Assert.InRange(head.y, stage.floorY, stage.roofY);
		// Coins and diamonds are compared as whole numbers: the float is cast to int before
		// formatting, so 12.7 coins must read "12".
		Assert.Equal(((int)Scene.Player.GetCoins()).ToString(), Scene.Text(host, "CoinText"));
		Assert.True(host.Press("OpenMenuButton"));
		host.Wait(1f);
		Assert.Equal(((int)Scene.Player.GetDiamonds()).ToString(), Scene.Text(host, "DiamondText"));
		Assert.Equal(Scene.Player.GetRevives().ToString(), Scene.Text(host, "HeartText"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ARestartOnTheSameSaveShowsTheChangedTotals()
	{
		string save = Scene.NewSaveFolder();
		GameHost host = Scene.Start(save);
		int coins = (int)Scene.Player.GetCoins() + 123;
		GameModel.instance.playerModel.AddCoins(123, IncomeType.None);
		host.Wait(0.5f);

		// The second Start reads the same folder, so it must show the balance raised by 123 before
		// the restart.
		GameHost again = Scene.Start(save);
		Assert.Equal(coins.ToString(), Scene.Text(again, "CoinText"));
	}
}
