using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ComponentTests
{
    /// <summary>
    /// Creates a child GameObject carrying a RectTransform under the given parent, with
    /// worldPositionStays false so it takes the parent's space, and returns a newly added component
    /// of type T; the tests use it to fill a component's UI fields by hand.
    /// </summary>
    static T Child<T>(GameObject parent, string name) where T : Component
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent.transform, false);
        return go.AddComponent<T>();
    }

    [Fact]
    public void HealthBarShowsFlagNameValueAndAMessageThatFadesInThenOut()
    {
        using (new Play(start: false))
        {
            GameObject go = new GameObject("HealthBar", typeof(RectTransform));
            HealthBarComponent bar = go.AddComponent<HealthBarComponent>();
            bar.slider = Child<Slider>(go, "Slider");
            bar.flag = Child<Image>(go, "Flag");
            bar.nameTextField = Child<Text>(go, "Name");
            bar.club = Child<Text>(go, "Club");
            bar.messageField = Child<Text>(go, "Message");
            bar.Init(Country.PL, "Ann");
            Assert.Equal("Flags/pl", bar.flag.sprite.name);
            Assert.Equal("Ann", bar.nameTextField.text);
            Assert.True(bar.flag.enabled && bar.nameTextField.enabled && !bar.club.enabled);
            bar.MaxValue = 200;
            bar.Value = 150;
            Assert.Equal(new[] { 150f, 200f }, new[] { bar.slider.value, bar.slider.maxValue });
            bar.Message = "KO";
            Assert.Equal("KO", bar.messageField.text);
            Assert.Equal(0f, bar.messageField.color.a);
            Engine.Run(0.5f);
            Assert.Equal(1f, bar.messageField.color.a);
            Engine.Run(3.5f);
            Assert.Equal(0f, bar.messageField.color.a);
        }
    }

    [Fact]
    public void BarShowsValueOverMaxAndHealthIndicatorColoursByValue()
    {
        using (new Play(start: false))
        {
            // The bar's text field gives value over max with spaces around the slash, so Max 50
            // and Value 20 read "20 / 50". Only the Slider child is added; the bar is never handed
            // it.
            GameObject barGo = new GameObject("Bar", typeof(RectTransform));
            Child<Slider>(barGo, "Slider");
            BarComponent bar = barGo.AddComponent<BarComponent>();
            bar.innerTextField = Child<Text>(barGo, "Text");
            bar.Max = 50;
            bar.Value = 20;
            Assert.Equal("20 / 50", bar.innerTextField.text);

            GameObject healthGo = new GameObject("Health", typeof(RectTransform));
            Child<Slider>(healthGo, "Slider");
            HealthIndicator health = healthGo.AddComponent<HealthIndicator>();
            health.fill = Child<Image>(healthGo, "Fill");
            health.minColor = Color.red;
            health.maxColor = Color.green;
            // One engine step runs before Value is set. The fill then takes maxColor at Value 1
            // and minColor at Value 0.
            Engine.Step();
            health.Value = 1;
            Assert.Equal(Color.green, health.fill.color);
            health.Value = 0;
            Assert.Equal(Color.red, health.fill.color);
        }
    }

    [Fact]
    public void CoinsRiseAndFadeBloodSpawnsAndTouchPadTapsAfterItsRecoveryTime()
    {
        using (Play play = new Play(start: false))
        {
            new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
            GameObject coinGo = new GameObject("Coin", typeof(RectTransform));
            Child<Image>(coinGo, "Icon");
            Text amount = Child<Text>(coinGo, "Amount");
            // The coin opens at (0, 1, 5) with amount 30 and is labelled "30 $". After 0.5 s it
            // has risen above y 1.1 and is still active. After 3 more seconds it has deactivated
            // itself.
            coinGo.AddComponent<CoinAddComponent>().Open(new Vector3(0, 1, 5), 30);
            Assert.Equal("30 $", amount.text);
            Engine.Run(0.5f);
            Assert.True(coinGo.transform.position.y > 1.1f && coinGo.activeSelf);
            Engine.Run(3f);
            Assert.False(coinGo.activeSelf);
            BloodSplatter splatter = new GameObject("Splatter").AddComponent<BloodSplatter>();
            splatter.bloodPrefab = new GameObject("Blood");
            splatter.dustPrefab = new GameObject("Dust");
            // Each spawn clones its prefab, so the names gain "(Clone)", and the blood clone is
            // placed at the given position.
            GameObject blood = splatter.SpawnBlood(new Vector3(1, 2, 3)), dust = splatter.SpawnDust(Vector3.one);
            Assert.Equal(new[] { "Blood(Clone)", "Dust(Clone)" }, new[] { blood.name, dust.name });
            Assert.Equal(new Vector3(1, 2, 3), blood.transform.position);
            GameObject pad = new GameObject("Pad", typeof(RectTransform));
            pad.AddComponent<Image>();
            int taps = 0;
            pad.AddComponent<InputTouchPad>().OnSingleTap += () => taps++;
            // The tap handler counts single taps. The first click, made after a 0.1 s wait, gives
            // one tap, and a second click after another 0.1 s wait gives a second one.
            play.Do("wait 0.1", "click Pad 0 0 2");
            Assert.Equal(1, taps);
            play.Do("wait 0.1", "click Pad");
            Assert.Equal(2, taps);
        }
    }

    [Fact]
    public void RankingRowShowsTheParsedUserWithUsFlagForEnAndHighlightsTheOwnRow()
    {
        using (Play play = new Play())
        {
            GameData.Name = "Ann";
            RankingUserComponent own = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("RankingRow")).GetComponent<RankingUserComponent>();
            RankingUserComponent other = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("RankingRow")).GetComponent<RankingUserComponent>();
            // A ranking string splits on '|' into position, name, kills, deaths, level and
            // language code. "en" maps to Flags/us and "PL" to Flags/pl, so the code's case does
            // not matter.
            own.SetUser(0, new UserRankingDTO("1|Ann|12|3|7|en"));
            other.SetUser(1, new UserRankingDTO("2|Bob|5|8|4|PL"));
            play.Do("wait 0.5");
            Assert.Contains("RankingRow(Clone)/UserName: Ann", play.Screen);
            Assert.Equal(new[] { "1", "Ann", "12", "3", "7", "Flags/us" }, new[] { own.Pos, own.UserName, own.Kills, own.Deaths, own.Level, own.Flag });
            Assert.Equal(new[] { "2", "Bob", "5", "8", "4", "Flags/pl" }, new[] { other.Pos, other.UserName, other.Kills, other.Deaths, other.Level, other.Flag });
            // Only the row whose name equals GameData.Name ("Ann") has a visible Highlight image,
            // at alpha 0.2; every other row has alpha 0.
            Func<RankingUserComponent, float> highlight = row => row.GetComponentsInChildren<Image>().First(i => i.name == "Highlight").color.a;
            Assert.Equal(new[] { 0.2f, 0f }, new[] { highlight(own), highlight(other) });
        }
    }

    [Fact]
    public void SoundScenesAndPhotonViewsAreLookedUpByTypeNameAndId()
    {
        using (new Play())
        {
            // Each clip type and each sex draws its random clip from its own array.
            SoundController sound = GameController.instance.AudioController;
            Assert.Contains(sound.GetRandomClip(ClipType.Hit), sound.hitClips);
            Assert.Contains(sound.GetRandomClip(ClipType.Special), sound.specialClips);
            Assert.Contains(sound.GetRandomClip(ClipType.Reward), sound.rewardClips);
            Assert.Contains(sound.GetRandomClip(ClipType.Swing), sound.swingClips);
            Assert.Contains(sound.GetKillClip(true), sound.killMaleClips);
            Assert.Contains(sound.GetKillClip(false), sound.killFemaleClips);
            SceneHelper scenes = GameController.instance.SceneHelper;
            // A known scene name gives its id (main is 1) and an unknown one gives -1. A prefix
            // that no scene has gives an empty list, while "Stadium" matches only scene 4.
            Assert.Equal(new[] { 1, -1 }, new[] { scenes.GetSceneID("main"), scenes.GetSceneID("nowhere") });
            Assert.Empty(scenes.GetScenesIDsFromPrefix("_"));
            Assert.Equal(new[] { 4 }, scenes.GetScenesIDsFromPrefix("Stadium"));
            PhotonView view = new GameObject("View").AddComponent<PhotonView>();
            view.viewID = 7;
            GameController.instance.PhotonViews.Add(view);
            // Views are found by viewID once they are added to
            // GameController.instance.PhotonViews; an id that no view has gives null.
            Assert.Same(view, GameController.instance.PhotonView(7));
            Assert.Null(GameController.instance.PhotonView(8));
        }
    }

    [Fact]
    public void CharactersCircleLaysOutTheCharactersInEditMode()
    {
        using (new Play(start: false))
        {
            CharactersCircle circle = new GameObject("Characters").AddComponent<CharactersCircle>();
            circle.radiusX = circle.radiusY = 2;
            // The characters are created in reverse enum order. The later assertion that
            // circle.characters follows enum order therefore shows that the circle sorts them by
            // enum value.
            foreach (Character character in Enums.AllValues<Character>().Reverse())
                new GameObject(character.ToString()).AddComponent<CharacterComponent>().character = character;
            // With isPlaying false and updateCharacters true, one step lays the characters out and
            // clears the flag.
            UnityEngine.Application.isPlaying = false;
            circle.updateCharacters = true;
            Engine.Step();
            Assert.False(circle.updateCharacters);
            Assert.Equal(Enums.AllValues<Character>().Select(c => c.ToString()), circle.characters.Select(go => go.name));
            // With both radii 2, the first character stands at (0, 2, 32), and every character
            // lies 2 units from centerPos to three decimal places.
            Assert.Equal(new Vector3(0, 2, 32), circle.characters[0].transform.position);
            Assert.All(circle.characters, go => Assert.Equal(2f, Vector3.Distance(go.transform.position, circle.centerPos), 3));
            Assert.True(circle.characters[3].transform.position.x > 1.5f);
        }
    }

    [Fact]
    public void PopupOpensWithTextAndConfirmCallsBackThenCloses()
    {
        using (Play play = new Play())
        {
            bool confirmed = false;
            // Open shows the text under POPUP_CANVAS/Popup/PopupText, and the confirm button runs
            // the callback and removes the text from the screen. PopupInformation works the same
            // way with InfoText and its close button.
            PopupController.instance.GetPopup<Popup>().Open("Sure?", () => confirmed = true);
            play.Do("wait 0.5");
            Assert.Contains("POPUP_CANVAS/Popup/PopupText: Sure?", play.Screen);
            play.Do("click PopupConfirm");
            Assert.True(confirmed);
            Assert.DoesNotContain("Sure?", play.Screen);
            PopupController.instance.GetPopup<PopupInformation>().Open("Saved");
            play.Do("wait 0.5");
            Assert.Contains("POPUP_CANVAS/PopupInformation/InfoText: Saved", play.Screen);
            play.Do("click InfoClose");
            Assert.DoesNotContain("Saved", play.Screen);
        }
    }

    [Fact]
    public void CloseAllClosesEveryOpenPopupAndTheFaderFollows()
    {
        using (Play play = new Play())
        {
            PopupController popups = PopupController.instance;
            popups.GetPopup<PopupInformation>().Open("Info");
            popups.GetPopup<PopupYesNo>().Open("Question");
            play.Do("wait 0.5");
            // While any popup is open, the fader image is drawn with alpha above 0.7. After
            // CloseAll, both popups and the fader image are inactive.
            Assert.True(popups.Fader.GetComponentInChildren<Image>().color.a > 0.7f);
            Assert.Contains("Question", play.Screen);
            popups.CloseAll();
            play.Do("wait 0.5");
            Assert.DoesNotContain("InfoText: Info", play.Screen);
            Assert.DoesNotContain("Question", play.Screen);
            Assert.False(popups.GetPopup<PopupInformation>().gameObject.activeSelf || popups.GetPopup<PopupYesNo>().gameObject.activeSelf);
            Assert.False(popups.Fader.GetComponentInChildren<Image>(true).gameObject.activeSelf);
            string confirmed = "";
            // The callback of a popup closed by CloseAll never runs: once a second popup is opened
            // and confirmed, only "B" has been recorded.
            popups.GetPopup<Popup>().Open("Plain", () => confirmed += "A");
            popups.CloseAll();
            play.Do("wait 0.5");
            popups.GetPopup<Popup>().Open("After CloseAll", () => confirmed += "B");
            play.Do("wait 0.5", "click PopupConfirm");
            Assert.Equal("B", confirmed);
        }
    }
}
