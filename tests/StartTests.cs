/*
 * Starts the game through Play, checks the login screen and initialized services, then logs in as
 * guest and checks that scene loading leaves only "main" with one controller and one popup
 * controller.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartShowsTheLoginScreenWithControllerAndPopupsKeptAcrossScenes()
    {
        using (Play play = new Play())
        {
            string screen = play.Screen;
            Assert.Contains("LoginCanvas/MainWindow/GuestButton", screen);
            Assert.Contains("LoginCanvas/Version: 1.0 | ", screen);
            Assert.True(GameController.isInitialized);
            Assert.Equal("en", PlayerPrefs.GetString("Language"));
            Assert.True(Soomla.Store.SoomlaStore.Initialized);
            Assert.True(Facebook.Unity.FB.IsInitialized);
            play.Guest();
            // Single instances after the scene change show the kept objects were not duplicated.
            Assert.Single(Object.FindObjectsOfType<GameController>());
            Assert.Single(Object.FindObjectsOfType<PopupController>());
            Assert.Equal(new[] { "main" }, Engine.loadedScenes);
        }
    }
}
