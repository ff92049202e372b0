/*
 * Static helpers and extension methods that map the game's enums to data: random and full value
 * lists, character prefabs, special moves, prices and gender, punch animation hashes and timings,
 * booster duration, price and percent, map lists, level ranges, and store pack IDs and prices.
 * Most mappings are switches that start from a preset value, so an enum value a switch does not
 * list gets that value rather than an error. GameData relies on ToLevelRange for its LevelRange
 * property and on ToDurationTime when deciding whether an active booster has expired.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Helpfull method for easy access via Enums Data Structures
/// </summary>
public static class Enums
{
    #region Generics
    /// <summary>
    /// Return a random enum
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public static T RandomType<T>()
    {
        Array values = Enum.GetValues(typeof(T));
        // Random.Range with int arguments excludes the maximum, so each index from 0 to Length-1
        // can be picked with equal chance.
        object value = values.GetValue(UnityEngine.Random.Range(0, values.Length));
        return (T)value;
    }

    /// <summary>
    /// Return all values from enum
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public static T[] AllValues<T>()
    {
        // Enum.GetValues orders the values by the unsigned magnitude of their underlying numbers,
        // not by declaration order.
        Array values = Enum.GetValues(typeof(T));
        T[] fullValue = new T[values.Length];

        for (int i = 0; i < values.Length; i++)
        {
            // Copying into a typed array lets callers get T[] instead of a System.Array.
            fullValue[i] = (T)values.GetValue(i);
        }
        return fullValue;
    }
    #endregion

    #region Enum extender

    /// <summary>
    /// Return the current prefab
    /// </summary>
    /// <param name="character"></param>
    /// <returns></returns>
    public static GameObject Prefab(this Character character)
    {
        // The prefab must sit under a Resources folder at Models/ with exactly the enum name;
        // Resources.Load returns null when nothing matches.
        return Resources.Load<GameObject>("Models/" + character.ToString());
    }

    /// <summary>
    /// Convert punch to my hash
    /// </summary>
    /// <param name="punch"></param>
    /// <returns></returns>
    public static int ToHash(this Punch punch)
    {
        // Hashes the enum name, so the Animator state or parameter must be named exactly like the
        // Punch value.
        return Animator.StringToHash(punch.ToString());
    }

    /// <summary>
    /// Return the hit time for a punch
    /// </summary>
    /// <param name="punch"></param>
    /// <returns></returns>
    public static float ToHitTime(this Punch punch)
    {
        // Punches that no case lists get 0.
        float value = 0;
        switch (punch)
        {
            case Punch.Punch1:
                value = 0.3f;
                break;
            case Punch.Punch2:
                value = 0.38f;
                break;
            case Punch.Punch3:
                value = 0.2f;
                break;
            case Punch.Punch4:
                value = 0.2f;
                break;
            case Punch.Punch5:
                value = 0.21f;
                break;
        }
        return value;
    }

    /// <summary>
    /// Return the scenes for current level
    /// </summary>
    /// <param name="range"></param>
    /// <returns></returns>
    public static Maps[] AvaliableMaps(this LevelRange range)
    {
        List<Maps> scenes = new List<Maps>();

        switch (range)
        {
            // Every range falls to default, so all ranges get the same three maps.
            default:
                scenes = new List<Maps>()
                {
                    Maps.boisko_park,Maps.Stadium01_Night,Maps.Underground_Tunnel01
                };
                break;
        }
        
        return scenes.ToArray();
    }

    /// <summary>
    /// Get level range from int
    /// </summary>
    /// <param name="self"></param>
    /// <param name="statsLevels"></param>
    /// <returns></returns>
    public static LevelRange ToLevelRange(this LevelRange self, int statsLevels)
    {
        // 1 to 29 gives Level_1_5 and anything else, including 0 and negatives, gives Level_5_10;
        // GameData passes strength plus defence levels, so a fresh profile (1 + 1 = 2) is
        // Level_1_5 and 15 + 15 = 30 is Level_5_10.
        LevelRange range = LevelRange.Level_20_25;

        if (statsLevels > 0 && statsLevels <= 29)
        {
            range = LevelRange.Level_1_5;
        }
        else
        {
            range = LevelRange.Level_5_10;
        }
        Logger.Log("LevelRange: " + statsLevels, range);
        return range;
    }

    /// <summary>
    /// To Special hit time
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static float ToSpecialHitTime(this SpecialPunchType type)
    {
        // Special types that no case lists get 0.
        float value = 0;
        switch (type)
        {
            case SpecialPunchType.BackFistRoundRight:
                value = 0.22f;
                break;
            case SpecialPunchType.ElbowRound:
                value = 0.27f;
                break;
            case SpecialPunchType.AxelKick:
                value = 0.15f;
                break;
            case SpecialPunchType.LowKickRound:
                value = 0.23f;
                break;
            case SpecialPunchType.HeadHold:
                value = 0.1f;
                break;
            case SpecialPunchType.BackFistRoundLeft:
                value = 0.3f;
                break;
            case SpecialPunchType.HighKickRoundLeft:
                value = 0.27f;
                break;
            case SpecialPunchType.PunchHeavy:
                value = 0.15f;
                break;
            case SpecialPunchType.SupePunch:
                value = 0.5f;
                break;
            case SpecialPunchType.FootShotgun:
                value = 0.4f;
                break;
            case SpecialPunchType.MidKickRoundLeft:
                value = 0.33f;
                break;
            case SpecialPunchType.KickUpperCutRight:
                value = 0.2f;
                break;
            case SpecialPunchType.DoubleHooks:
                value = 0.15f;
                break;
        }
        return value;
    }

    /// <summary>
    /// To hit duration
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static float ToDuration(this SpecialPunchType type)
    {
        // Unlisted types give 0; each listed value here is larger than the same type's
        // ToSpecialHitTime value, e.g. SupePunch 2 against 0.5.
        float value = 0;
        switch (type)
        {
            case SpecialPunchType.BackFistRoundRight:
                value = 1.1f;
                break;
            case SpecialPunchType.ElbowRound:
                value = 1.1f;
                break;
            case SpecialPunchType.AxelKick:
                value = 1.5f;
                break;
            case SpecialPunchType.LowKickRound:
                value = 1.25f;
                break;
            case SpecialPunchType.HeadHold:
                value = 1.2f;
                break;
            case SpecialPunchType.BackFistRoundLeft:
                value = 1.7f;
                break;
            case SpecialPunchType.HighKickRoundLeft:
                value = 1.8f;
                break;
            case SpecialPunchType.PunchHeavy:
                value = 1f;
                break;
            case SpecialPunchType.SupePunch:
                value = 2f;
                break;
            case SpecialPunchType.FootShotgun:
                value = 1.8f;
                break;
            case SpecialPunchType.MidKickRoundLeft:
                value = 1.7f;
                break;
            case SpecialPunchType.KickUpperCutRight:
                value = 1.3f;
                break;
            case SpecialPunchType.DoubleHooks:
                value = 1f;
                break;
        }

        return value;
    }

    /// <summary>
    /// Conver character to specialPunch
    /// </summary>
    /// <param name="character"></param>
    /// <returns></returns>
    public static SpecialPunchType ToSpecialID(this Character character)
    {
        // Characters that no case lists keep AxelKick, the same move Chlopaczek gets.
        SpecialPunchType type = SpecialPunchType.AxelKick;
        switch (character)
        {
            case Character.Angol:
                type = SpecialPunchType.BackFistRoundRight;
                break;
            case Character.Antifa:
                type = SpecialPunchType.ElbowRound;
                break;
            case Character.Cenny:
                type = SpecialPunchType.LowKickRound;
                break;
            case Character.Dziergany:
                type = SpecialPunchType.HeadHold;
                break;
            case Character.Dziewka:
                type = SpecialPunchType.BackFistRoundLeft;
                break;
            case Character.Jason:
                type = SpecialPunchType.PunchHeavy;
                break;
            case Character.Oldskool:
                type = SpecialPunchType.SupePunch;
                break;
            case Character.Randy:
                type = SpecialPunchType.FootShotgun;
                break;
            case Character.Szkot:
                type = SpecialPunchType.MidKickRoundLeft;
                break;
            case Character.Chlopaczek:
                type = SpecialPunchType.AxelKick;
                break;
            case Character.HoolPunk:
                type = SpecialPunchType.HighKickRoundLeft;
                break;
            case Character.Ultraska:
                type = SpecialPunchType.KickUpperCutRight;
                break;
			case Character.Hoodie:
				type = SpecialPunchType.DoubleHooks;
				break;
        }
        return type;
    }

    /// <summary>
    /// To character price
    /// </summary>
    /// <param name="character"></param>
    /// <returns></returns>
    public static PriceDTO ToPrice(this Character character)
    {
        // Unlisted characters keep PriceDTO's defaults, Cash at 0, the same as Chlopaczek and
        // Ultraska, which PlayerDTO makes available from the start.
        PriceDTO priceDTO = new PriceDTO();

        switch(character)
        {
            case Character.Chlopaczek:
                priceDTO.priceType = PriceType.Cash;
                priceDTO.price = new SafeInt(0);
                break;
            case Character.Ultraska:
                priceDTO.priceType = PriceType.Cash;
                priceDTO.price = new SafeInt(0);
                break;
            case Character.Oldskool:
                priceDTO.priceType = PriceType.Cash;
                priceDTO.price = new SafeInt(100);
                break;
            case Character.Antifa:
                priceDTO.priceType = PriceType.Cash;
                priceDTO.price = new SafeInt(300);
                break;
            case Character.Dziewka:
                priceDTO.priceType = PriceType.Cash;
                priceDTO.price = new SafeInt(500);
                break;
            case Character.Szkot:
                priceDTO.priceType = PriceType.Cash;
                priceDTO.price = new SafeInt(1000);
                break;
            case Character.HoolPunk:
                priceDTO.priceType = PriceType.Cash;
                priceDTO.price = new SafeInt(3000);
                break;
            case Character.Angol:
                priceDTO.priceType = PriceType.Cash;
                priceDTO.price = new SafeInt(5000);
                break;
            case Character.Cenny:
                priceDTO.priceType = PriceType.Cash;
                priceDTO.price = new SafeInt(10000);
                break;
            case Character.Randy:
                priceDTO.priceType = PriceType.Cash;
                priceDTO.price = new SafeInt(15000);
                break;
            case Character.Jason:
                priceDTO.priceType = PriceType.Cash;
                priceDTO.price = new SafeInt(20000);
                break;
            case Character.Dziergany:
                priceDTO.priceType = PriceType.Cash;
                priceDTO.price = new SafeInt(35000);
                break;
            case Character.Hoodie:
                // Hoodie is the only listed character priced in PriceType.Facebook, with an amount
                // of 1.
                priceDTO.priceType = PriceType.Facebook;
                priceDTO.price = new SafeInt(1);
                break;
        }

        return priceDTO;
    }

    /// <summary>
    /// Return if is of mael gender
    /// </summary>
    /// <param name="character"></param>
    /// <returns></returns>
    public static bool IsMale(this Character character)
    {
        // Only Dziewka and Ultraska return false; every other value, listed or not, counts as
        // male.
        bool retVal = true;
        switch (character)
        {
            case Character.Dziewka:
            case Character.Ultraska:
                retVal = false;
                break;
        }
        return retVal;
    }

    /// <summary>
    /// Converts the boosters type to their duration in seconds
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static int ToDurationTime(this BoosterType type)
    {
        // Both listed types last 3 * 60 = 180; unlisted types get 0.
        int value = 0;

        switch (type)
        {
            case BoosterType.Strength:
                //3 minutes
                value = 3 * 60;
                break;
            case BoosterType.Deffence:
                //3 minutes
                value = 3 * 60;
                break;
        }

        return value;
    }

    /// <summary>
    /// Get Price for booster
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static int ToPrice(this BoosterType type)
    {
        // Every type, listed or not, costs 100.
        int value = 100;

        switch (type)
        {
            case BoosterType.Strength:
                value = 100;
                break;
            case BoosterType.Deffence:
                value = 100;
                break;
        }

        return value;
    }

    /// <summary>
    /// Converts the boosters percent to their int percent
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static float ToPercent(this BoosterType type)
    {
        // Listed types give 0.3; unlisted types fall back to 1.
        float value = 1f;

        switch (type)
        {
            case BoosterType.Strength:
                // 30 % :D
                value = 0.3f;
                break;
            case BoosterType.Deffence:
                // 30 % :D
                value = 0.3f;
                break;
        }

        return value;
    }

    /// <summary>
    /// Return the idString
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static string ToID(this CurrencyType type)
    {
        // Unlisted currency types give an empty ID, which ToMarketPrice then looks up as it is.
        string value = string.Empty;

        switch (type)
        {
            case CurrencyType.PackSmall:
                value = "currency_pack_small";
                break;
            case CurrencyType.PackMedium:
                value = "currency_pack_medium";
                break;
            case CurrencyType.PackBig:
                value = "currency_pack_big";
                break;
        }

        return value;
    }

    /// <summary>
    /// Return the current price from market
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static string ToMarketPrice(this CurrencyType type)
    {
        string value = ToID(type);

        // Requires the Soomla store to hold a VirtualCurrencyPack under this ID that is bought
        // with PurchaseWithMarket; otherwise the null result of as or the cast fails here.
        Soomla.Store.VirtualCurrencyPack pack = Soomla.Store.StoreInfo.GetItemByItemId(value) as Soomla.Store.VirtualCurrencyPack;
        string price = ((Soomla.Store.PurchaseWithMarket)pack.PurchaseType).MarketItem.MarketPriceAndCurrency;
        Logger.Log(price);
        // With an empty market price, falls back to the pack's name joined directly to its ID.
        if (price == string.Empty) price = pack.Name + value;

        return price;
    }
    #endregion
}
