/// <summary>
/// Player country (Undefined until chosen), in the order ClubExtensions.Clubs names them
/// </summary>
public enum Country
{
    /// <summary>
    /// Undefined is 0, the default value. The codes are positional, so appending keeps existing
    /// values and the ClubExtensions.Clubs order aligned, while inserting shifts them.
    /// </summary>
    Undefined,
    PL, DE, CZ, SK, EN, IT, MX, ES, NL, BE, TR, GR,
    RU, PT, FR, BG, RO, CR, AT, BL, RS, DK, FI, HU,
    IL, LV, LT, NO, SE, CH, UA, BR, AR, SD, IE, BY,
    MK, AL, SI, ME, CO, UY, CL, US, CA, VE, PY, EC,
    EG, CY, TN, MR, LY, AG, BO, PE, TH, HO, JA, SM,
    MD, EE, AZ, GE, AM, ID, JP
}

/// <summary>
/// Playable characters (0..N-1, used as array indexes)
/// </summary>
public enum Character
{
    /// <summary>
    /// Prefab builds the resource path from the member name, so renaming a member needs the prefab
    /// under Models/ renamed too.
    /// </summary>
    Angol,
    Antifa,
    Cenny,
    Dziergany,
    Dziewka,
    Jason,
    Oldskool,
    Randy,
    Szkot,
    Chlopaczek,
    HoolPunk,
    Ultraska,
    Hoodie
}

/// <summary>
/// Basic punches (animator state names)
/// </summary>
public enum Punch
{
    /// <summary>
    /// ToHash hashes the member name, so names must equal the animator state names exactly.
    /// </summary>
    Punch1,
    Punch2,
    Punch3,
    Punch4,
    Punch5
}

/// <summary>
/// Special punches (animator state names)
/// </summary>
public enum SpecialPunchType
{
    /// <summary>
    /// Each member needs a case in ToSpecialHitTime and ToDuration. A member missing from either
    /// gets 0.
    /// </summary>
    BackFistRoundRight,
    ElbowRound,
    AxelKick,
    LowKickRound,
    HeadHold,
    BackFistRoundLeft,
    HighKickRoundLeft,
    PunchHeavy,
    SupePunch,
    FootShotgun,
    MidKickRoundLeft,
    KickUpperCutRight,
    DoubleHooks
}

/// <summary>
/// Fight maps (scene names)
/// </summary>
public enum Maps
{
    boisko_park,
    Stadium01_Night,
    Underground_Tunnel01
}

/// <summary>
/// Level ranges used to match rooms
/// </summary>
public enum LevelRange
{
    /// <summary>
    /// ToLevelRange only ever returns the first two members.
    /// </summary>
    Level_1_5,
    Level_5_10,
    Level_20_25
}

/// <summary>
/// How a character is paid for
/// </summary>
public enum PriceType
{
    Cash,
    Facebook
}

/// <summary>
/// Booster kinds
/// </summary>
public enum BoosterType
{
    Strength,
    Deffence
}

/// <summary>
/// Currency packs sold in the store
/// </summary>
public enum CurrencyType
{
    PackSmall,
    PackMedium,
    PackBig
}

/// <summary>
/// Upgradable player stats
/// </summary>
public enum Stat
{
    Strength,
    Deffence,
    Block,
    Special
}

/// <summary>
/// Sound clip groups
/// </summary>
public enum ClipType
{
    Hit,
    Special,
    Reward,
    Swing
}

/// <summary>
/// Localization keys used from code
/// </summary>
public enum LanguageKey
{
    UI_no_internet_connection
}

/// <summary>
/// UI languages (lower-cased into a language code)
/// </summary>
public enum Language
{
    EN,
    PL
}

/// <summary>
/// Lobby views
/// </summary>
public enum ViewName
{
    FirstRun,
    Main,
    ChooseCharacter,
    Fight,
    Chat
}
