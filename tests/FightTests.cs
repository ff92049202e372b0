/*
 * Drives a guest through the fight scene and checks the controls, the special button, the touch
 * joystick, the boosters, the ranking table, the menus, the mobile chat and room matchmaking.
 * Fight starts a guest session, stocks the given boosters in GameData, then clicks into a fight
 * and waits for the map to load; most tests build on it and dispose the Play at the end. Seen
 * subscribes to the static InputEvents events and records each raised event by name, in order, so
 * a test can compare the exact sequence. The Photon room, GameData and InputEvents are static, so
 * tests read them directly instead of going through the screen.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FightTests
{
    /// <summary>
    /// Boosters are stocked after Guest and before the fight starts, so the fight's booster buttons
    /// show them as stock, as the booster test checks with Count: 2; the final wait lets the map
    /// and controls scenes load.
    /// </summary>
    static Play Fight(params BoosterType[] boosters)
    {
        Play play = new Play();
        play.Guest();
        foreach (BoosterType type in boosters) GameData.AddBooster(type);
        play.Do("click StartButton", "click FightButton", "wait 2");
        return play;
    }

    /// <summary>
    /// The block handler records only changes of the pressed state, so repeated presses while held
    /// add nothing, and since the local flag starts false, a first release adds nothing either. The
    /// handlers go onto static events and are not removed here.
    /// </summary>
    static List<string> Seen()
    {
        List<string> seen = new List<string>();
        bool blocking = false;
        InputEvents.OnPunchButtonPress += () => seen.Add("punch");
        InputEvents.OnBlockButtonPress += down => { if (down != blocking) seen.Add(down ? "block" : "unblock"); blocking = down; };
        InputEvents.OnSpecialButtonPress += () => seen.Add("special");
        InputEvents.OnDoubleTapLeftSurface += () => seen.Add("left");
        InputEvents.OnDoubleTapRightSurface += () => seen.Add("right");
        return seen;
    }

    [Fact]
    public void ControlsRaiseTheirInputEvents()
    {
        using (Play play = Fight())
        {
            List<string> seen = Seen();
            // A trailing 2 makes a Surface click a double tap; x 100 lies on the left side and
            // 1800 on the right. The Special click adds nothing to the expected list because the
            // button is not filled yet.
            play.Do("click Punch", "press Block", "release Block", "click Special", "click Surface 100 500 2", "click Surface 1800 500 2");
            Assert.Equal(new[] { "punch", "block", "unblock", "left", "right" }, seen);
            seen.Clear();
            // Z punches, X held and released blocks and unblocks, C raises special even though the
            // on-screen button is unfilled, and A and S give the left and right double taps; only
            // one more special follows, from either R or the Special click.
            play.Do("key Z", "keydown X", "keyup X", "key C", "key A", "key S", "key R", "click Special");
            Assert.Equal(new[] { "punch", "block", "unblock", "special", "left", "right", "special" }, seen);
            // Dragging from x 500 to 570 gives 0.5 on x, so the joystick radius is 140 screen
            // units here: 70 / 140 = 0.5.
            play.Do("press Surface 500 500", "press Surface 570 500");
            Assert.Equal(new Vector2(0.5f, 0), InputEvents.CurrentAxis);
            // Arrow keys set the axis directly, left as -1 on x and up as +1 on y, and releasing
            // them returns it to zero.
            play.Do("release Surface", "keydown LeftArrow", "keydown UpArrow");
            Assert.Equal(new Vector2(-1, 1), InputEvents.CurrentAxis);
            play.Do("keyup LeftArrow", "keyup UpArrow");
            Assert.Equal(Vector2.zero, InputEvents.CurrentAxis);
        }
    }

    [Fact]
    public void SpecialIsUsableOnlyWhenFullAndItsFillStopsAtFull()
    {
        using (Play play = Fight())
        {
            List<string> seen = Seen();
            InputButtonFilled special = play.Get<InputButtonFilled>("Special");
            // Fill is added as a fraction. At 0.6 the button is not full, so the click is ignored
            // and the image shows 0.6.
            special.AddFillPercent(0.6f);
            play.Do("click Special");
            Assert.Empty(seen);
            Assert.Equal(0.6f, special.Image.fillAmount, 3);
            // A second 0.6 would make 1.2, but the fill stops at 1, and only a full button raises
            // special when clicked.
            special.AddFillPercent(0.6f);
            play.Do("click Special");
            Assert.Equal(new[] { "special" }, seen);
            Assert.Equal(1f, special.Image.fillAmount);
            // Adding more to a full button and stepping one frame leaves its scale at one.
            special.AddFillPercent(0.5f);
            Engine.Step();
            Assert.Equal(Vector3.one, special.transform.localScale);
        }
    }

    [Fact]
    public void TouchSurfaceDoubleTapsBySideAndJoystickAxisWithinTheDragRadius()
    {
        using (Play play = Fight())
        {
            List<string> seen = Seen();
            // Double taps at x 960 and 961 land on opposite sides, so the split lies between them.
            // Two separate single clicks at the same point do not count as a double tap.
            play.Do("click Surface 960 500 2", "click Surface 961 500 2", "click Surface 100 500", "click Surface 100 500");
            Assert.Equal(new[] { "left", "right" }, seen);
            play.Do("press Surface 500 500", "press Surface 500 430");
            Assert.Equal(new Vector2(0, -0.5f), InputEvents.CurrentAxis);
            // A 280 drag is past the 140 radius, so the axis clamps to 1 and the Stick stops at
            // 500 + 140 = 640.
            play.Do("press Surface 780 500");
            Assert.Equal(new Vector2(1, 0), InputEvents.CurrentAxis);
            Assert.Equal(new Vector3(640, 500, 0), play.Find("Stick").transform.position);
            play.Do("release Surface");
            Assert.Equal(Vector2.zero, InputEvents.CurrentAxis);
        }
    }

    [Fact]
    public void BoosterButtonActivatesABoosterRedUntilItsDurationEnds()
    {
        using (Play play = Fight(BoosterType.Strength, BoosterType.Strength))
        {
            Image button = play.Get<Image>("Boost_Strength");
            // The count comes from the two boosters Fight stocked, and green marks a booster that
            // can be used.
            Assert.Contains("Boost_Strength/Count: 2", play.Screen);
            Assert.Equal(Color.green, button.color);
            // A click takes one booster from stock and activates it; the button turns red and its
            // fill starts near zero.
            play.Do("click Boost_Strength");
            Assert.Contains("Boost_Strength/Count: 1", play.Screen);
            Assert.NotNull(GameData.GetActiveBooster(BoosterType.Strength));
            Assert.Equal(Color.red, button.color);
            Assert.True(button.fillAmount < 0.01f);
            // Moving the start back by 90000 puts the booster halfway through its duration, as the
            // fill of 0.5 shows. A second 90000, 180000 in all, ends it, and the button is green
            // and full again.
            GameData.GetActiveBooster(BoosterType.Strength).date.startTime -= 90000;
            play.Do("wait 0.5");
            Assert.Equal(0.5f, button.fillAmount, 2);
            GameData.GetActiveBooster(BoosterType.Strength).date.startTime -= 90000;
            play.Do("wait 0.5");
            Assert.Equal(Color.green, button.color);
            Assert.Equal(1f, button.fillAmount);
        }
    }

    [Fact]
    public void BoosterButtonDoesNothingWithoutStockOrWhileActiveAndShowsABoosterActiveBeforeTheFight()
    {
        using (Play play = new Play())
        {
            play.Guest();
            // A Deffence booster activated before the fight leaves its stock at 0 and shows red as
            // soon as the fight opens.
            GameData.AddBooster(BoosterType.Deffence);
            GameData.ActivateBooster(BoosterType.Deffence);
            GameData.AddBooster(BoosterType.Strength);
            GameData.AddBooster(BoosterType.Strength);
            play.Do("click StartButton", "click FightButton", "wait 2");
            Assert.Equal(Color.red, play.Get<Image>("Boost_Deffence").color);
            Assert.Contains("Boost_Deffence/Count: 0", play.Screen);
            // Shifting by 180000 ends it. The click that follows finds no stock and leaves the
            // button green.
            GameData.GetActiveBooster(BoosterType.Deffence).date.startTime -= 180000;
            play.Do("wait 0.5", "click Boost_Deffence");
            Assert.Equal(Color.green, play.Get<Image>("Boost_Deffence").color);
            // The second click comes while Strength is active, so only one booster leaves stock.
            play.Do("click Boost_Strength", "click Boost_Strength");
            Assert.Contains("Boost_Strength/Count: 1", play.Screen);
            // Once that booster has ended, the last one can be used: the stock drops to 0 and the
            // button is red again.
            GameData.GetActiveBooster(BoosterType.Strength).date.startTime -= 180000;
            play.Do("wait 0.5", "click Boost_Strength");
            Assert.Contains("Boost_Strength/Count: 0", play.Screen);
            Assert.Equal(Color.red, play.Get<Image>("Boost_Strength").color);
        }
    }

    [Fact]
    public void HeldTableShowsTheRoomSortedByKillsEachSecond()
    {
        using (Play play = Fight())
        {
            // The local player's row gets 2 kills, and Other spawns two more rows with 3 and 1, so
            // the sorted order is Anna, the player, Bob.
            play.Find("Player").GetComponent<PlayerController>().Row.kills = 2;
            RoomStatsRow anna = Other("Anna", 3), bob = Other("Bob", 1);
            play.Do("press TableButton");
            Assert.Equal(new[] { "Anna", GameData.Name, "Bob" }, Names(play.Screen));
            Assert.Contains("RankingRow(Clone)/Kills: 3", play.Screen);
            // A change made while the table is held shows after a one-second wait, re-sorted with
            // Bob's 5 first.
            bob.kills = 5;
            play.Do("wait 1");
            Assert.Equal(new[] { "Bob", "Anna", GameData.Name }, Names(play.Screen));
            // Releasing the button hides the table, so no user names are left on screen.
            play.Do("release TableButton");
            Assert.Empty(Names(play.Screen));
        }
    }

    /// <summary>
    /// Spawns a NetworkPlayer prefab and returns its stats row, named and given kills. The instance
    /// stays in the scene for the rest of the test.
    /// </summary>
    static RoomStatsRow Other(string name, int kills)
    {
        RoomStatsRow row = Object.Instantiate(Resources.Load<GameObject>("NetworkPlayer")).GetComponent<PlayerController>().Row;
        row.name = name;
        row.kills = kills;
        return row;
    }

    /// <summary>
    /// Keeps the screen lines that contain /UserName: in display order and cuts each after its
    /// first colon-space, so a line ending in "/UserName: Anna" yields Anna.
    /// </summary>
    static string[] Names(string screen)
    {
        return screen.Split('\n').Where(l => l.Contains("/UserName: ")).Select(l => l.Substring(l.IndexOf(": ") + 2).Trim()).ToArray();
    }

    [Fact]
    public void PauseAndTopMenuLeaveTheFightAndOpenSettings()
    {
        using (Play play = Fight())
        {
            play.Do("click TopSettings");
            Assert.Contains("PopupSettings/SettingsTitle: Settings", play.Screen);
            play.Do("click SettingsClose", "click Pause");
            Assert.Contains("PopupPause/Leave", play.Screen);
            // The pause popup's sound toggles store 0 in PlayerPrefs for both volumes.
            play.Do("click PauseMusic", "click PauseSFX");
            Assert.Equal(0, PlayerPrefs.GetInt("musicVolume"));
            Assert.Equal(0, PlayerPrefs.GetInt("sfxVolume"));
            // A handler is subscribed here so that the null check below shows leaving the fight
            // clears the punch event.
            Seen();
            play.Do("click Leave", "wait 1");
            Assert.Equal(new[] { "main" }, Engine.loadedScenes);
            Assert.Null(PhotonNetwork.room);
            Assert.Null(InputEvents.OnPunchButtonPress);
            Assert.DoesNotContain("PopupPause/Leave", play.Screen);
            // Top exit leaves the same way as Leave in the pause popup: back to main, with no
            // room.
            play.Do("click StartButton", "click FightButton", "wait 2", "click TopExit", "wait 1");
            Assert.Equal(new[] { "main" }, Engine.loadedScenes);
            Assert.Null(PhotonNetwork.room);
        }
    }

    [Fact]
    public void MobileChatSendsTheKeyboardText()
    {
        using (Play play = Fight())
        {
            string written = null;
            InputEvents.OnChatMessageWrite += text => written = text;
            // The keyboard step types the text for the mobile chat, which passes it on to
            // OnChatMessageWrite unchanged.
            play.Do("click ChatMobile", "keyboard hello all");
            Assert.Equal("hello all", written);
        }
    }

    [Fact]
    public void FightCreatesARoomOfTheLevelRangeOnAFailedJoinAndJoinsAnOpenOne()
    {
        using (Play play = Fight())
        {
            // The first loaded scene is the one at the room's levelIndex, followed by the controls
            // scene. The map must be allowed for the player's level range, and that range is
            // stored in the room too.
            Room room = PhotonNetwork.room;
            string[] scenes = GameController.instance.SceneHelper.scenes;
            Assert.Equal(new[] { scenes[(int)room.customProperties["levelIndex"]], "controlls" }, Engine.loadedScenes);
            Assert.Contains(Engine.loadedScenes[0], Enums.AvaliableMaps(GameData.LevelRange).Select(m => m.ToString()));
            Assert.Equal((int)GameData.LevelRange, room.customProperties["levelrange"]);
            Assert.Contains(play.Find("Player").GetComponent<PhotonView>(), GameController.instance.PhotonViews);
        }
        using (Play play = new Play())
        {
            play.Guest();
            // another player's open rooms on the game server: one of another level range, one of the player's
            MethodInfo create = typeof(PhotonNetwork).Assembly.GetType("PhotonGameServer").GetMethod("Create", BindingFlags.Static | BindingFlags.NonPublic);
            // Create is a private static method reached by reflection. Each room exposes
            // levelrange to the lobby, and both use levelIndex 5.
            foreach (int range in new[] { (int)GameData.LevelRange + 1, (int)GameData.LevelRange })
                create.Invoke(null, new object[] { "room" + range, new RoomOptions { MaxPlayers = 6, CustomRoomPropertiesForLobby = new[] { "levelrange" },
                    CustomRoomProperties = new Hashtable { { "levelIndex", 5 }, { "levelrange", range } } } });
            // Only the room matching the player's level range is joined, and its levelIndex 5
            // loads Underground_Tunnel01.
            play.Do("click StartButton", "click FightButton", "wait 2");
            Assert.Equal("room" + (int)GameData.LevelRange, PhotonNetwork.room.name);
            Assert.Equal(new[] { "Underground_Tunnel01", "controlls" }, Engine.loadedScenes);
        }
    }
}
