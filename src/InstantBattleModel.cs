using UnityEngine;

/// <summary>
/// The instant battle offered by the HUD's instant-crown button: once accepted, the current boss
/// stands with serverVars.instantBattleHP, and beating him pays instantBattleDiamonds plus
/// instantBattleBonusDiamonds.
/// </summary>
public class InstantBattleModel {
	public bool isInstantBattleOn{get; private set;}

	public InstantBattleModel(){
		BossScript.bossDeathDelegate += HandleBossDeath;
	}

	public void InstantBattleAccepted(){
		isInstantBattleOn = true;
		PlayScene.instance.GetCurrentBoss().SetBossHealthTo(GameModel.instance.serverVars.instantBattleHP);
		HUD.instance.narrator.PlayMessage(NarratorMessageID.InstantBattle1);
	}

	private void HandleBossDeath(bool iIsDramaticKill, WeaponID iWeaponID, BodyPart iBodyPart, bool iHadCrown){
		if (!isInstantBattleOn){
			return;
		}
		isInstantBattleOn = false;
		ServerVars serverVars = GameModel.instance.serverVars;
		GameModel.instance.playerModel.AddDiamonds(serverVars.instantBattleDiamonds + serverVars.instantBattleBonusDiamonds, IncomeType.Crown);
		HUD.instance.narrator.PlayMessage(NarratorMessageID.InstantBattle2a);
	}
}
