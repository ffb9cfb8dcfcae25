/// <summary>
/// Local notification identifiers: six crown-boss entries numbered 0–5, then IAPSalesEnding at 6.
/// </summary>
public enum LocalNotificationIDs
{
    CrownBoss1,
    CrownBoss2,
    CrownBoss3,
    CrownBoss4,
    CrownBoss5,
    CrownBoss6,
    IAPSalesEnding
}
