/*
 * Covers the lobby through the Play harness: switching views, starting a fight, chat rooms, the
 * stat, booster and cash shops, the cash and level indicators, settings, logout, exit and sharing.
 * Each test makes a Play, enters as a guest or registers a named user, then clicks controls by
 * name and checks the screen dump, the static GameData, PlayerPrefs and the loaded scenes. A guest
 * lands on the first-run view, so guest tests click StartButton to reach the main view's buttons,
 * while a registered user starts on the main view. Text returns the text of a named Text
 * component.
 */
using System;
using System.Reflection;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LobbyTests
{
    static string Text(Play play, string name) { return play.Get<Text>(name).text; }

    [Fact]
    public void ViewButtonsOpenOneViewAndChatMovesTheCameraToTheBlackboard()
    {
        using (Play play = new Play())
        {
            play.Guest();
            Assert.Contains("FirstRunView/StartButton", play.Screen);
            // Opening stats hides the main view, so only one view is on screen at a time.
            play.Do("click StartButton", "click StatsButton");
            Assert.Contains("StatsView/Stat/BuyStat", play.Screen);
            Assert.DoesNotContain("MainView/", play.Screen);
            // The wait gives the camera time to move to its chat position.
            play.Do("click StatsBack", "click ChatButton", "wait 2");
            Assert.Contains("ChatView/ChatSend", play.Screen);
            Assert.DoesNotContain("MainView/", play.Screen);
            Transform cam = Camera.main.transform;
            Vector3 board = play.Find("BlackBoard").transform.position;
            // The camera must be within 0.01 of (0, 1.5, 6.4) and face the blackboard. A dot
            // product above 0.99 means its forward direction is less than about 8 degrees off the
            // direction to the board.
            Assert.True(Vector3.Distance(new Vector3(0, 1.5f, 6.4f), cam.position) < 0.01f);
            Assert.True(Vector3.Dot(cam.forward, (board - cam.position).normalized) > 0.99f);
            play.Do("click ChatBack");
            Assert.Contains("MainView/FightButton", play.Screen);
            Assert.DoesNotContain("ChatView/", play.Screen);
        }
    }

    [Fact]
    public void FightLoadsAMapWithTheControlsAndSpawnsThePlayer()
    {
        using (Play play = new Play())
        {
            // Reachability is set before registering so the fight button sees a network.
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            play.Register("fighter");
            play.Do("click FightButton", "wait 3");
            Assert.Contains("controlls", Engine.loadedScenes);
            // The map scene may be any of these three, so any one of them passes.
            Assert.Contains(Engine.loadedScenes, s => s == "boisko_park" || s == "Stadium01_Night" || s == "Underground_Tunnel01");
            Assert.NotNull(play.Find("Player"));
            Assert.Contains("ControlsCanvas/InputEvents/Punch", play.Screen);
        }
    }

    [Fact]
    public void FightWithoutNetworkShowsTheNoInternetPopup()
    {
        using (Play play = new Play())
        {
            Application.internetReachability = NetworkReachability.NotReachable;
            play.Guest();
            // Without a network the fight does not start: main stays loaded and the information
            // popup shows the localized no-internet text.
            play.Do("click StartButton", "click FightButton", "wait 1");
            Assert.Contains("PopupInformation/InfoText: " + Play.Text("UI_no_internet_connection"), play.Screen);
            Assert.Equal(new[] { "main" }, Engine.loadedScenes);
            // Restoring reachability and retrying in the same session reaches the fight, so the
            // failed attempt does not block a later one.
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            play.Do("click InfoClose", "click FightBack", "click FightButton", "wait 3");
            Assert.Contains("controlls", Engine.loadedScenes);
        }
    }

    [Fact]
    public void ChatSendsWithButtonOrEnterAndALaterPlayerGetsTheHistory()
    {
        using (Play play = new Play())
        {
            play.Register("alice");
            // Sends one message with the ChatSend button and one by submitting the input field.
            // The screen dump joins the messages with " | " in the order they were sent.
            play.Do("click ChatButton", "wait 1", "type ChatInput hello all", "click ChatSend", "type ChatInput by enter", "submit ChatInput", "wait 1");
            Assert.Contains("ChatMessages: alice: hello all | alice: by enter", play.Screen);
            Assert.Equal(string.Empty, play.Get<InputField>("ChatInput").text);
            play.Do("click ChatBack", "click LogoutButton", "click Yes", "wait 1");
            // Reads LanguageManager's private OnChangeLanguage delegate. After logout no handler
            // on it may target a ChatController, and a null delegate counts as having no handlers.
            Delegate languageHandlers = (Delegate)typeof(LanguageManager).GetField("OnChangeLanguage", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(LanguageManager.Instance);
            Assert.DoesNotContain(languageHandlers?.GetInvocationList() ?? new Delegate[0], handler => handler.Target is ChatController);
            // A second user registered in the same session sees the earlier messages on opening
            // the chat.
            play.Register("bob");
            play.Do("click ChatButton", "wait 1");
            Assert.Contains("ChatMessages: alice: hello all | alice: by enter", play.Screen);
        }
    }

    [Fact]
    public void ChatRoomsAreGlobalAndTheCountryAndEachShowsItsOwnMessages()
    {
        using (Play play = new Play())
        {
            // The flag chosen at registration adds the country room DE next to Global.
            play.Register("carol", flag: "Flag_DE");
            play.Do("click ChatButton", "wait 1");
            Assert.Contains("RoomName: Global", play.Screen);
            Assert.Contains("RoomName: DE", play.Screen);
            // A message sent in Global must not show in DE, and after switching back Global shows
            // only its own message.
            play.Do("type ChatInput in global", "click ChatSend", "wait 1", "click DE", "wait 1");
            Assert.DoesNotContain("in global", play.Screen);
            play.Do("type ChatInput in de", "click ChatSend", "wait 1");
            Assert.Contains("ChatMessages: carol: in de", play.Screen);
            play.Do("click Global", "wait 1");
            Assert.Contains("ChatMessages: carol: in global", play.Screen);
            Assert.DoesNotContain("in de", play.Screen);
        }
    }

    [Fact]
    public void AGuestIsLockedOutOfChatAndCashShopAndRegistersFromTheLobby()
    {
        using (Play play = new Play())
        {
            play.Guest();
            play.Do("click StartButton", "click ChatButton", "wait 1", "type ChatInput hi");
            // A guest cannot type into the chat: the input stays empty and locked, and the
            // placeholder asks the guest to register.
            Assert.Contains("ChatInput: [input \"\" locked]", play.Screen);
            Assert.Contains("ChatInput/Placeholder: " + Play.Text("UI_register_to_unlock"), play.Screen);
            // The store is set to answer paid, so the refusal below comes from the guest check,
            // not from the store.
            Soomla.Store.SoomlaStore.SetMarketAnswer(true);
            play.Do("click ChatBack", "click StatsButton", "click BuyCash_PackSmall");
            Assert.Contains("InfoText: " + Play.Text("UI_login_to_unlock"), play.Screen);
            Assert.Equal(0, GameData.Cash.Value);
            // Registering from the lobby loads the login scene on its own.
            play.Do("click InfoClose", "click RegisterAccountButton", "wait 1");
            Assert.Equal(new[] { "login" }, Engine.loadedScenes);
            Assert.Contains("LoginCanvas/MainWindow/RegisterButton", play.Screen);
        }
    }

    [Fact]
    public void StatsShowTheChosenStatAndBuyAPointForItsPrice()
    {
        using (Play play = new Play())
        {
            play.Register("dave");
            // 1000 cash covers the defence price of 100 shown below.
            GameData.Cash = new SafeInt(1000);
            play.Do("click StatsButton", "click Stat_Defence");
            Assert.Equal(Play.Text("UI_stats_defence"), Text(play, "StatLabel"));
            Assert.Equal(Play.Text("UI_stats_defence_description"), Text(play, "StatDescription"));
            Assert.Equal(100.ToString("N0") + " $", Text(play, "StatPrice"));
            // Buying takes 100 and raises defence from 1 to 2 of 50, and the next point is priced
            // at 110.
            play.Do("click BuyStat");
            Assert.Equal(900, GameData.Cash.Value);
            Assert.Equal(2, GameData.StatLevel(Stat.Deffence).Value);
            Assert.Contains("StatBar/StatBarText: 2 / 50", play.Screen);
            Assert.Contains("StatRow_Defence/Bar/Slider: [2 of 50]", play.Screen);
            Assert.Equal(110.ToString("N0") + " $", Text(play, "StatPrice"));
        }
    }

    [Fact]
    public void AStatPointIsBoughtOnlyWhenCashCoversThePriceShownAndNotPastFifty()
    {
        using (Play play = new Play())
        {
            play.Guest();
            GameData.Cash = new SafeInt(10000000);
            // The 48 points take Block to 49, as the later assertions show, so it starts at 1.
            // StatPrice(49) is then the price shown for the next point.
            for (int i = 0; i < 48; i++) GameData.AddStatPoint(Stat.Block);
            int price = GameData.StatPrice(49).Value;
            // With one less than the price, the purchase is refused and no cash is taken.
            GameData.Cash = new SafeInt(price - 1);
            play.Do("click StartButton", "click StatsButton", "click Stat_Block");
            Assert.Equal(price.ToString("N0") + " $", Text(play, "StatPrice"));
            play.Do("click BuyStat");
            Assert.Equal(49, GameData.StatLevel(Stat.Block).Value);
            Assert.Equal(price - 1, GameData.Cash.Value);
            // Exactly the price buys the last point and leaves 0 cash. At 50 the buy button turns
            // off, and even plenty of cash adds no point past 50.
            GameData.Cash = new SafeInt(price);
            play.Do("click BuyStat");
            Assert.Equal(50, GameData.StatLevel(Stat.Block).Value);
            Assert.Equal(0, GameData.Cash.Value);
            Assert.Contains("Stat/BuyStat: [button off]", play.Screen);
            GameData.Cash = new SafeInt(10000000);
            play.Do("click BuyStat");
            Assert.Equal(50, GameData.StatLevel(Stat.Block).Value);
        }
    }

    [Fact]
    public void BoosterShopSellsABoosterWhenTheCashCoversItsPrice()
    {
        using (Play play = new Play())
        {
            play.Register("erin");
            // 150 covers one Strength booster at 100. With 50 left, the second Strength click and
            // the Deffence click add nothing.
            GameData.Cash = new SafeInt(150);
            play.Do("click StatsButton");
            Assert.Equal(100.ToString("N0") + " $", Text(play, "Booster_Strength/BuyBooster_Strength/Price"));
            Assert.Equal("0", Text(play, "Booster_Strength/Count"));
            play.Do("click BuyBooster_Strength", "click BuyBooster_Strength", "click BuyBooster_Deffence");
            Assert.Equal("1", Text(play, "Booster_Strength/Count"));
            Assert.Equal("0", Text(play, "Booster_Deffence/Count"));
            Assert.Equal(50, GameData.Cash.Value);
            Assert.Single(GameData.GetBoosters(BoosterType.Strength));
        }
    }

    [Fact]
    public void CashShopAddsThePackOnlyWhenTheStoreAnswersPaid()
    {
        using (Play play = new Play())
        {
            play.Register("frank");
            play.Do("click StatsButton");
            Assert.Equal("small currency packcurrency_pack_small", Text(play, "Cash_PackSmall/BuyCash_PackSmall/Price"));
            // Without a paid answer from the store, the pack adds no cash and no popup opens.
            play.Do("click BuyCash_PackSmall");
            Assert.Equal(0, GameData.Cash.Value);
            Assert.DoesNotContain("InfoText", play.Screen);
            // Once the store answers paid, the medium pack adds 40000 and the localized success
            // text is shown.
            Soomla.Store.SoomlaStore.SetMarketAnswer(true);
            play.Do("click BuyCash_PackMedium");
            Assert.Equal(40000, GameData.Cash.Value);
            Assert.Contains("InfoText: " + Play.Text("UI_purchase_successful"), play.Screen);
        }
    }

    [Fact]
    public void CashAndLevelIndicatorsFollowTheirChanges()
    {
        using (Play play = new Play())
        {
            play.Register("gina");
            Assert.Contains("Cash/CashText: 0", play.Screen);
            Assert.Contains("Level/LevelText: 1", play.Screen);
            GameData.Cash = new SafeInt(12345);
            // 150 experience shows as level 2 with a slider of 50 of 200, and the wait lets the
            // indicators refresh after the direct GameData changes.
            GameData.Experience = new SafeInt(150);
            play.Do("wait 1");
            Assert.Equal(12345.ToString("N0"), Text(play, "CashText"));
            Assert.Equal("2", Text(play, "LevelText"));
            Assert.Contains("Level/Slider: [50 of 200]", play.Screen);
        }
    }

    [Fact]
    public void SettingsSwitchAndPersistSoundGraphicsAndLanguageAndOpenCredits()
    {
        using (Play play = new Play())
        {
            play.Guest();
            // Turning music and SFX off sets the mixer to -100 and -80 and stores 0 in
            // PlayerPrefs, and GraphicsLow selects quality level 0 and saves it under Quality.
            play.Do("click SettingsButton", "click MusicButton", "click SFXButton", "click GraphicsLow", "wait 1");
            float volume;
            UnityEngine.Audio.AudioMixer mixer = GameController.instance.AudioController.masterMixer;
            Assert.True(mixer.GetFloat("musicVolume", out volume) && volume == -100);
            Assert.True(mixer.GetFloat("sfxVolume", out volume) && volume == -80);
            Assert.Equal(0, PlayerPrefs.GetInt("musicVolume"));
            Assert.Equal(0, PlayerPrefs.GetInt("sfxVolume"));
            Assert.Equal(0, QualitySettings.GetQualityLevel());
            Assert.Equal(0, PlayerPrefs.GetInt("Quality"));
            // The label is read first in English, so the Polish switch can be shown to change it
            // to the localized key's text.
            string english = Text(play, "Stat_Strength/Label");
            play.Do("click Lang_PL");
            Assert.Equal("pl", PlayerPrefs.GetString("Language"));
            Assert.NotEqual(english, Text(play, "Stat_Strength/Label"));
            Assert.Equal(Play.Text("UI_stats_strength"), Text(play, "Stat_Strength/Label"));
            play.Do("click CreditsButton");
            Assert.Contains("PopupCredits/CreditsText", play.Screen);
        }
    }

    [Fact]
    public void LogoutAsksThenClearsTheDataAndReturnsToLogin()
    {
        using (Play play = new Play())
        {
            play.Register("hank");
            play.Do("click LogoutButton");
            Assert.Contains("QuestionText: " + Play.Text("UI_popup_logout_question"), play.Screen);
            // No keeps the user logged in; only Yes clears the login and the name and returns to
            // the login scene.
            play.Do("click No");
            Assert.True(GameData.isLoggedIn);
            play.Do("click LogoutButton", "click Yes", "wait 1");
            Assert.False(GameData.isLoggedIn);
            Assert.True(string.IsNullOrEmpty(GameData.Name));
            Assert.Equal(new[] { "login" }, Engine.loadedScenes);
            Assert.Contains("LoginCanvas/MainWindow/LoginButton", play.Screen);
        }
    }

    [Fact]
    public void ExitAsksThenQuits()
    {
        using (Play play = new Play())
        {
            play.Guest();
            // The app keeps running while the exit question is open, until Yes is clicked.
            play.Do("click ExitButton");
            Assert.Contains("QuestionText: " + Play.Text("UI_exit_question"), play.Screen);
            Assert.False(Engine.hasQuit);
            play.Do("click Yes");
            Assert.True(Engine.hasQuit);
        }
    }

    [Fact]
    public void ShareOnFacebookSetsTheSharedFlag()
    {
        using (Play play = new Play())
        {
            play.Guest();
            Assert.False(GameData.HasSharedFBLink);
            // The flag is set right after the click, with no wait.
            play.Do("click ShareButton");
            Assert.True(GameData.HasSharedFBLink);
        }
    }
}
