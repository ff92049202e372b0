/*
 * Persistent UI with logout, register and settings buttons. Start shows logout to logged-in
 * players and register to guests; if neither flag is set, the buttons keep their scene state.
 * Logout and register both call Clean and then return to the login scene.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AlwaysSeenUI : MonoBehaviour
{
    public Button logoutButton;
    public Button registerButton;
    public Button settingsButton;

    private void Start()
    {
        logoutButton.onClick.AddListener(Logout);
        registerButton.onClick.AddListener(Register);

        if (GameData.isLoggedIn)
        {
            logoutButton.gameObject.SetActive(true);
            registerButton.gameObject.SetActive(false);
        }
        else if (GameData.playingAsAGuest)
        {
            logoutButton.gameObject.SetActive(false);
            registerButton.gameObject.SetActive(true);
        }

        settingsButton.onClick.AddListener(OnSettingsClick);
    }

    private void OnDestroy()
    {
        logoutButton.onClick.RemoveListener(Logout);
        registerButton.onClick.RemoveListener(Register);
    }

    public void Clean()
    {
        PlayerPrefs.SetInt("KeepMeLoggedIn", 0);
        // Passing true completes tweens before killing them, so nothing is left animating into the
        // scene change.
        DG.Tweening.DOTween.KillAll(true);
    }

    public void Logout()
    {
        // Logout asks for confirmation first; only the yes callback clears the data and loads the
        // login scene.
        MonoSingleton<PopupController>.instance.GetPopup<PopupYesNo>().Open(LanguageManager.Instance.GetTextValue("UI_popup_logout_question"),
            () =>
            {
                GameData.isLoggedIn = false;
                GameData.ClearData();
                Clean();
                MonoSingleton<GameController>.instance.SceneHelper.LoadSceneAsync("login", LoadSceneMode.Single);
            });
    }

    public void Register()
    {
        // Register needs no confirmation and does not clear GameData.
        Clean();
        MonoSingleton<GameController>.instance.SceneHelper.LoadSceneAsync("login", LoadSceneMode.Single);
    }

    private void OnSettingsClick()
    {
        MonoSingleton<PopupController>.instance.GetPopup<PopupSettings>().Open();
    }
}
