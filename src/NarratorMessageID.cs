/*
 * Narrator message identifiers: two negative special codes, then messages whose explicit values
 * are mixed with implicit ones, so declaration order differs from numeric order.
 */
using UnityEngine;

public enum NarratorMessageID
{
	// Special Codes
	TextMessage = -2,
	None = -1,

	// Normal Messages
	IntroDrag,
	IntroChooseThumbtack,
	IntroAimWeapon,
	/// <summary>
	/// Explicitly 18; IntroBuyWeapon restarts the implicit run at 3, so the next members take 3, 4
	/// and 5.
	/// </summary>
	IntroTutorialAimWeapon = 18,
	IntroBuyWeapon = 3,
	IntroGarbage,
	IntroUpgrade,
	IntroUpgradeMoreMoney = 24,
	IntroRevive = 6,
	IntroResetBoss,
	IntroPlates,
	IntroGuns,
	IntroGrenade,
	IntroSilverBlade,
	IntroRedDagger,
	IntroExactoKnife,
	IntroEggs,
	IntroObjective,
	IntroMap,
	IntroMapBuy,
	IntroMapBuild = 25,
	IntroEnterPlayground = 19,
	/// <summary>
	/// Implicitly 20, following IntroEnterPlayground = 19; AssembleWeapon2 likewise becomes 22.
	/// </summary>
	PartsPickUp,
	AssembleWeapon0 = 26,
	AssembleWeapon1 = 21,
	AssembleWeapon2,
	AssembleWeapon3 = 27,
	PirateShip = 23,
	EnterChestGame = 28,
	/// <summary>
	/// Becomes 29, so 0–29 are each used exactly once; the members below continue from 30 to 46.
	/// </summary>
	FreePlayMessage,
	
    IntroFPSWeapon,
    IntroSlashWeapon,
    IntroMeleeWeapon,

    IntroTapToCreate,
    IntroTapAndHold,

    IntroFireHydrant,
    IntroTapAndDragInto,
    IntroSpinningTurret,
    IntroLaserGrid,
    IntroCannon,
    IntroBlunderbuss,

	// Narrator Notifications
    IntroRandomButton,
    IntroMultiplier1,
    IntroMultiplier2,
    IntroScratchCard,
    NotificationGrandPrizeScratchCard,
    NotificationSecondPrizeScratchCard,
    /// <summary>
    /// Jumps to 102, leaving 47–99 unused; the final two members take 100 and 101.
    /// </summary>
    NotificationWeaponAssembled = 102,
    NotificationStageAssembled = 103,
    NotificationWeaponCollected = 104,
    NotificationWeaponCollected1 = 105,
    NotificationWeaponCollected2 = 106,
    InstantBattle1 = 107,
    InstantBattle2a = 108,
    InstantBattle2b = 109,
    NotificationChestGameToken = 100,
    NotificationNewLevelAvailable = 101,
}
