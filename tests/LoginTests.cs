/*
 * Exercises login, registration and guest entry against the login server that Play provides.
 * Registered makes a Play, registers a user and restarts, so a test begins on the login scene with
 * an existing account that accepts the password secret. LogIn fills both fields, submits and waits
 * for the answer. Tests check GameData, the loaded scenes and the LoginLog or RegisterLog
 * messages.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LoginTests
{
    static Play Registered(string name)
    {
        Play play = new Play();
        play.Register(name);
        // After the restart the account still exists, but the session is back on the login scene,
        // logged out.
        play.Restart();
        return play;
    }

    static void LogIn(Play play, string name, string password)
    {
        play.Do("type LoginName " + name, "type LoginPassword " + password, "click LoginSubmit", "wait 1");
    }

    [Fact]
    public void LoginWithNameAndPasswordEntersTheLobbyLoggedIn()
    {
        using (Play play = Registered("Ala"))
        {
            Assert.Equal(new[] { "login" }, Engine.loadedScenes);
            play.Do("click LoginButton");
            LogIn(play, "Ala", "secret");
            Assert.True(GameData.isLoggedIn);
            Assert.Equal("Ala", GameData.Name);
            Assert.Equal(new[] { "main" }, Engine.loadedScenes);
        }
    }

    [Fact]
    public void KeepMeLoggedInLogsInByItselfOnTheNextStart()
    {
        using (Play play = Registered("Ala"))
        {
            // KeepMeLoggedIn is ticked before logging in, so after a restart and a wait the user
            // is in main without typing anything.
            play.Do("click LoginButton", "click KeepMeLoggedIn");
            LogIn(play, "Ala", "secret");
            play.Restart();
            play.Do("wait 1");
            Assert.True(GameData.isLoggedIn);
            Assert.Equal("Ala", GameData.Name);
            Assert.Equal(new[] { "main" }, Engine.loadedScenes);
        }
    }

    [Fact]
    public void RegisterLogsInWithTheChosenCountryAndEntersTheLobby()
    {
        using (Play play = new Play())
        {
            play.Register("Ala Kot");
            Assert.True(GameData.isLoggedIn);
            Assert.Equal("Ala Kot", GameData.Name);
            Assert.Equal(Country.PL, GameData.Country);
            Assert.Equal(new[] { "main" }, Engine.loadedScenes);
            Assert.Contains("LobbyCanvas/MainView/FightButton", play.Screen);
        }
    }

    [Fact]
    public void GuestEntersTheLobbyOnFirstRunViewWithoutCountryElseOnMainView()
    {
        using (Play play = new Play())
        {
            play.Guest();
            Assert.True(GameData.playingAsAGuest);
            Assert.False(GameData.isLoggedIn);
            Assert.Equal(new[] { "main" }, Engine.loadedScenes);
            Assert.Contains("LobbyCanvas/FirstRunView/Welcome", play.Screen);
            Assert.DoesNotContain("LobbyCanvas/MainView/", play.Screen);
            // Giving the guest a name and a country before restarting sends the next guest entry
            // to the main view instead of the first-run view.
            GameData.Name = "guest 7";
            GameData.Country = Country.DE;
            play.Restart();
            play.Guest();
            Assert.Contains("LobbyCanvas/MainView/FightButton", play.Screen);
            Assert.DoesNotContain("LobbyCanvas/FirstRunView/", play.Screen);
        }
    }

    [Fact]
    public void LoginShowsTheServersAnswerAndRecoversWhenTheServerIsUnreachable()
    {
        using (Play play = Registered("Ala"))
        {
            play.Do("click LoginButton", "click LoginSubmit");
            Assert.Contains("LoginLog: " + Play.Text("UI_complete_all_fields"), play.Screen);
            LogIn(play, "Ala", "wrong");
            Assert.Contains("LoginLog: " + Play.Text("UI_login_wrong_passwd"), play.Screen);
            LogIn(play, "Ola", "secret");
            Assert.Contains("LoginLog: " + Play.Text("UI_loging_user_dont_exists"), play.Screen);
            // Binding to port 0 gets a free loopback port, which is then released. Pointing
            // LOGIN_SERVER_URL at it makes the next login fail to connect.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Environment.SetEnvironmentVariable("LOGIN_SERVER_URL", "http://127.0.0.1:" + port + "/");
            LogIn(play, "Ala", "secret");
            // On that failure the loading text shows the localized error and the guest button is
            // back, while the user stays logged out on the login scene.
            Assert.Contains("LoginCanvas/Loading/LoadingText: " + Play.Text("UI_something_went_wrong"), play.Screen);
            Assert.Contains("LoginCanvas/MainWindow/GuestButton", play.Screen);
            Assert.False(GameData.isLoggedIn);
            Assert.Equal(new[] { "login" }, Engine.loadedScenes);
        }
    }

    [Fact]
    public void DataSavedWhileLoggedInIsLoadedByTheNextLogin()
    {
        using (Play play = new Play())
        {
            play.Register("Ala");
            // cash is the value expected after adding 500. The wait lets the change be saved, the
            // restart alone shows the old cash, and the login then loads the saved value.
            int cash = GameData.Cash.Value + 500;
            GameData.Cash += new SafeInt(500);
            play.Do("wait 1");
            play.Restart();
            Assert.Equal(cash - 500, GameData.Cash.Value);
            play.Do("click LoginButton");
            LogIn(play, "Ala", "secret");
            Assert.Equal(cash, GameData.Cash.Value);
        }
    }

    [Fact]
    public void RegisterChecksEveryFieldTheCountryAndTheNameAndFiltersTheName()
    {
        using (Play play = Registered("Ala"))
        {
            Text log = play.Get<Text>("RegisterLog");
            // The typed name Ala_Kot-7! becomes AlaKot7: the underscore, the dash and the ! are
            // dropped, and letters and digits stay.
            play.Do("click RegisterButton", "type RegisterName Ala_Kot-7!", "type RegisterPassword secret", "type RegisterPassword2 secret");
            Assert.Equal("AlaKot7", play.Get<InputField>("RegisterName").text);
            // Submitting before a flag is chosen reports the missing country.
            play.Do("type RegisterName Ala Kot", "click RegisterSubmit");
            Assert.Contains(Play.Text("UI_missing_country"), log.text);
            string[] fields = { "RegisterName Ala", "RegisterPassword secret", "RegisterPassword2 secret" };
            play.Do("click Flag_PL");
            // For each field in turn, blanking it gives the complete-all-fields message. Refilling
            // it reaches the server, which rejects Ala as already taken.
            foreach (string field in fields)
            {
                play.Do("type " + field.Split(' ')[0] + " ", "click RegisterSubmit");
                Assert.Contains(Play.Text("UI_complete_all_fields"), log.text);
                play.Do("type " + field, "click RegisterSubmit", "wait 1");
                Assert.Contains(Play.Text("UI_user_exists"), log.text);
            }
            // A new name with mismatched passwords must not create an account, so Ola never
            // appears in accounts.json in the Play folder.
            play.Do("type RegisterName Ola", "type RegisterPassword2 other", "click RegisterSubmit", "wait 1");
            Assert.DoesNotContain("Ola", File.ReadAllText(Path.Combine(play.folder, "accounts.json")));
            Assert.False(GameData.isLoggedIn);
        }
    }
}
