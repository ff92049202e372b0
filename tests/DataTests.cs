/*
 * Tests the saved player data and its numbers. They cover progress saved to PlayerPrefs and read
 * back after Play.Reset, level thresholds from experience, stat prices, booster stock and timing,
 * per-kill cash, corrupt or foreign save data, server data, saves sent to the login server,
 * SafeInt masking and the enum helper tables. Most tests build a Play scope with start: false and
 * drive GameData directly. The login test, like the enum test, uses a full Play.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.Json;
using UnityEngine;
using Xunit;

public class DataTests
{
    [Fact]
    public void GameDataSavesProgressThatANewInstanceReadsBackFromPlayerPrefs()
    {
        using (new Play(start: false))
        {
            // Setting these values stores them under the PlayerPrefs key "playerInfo.dat".
            // Play.Reset then starts over from that key: 300 experience reads back as level 3, and
            // the character list keeps its two starting characters with Hoodie added after them.
            GameData.Cash = new SafeInt(500);
            GameData.Experience = new SafeInt(300);
            GameData.AddBooster(BoosterType.Strength);
            GameData.AddAvaliableCharacter(Character.Hoodie);
            GameData.HasSharedFBLink = true;
            Assert.True(PlayerPrefs.HasKey("playerInfo.dat"));
            Play.Reset();
            Assert.Equal(500, GameData.Cash.Value);
            Assert.Equal(3, GameData.Level.Value);
            Assert.Single(GameData.GetBoosters(BoosterType.Strength));
            Assert.Equal(new[] { Character.Chlopaczek, Character.Ultraska, Character.Hoodie }, GameData.AvailableCharacters);
            Assert.True(GameData.HasSharedFBLink);
        }
    }

    [Fact]
    public void ExperienceGivesTheLevelAtItsBoundaries()
    {
        using (new Play(start: false))
        {
            // Level n starts at GetExpForLevel(n), which gives 0, 100, 300 and 600 for levels 0 to
            // 3. For example, 99 experience is level 1 and 100 is level 2.
            Assert.Equal(new[] { 0, 100, 300, 600 }, new[] { 0, 1, 2, 3 }.Select(GameData.GetExpForLevel));
            int[] levels = new[] { 99, 100, 299, 300 }.Select(exp => { GameData.Experience = new SafeInt(exp); return GameData.Level.Value; }).ToArray();
            Assert.Equal(new[] { 1, 2, 2, 3 }, levels);
            GameData.Experience = new SafeInt(85);
            // Starting from 85, the kill brings experience to exactly 100, which crosses into
            // level 2.
            GameData.AddExperienceFromKill(5);
            Assert.Equal(100, GameData.Experience.Value);
            Assert.Equal(2, GameData.Level.Value);
        }
    }

    [Fact]
    public void StatPricesGrowByATenthBelowLevel51AndByThousandsFromItAndAPointCostsTheShownPrice()
    {
        using (new Play(start: false))
        {
            // The price rises by a tenth per level below 51: 100, 110, 121 up to 10333 at level
            // 50. At 51 it is 51325 and at 52 it is 52375.
            Assert.Equal(new[] { 100, 110, 121, 10333, 51325, 52375 }, new[] { 1, 2, 3, 50, 51, 52 }.Select(l => GameData.StatPrice(l).Value));
            GameData.Cash = new SafeInt(1000);
            // A stat starts at level 1, and each point costs the price of the stat's current
            // level. Cash goes 1000, then 900 after paying 100, then 790 after paying 110, leaving
            // the stat at level 3.
            GameData.AddStatPoint(Stat.Block);
            Assert.Equal(900, GameData.Cash.Value);
            GameData.AddStatPoint(Stat.Block);
            Assert.Equal(790, GameData.Cash.Value);
            Assert.Equal(3, GameData.StatLevel(Stat.Block).Value);
        }
    }

    [Fact]
    public void BoostersActivateFromStockOnlyOncePerDuration()
    {
        using (new Play(start: false))
        {
            // Activation fails with no stock. The change event reports a type's new count, here 1
            // after the first Deffence booster.
            Assert.False(GameData.ActivateBooster(BoosterType.Deffence));
            int reported = 0;
            GameData.OnBoosterAmountChange += (type, amount) => reported = amount;
            GameData.AddBooster(BoosterType.Strength);
            GameData.AddBooster(BoosterType.Deffence);
            Assert.Equal(1, reported);
            GameData.AddBooster(BoosterType.Deffence);
            // Activation takes one booster from stock, 2 down to 1. While that booster's duration
            // runs, another activation fails and leaves the stock as it is.
            Assert.True(GameData.ActivateBooster(BoosterType.Deffence));
            Assert.Single(GameData.GetBoosters(BoosterType.Deffence));
            Assert.False(GameData.ActivateBooster(BoosterType.Deffence));
            Assert.Single(GameData.GetBoosters(BoosterType.Deffence));
            BoosterDTO active = GameData.GetActiveBooster(BoosterType.Deffence);
            // Moving startTime back by the duration in seconds plus one, times 1000 (181000 ms for
            // 180 s), makes the active booster expired. The next activation then succeeds, uses up
            // the last one in stock and replaces the active booster with a new object.
            active.date.startTime -= (BoosterType.Deffence.ToDurationTime() + 1) * 1000L;
            Assert.True(GameData.ActivateBooster(BoosterType.Deffence));
            Assert.Empty(GameData.GetBoosters(BoosterType.Deffence));
            Assert.NotSame(active, GameData.GetActiveBooster(BoosterType.Deffence));
        }
    }

    [Fact]
    public void CashFromAKillAbove250IsOnly5()
    {
        using (new Play(start: false))
        {
            // A kill gives its cash in full up to 250; any larger amount gives only 5, so 250 + 5
            // = 255.
            GameData.AddCashFromKill(250);
            Assert.Equal(250, GameData.Cash.Value);
            GameData.AddCashFromKill(251);
            Assert.Equal(255, GameData.Cash.Value);
        }
    }

    [Fact]
    public void CorruptSavedDataIsDroppedAndKeptAsBackupAndCorruptServerDataClears()
    {
        using (new Play(start: false))
        {
            string corrupt = Convert.ToBase64String(new byte[] { 1, 2, 3, 4 });
            // Unreadable save data resets cash to 0. The unreadable string is kept under "backup",
            // and "playerInfo.dat" is overwritten.
            PlayerPrefs.SetString("playerInfo.dat", corrupt);
            Assert.Equal(0, GameData.Cash.Value);
            Assert.Equal(corrupt, PlayerPrefs.GetString("backup"));
            Assert.NotEqual(corrupt, PlayerPrefs.GetString("playerInfo.dat"));
            GameData.Cash = new SafeInt(50);
            GameData.FromOuterData(corrupt);
            Assert.Equal(0, GameData.Cash.Value);
            MemoryStream stream = new MemoryStream();
            // A well-formed serialized object of another type counts as corrupt too: from the
            // server it resets cash to 0, and from PlayerPrefs it also lands in "backup".
            new BinaryFormatter().Serialize(stream, new System.Collections.Generic.List<int> { 500 });
            string other = Convert.ToBase64String(stream.ToArray());
            GameData.Cash = new SafeInt(50);
            GameData.FromOuterData(other);
            Assert.Equal(0, GameData.Cash.Value);
            PlayerPrefs.SetString("playerInfo.dat", other);
            Play.Reset();
            Assert.Equal(0, GameData.Cash.Value);
            Assert.Equal(other, PlayerPrefs.GetString("backup"));
        }
    }

    [Fact]
    public void UnsecuredServerDataIsMovedIntoSafeInts()
    {
        using (new Play(start: false))
        {
            // Unsecured server data is copied into SafeInts: level, experience and coins
            // unchanged, and the stats in Stat order (strenght, health, block and special go to
            // Strength, Deffence, Block and Special). Health then comes out as 120.
            PlayerDTO dto = new PlayerDTO { isSecured = false, level = 4, experience = 650, coins = 1234, strenght = 3, health = 2, block = 5, special = 6 };
            MemoryStream stream = new MemoryStream();
            new BinaryFormatter().Serialize(stream, dto);
            GameData.FromOuterData(Convert.ToBase64String(stream.ToArray()));
            Assert.Equal(new[] { 4, 650, 1234 }, new[] { GameData.Level.Value, GameData.Experience.Value, GameData.Cash.Value });
            Assert.Equal(new[] { 3, 2, 5, 6 }, Enums.AllValues<Stat>().Select(s => GameData.StatLevel(s).Value));
            Assert.Equal(120, GameData.Health.Value);
        }
    }

    [Fact]
    public void EverySaveWhileLoggedInGoesToTheLoginServer()
    {
        using (Play play = new Play())
        {
            play.Register("Saver");
            Assert.True(GameData.isLoggedIn);
            // Each change is followed by a wait so the save can reach the login server, whose
            // accounts.json then shows one kill and one death. After a restart, logging in again
            // restores the 777 cash.
            GameData.Killed();
            play.Do("wait 0.5");
            GameData.Died();
            play.Do("wait 0.5");
            GameData.Cash = new SafeInt(777);
            play.Do("wait 0.5");
            JsonElement account = JsonDocument.Parse(File.ReadAllText(Path.Combine(play.folder, "accounts.json"))).RootElement[0];
            Assert.Equal(new[] { 1, 1 }, new[] { account.GetProperty("Kills").GetInt32(), account.GetProperty("Deaths").GetInt32() });
            play.Restart();
            play.Do("click LoginButton", "type LoginName Saver", "type LoginPassword secret", "click LoginSubmit", "wait 1");
            Assert.True(GameData.isLoggedIn);
            Assert.Equal(777, GameData.Cash.Value);
        }
    }

    [Fact]
    public void SafeIntArithmeticKeepsTheValueMasked()
    {
        SafeInt a = new SafeInt(123456), b = new SafeInt(6);
        Assert.Equal(123462, (a + b).Value);
        Assert.Equal(123450, (a - b).Value);
        b++;
        Assert.Equal(7, b.Value);
        Assert.True(a == new SafeInt(123456));
        Assert.True(a != b);
        Assert.False(a != new SafeInt(123456));
        // No field of a SafeInt, public or private, holds the plain value 123456.
        foreach (FieldInfo field in typeof(SafeInt).GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
            Assert.NotEqual(123456, field.GetValue(a));
    }

    [Fact]
    public void EnumsHelpersAndClubsLookUpEachBranch()
    {
        using (new Play())
        {
            Assert.Equal(new[] { LevelRange.Level_5_10, LevelRange.Level_1_5, LevelRange.Level_1_5, LevelRange.Level_5_10 }, new[] { 0, 1, 29, 30 }.Select(n => LevelRange.Level_1_5.ToLevelRange(n)));
            Assert.Equal(LevelRange.Level_1_5, GameData.LevelRange);
            Assert.Equal(new[] { SpecialPunchType.BackFistRoundRight, SpecialPunchType.AxelKick, SpecialPunchType.DoubleHooks }, new[] { Character.Angol, Character.Chlopaczek, Character.Hoodie }.Select(c => c.ToSpecialID()));
            Assert.Equal(new[] { 0.22f, 0.15f, 0.15f }, new[] { Character.Angol, Character.Chlopaczek, Character.Hoodie }.Select(c => c.ToSpecialID().ToSpecialHitTime()));
            // Ultraska costs 0 cash, Dziergany 35000 cash, and Hoodie has a Facebook price of 1.
            PriceDTO free = Character.Ultraska.ToPrice(), cash = Character.Dziergany.ToPrice(), facebook = Character.Hoodie.ToPrice();
            Assert.Equal(new[] { PriceType.Cash, PriceType.Cash, PriceType.Facebook }, new[] { free.priceType, cash.priceType, facebook.priceType });
            Assert.Equal(new[] { 0, 35000, 1 }, new[] { free.price.Value, cash.price.Value, facebook.price.Value });
            Assert.Equal(new[] { true, false, false }, new[] { Character.Angol, Character.Dziewka, Character.Ultraska }.Select(c => c.IsMale()));
            Assert.Equal(new[] { 180, 180 }, Enums.AllValues<BoosterType>().Select(t => t.ToDurationTime()));
            Assert.Equal(new[] { 100, 100 }, Enums.AllValues<BoosterType>().Select(t => t.ToPrice()));
            Assert.Equal("currency_pack_medium", CurrencyType.PackMedium.ToID());
            Assert.Equal("small currency packcurrency_pack_small", CurrencyType.PackSmall.ToMarketPrice());
            // Level_20_25 opens three maps, in the order shown. Stat lists exactly four values,
            // and Undefined has no club list (null).
            Assert.Equal(new[] { Maps.boisko_park, Maps.Stadium01_Night, Maps.Underground_Tunnel01 }, LevelRange.Level_20_25.AvaliableMaps());
            Assert.Equal(new[] { Stat.Strength, Stat.Deffence, Stat.Block, Stat.Special }, Enums.AllValues<Stat>());
            Assert.Contains(Enums.RandomType<Maps>(), Enums.AllValues<Maps>());
            Assert.Contains("Legia Warszawa", Country.PL.Clubs());
            Assert.Null(Country.Undefined.Clubs());
        }
    }
}
