/// <summary>
/// Skin identifiers whose numbers do not follow declaration order, because explicit values
/// interleave the groups. For example, Camo0 is 22, Camo1 through Camo4 are 1–4, Camo5 through
/// Camo8 are 23–26, and DigitalCamo4/5 are 32–33. Each value from 0 to 65 is used exactly once, so
/// a member appended after ColourBrown would get 66.
/// </summary>
public enum SkinID
{
    None = 0,

    Camo0 = 22,
    Camo1 = 1,
    Camo2,
    Camo3,
    Camo4,

    Camo5 = 23,
    Camo6,
    Camo7,
    Camo8,

    DigitalCamo0 = 5,
    DigitalCamo1,
    DigitalCamo2,
    DigitalCamo3,

    DigitalCamo4 = 32,
    DigitalCamo5,

    ColourRed = 9,
    ColourOrange,
    ColourYellow,
    ColourGreen,
    ColourBlue,
    ColourPurple,
    ColourPink,

    ColourBronze,
    ColourSilver,
    ColourGold,
    ColourOlive,
    ColourTan,

    PatternPlaid = 21,
    PatternCaution = 27,
    PatternCandyCane,
    PatternRainbow,
    PatternLeopard,
    PatternPinkLeopard,

    PatternFuturistic0 = 34,
    PatternFuturistic1,

    PatternPurse,
    PatternFloral0,
    PatternFloral1,
    PatternFloral2,
    Wood0,
    Wood1,
    Wood2,
    Cracked,
    PatternFuturistic2,

    PatternZebra,
    PatternTiger,
    PatternStarsAndStripes,
    PatternCanuck,
    PatternAnchors,
    PatternFleurs,
    PatternMoney,
    PatternNauticalStar,
    PatternSkulls,
    PatternNuclear,

    PatternTropical,
    PatternHearts,
    PatternSkulls2,
    PatternGiraffe,
    ColourDiamond,
    ColourLime,
    ColourTeal,
    ColourGunMetal,
    ColourBabyBlue,
    ColourWhite,
    ColourBrown
}
