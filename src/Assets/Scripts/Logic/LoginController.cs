/*
 * Runs the login screen. It switches between the main, login and register windows, and both the
 * login window and a successful registration feed credentials into LoginProcess. LoginProcess
 * posts them to the login URL and parses a pipe-separated reply. It then stores the player data,
 * opens the connecting popup and loads the "main" scene. Start logs in automatically with saved
 * credentials when KeepMeLoggedIn is 1. The guest button loads the same scene without a server
 * call.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using SmartLocalization;

public class LoginController : MonoBehaviour
{
    [Header("References")]
    public Button loginButton;
    public Button registerButton;
    public Button guestButton;

    /// <summary>
    /// Its text is set only through UpdateLoaderDescription, which passes in a localized value.
    /// </summary>
    bl_LoadingEffect loadingIndicator;

    MainWindow m_mainWindow;
    LoginWindow m_loginWindow;
    RegisterWindow m_registerWindow;
        
    /// <summary>
    /// Blocks overlapping LoginProcess runs. It is reset on request errors and on any reply that is
    /// not "Login Done", and it stays true on success while the scene loads.
    /// </summary>
    bool isLogin = false;

    void Awake()
    {
        loadingIndicator = GetComponentInChildren<bl_LoadingEffect>(true);
        m_mainWindow = GetComponentInChildren<MainWindow>(true);
        m_loginWindow = GetComponentInChildren<LoginWindow>(true);
        m_registerWindow = GetComponentInChildren<RegisterWindow>(true);
        
        m_loginWindow.LoginRequest += Login;
        // A finished registration logs in straight away with the same name and password.
        m_registerWindow.RegisterSuccess += RegisterSuccess;

        SetListeners();
    }

    void SetListeners()
    {
        loginButton.onClick.AddListener(OnLoginClick);
        registerButton.onClick.AddListener(OnRegisterClick);
        guestButton.onClick.AddListener(OnGuestClick);
    }

    void OnDestroy()
    {
        loginButton.onClick.RemoveListener(OnLoginClick);
    }

    void OnLoginClick()
    {
        m_loginWindow.Open();
        m_registerWindow.Close(false);
        m_mainWindow.Close(false);
    }

    void OnRegisterClick()
    {
        m_loginWindow.Close(false);
        m_registerWindow.Open();
        m_mainWindow.Close(false);
    }

    void OnGuestClick()
    {
        // The check is case-sensitive: a stored name "guest7" keeps its data, while "Guest7" or
        // "player1" is cleared before guest play.
        if (!GameData.Name.Contains("guest"))
        {
            GameData.ClearData();
        }      
        GameData.isLoggedIn = false;
        GameData.playingAsAGuest = true;
        PopupController.instance.GetPopup<PopupConnecting>().Open();
        GameController.instance.SceneHelper.LoadSceneAsync("main");
    }

	// Use this for initialization
	void Start ()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so a first run shows the main window.
        int val = PlayerPrefs.GetInt("KeepMeLoggedIn");
        if (val == 1)
        {
            string encodedPasswd = PlayerPrefs.GetString("UserPass");
            // Reverses what LoginProcess stores: Base64 text is turned back into the UTF-8
            // password string. Text that is not valid Base64 makes FromBase64String throw.
            byte[] encodedDataAsBytes = System.Convert.FromBase64String(encodedPasswd);            
            string userName = PlayerPrefs.GetString("UserName");
            string decodedString = System.Text.Encoding.UTF8.GetString(encodedDataAsBytes);            
            Login(userName, decodedString);
        }
        else
        {
            OnBackButtonClick();
        }        
    }

    public void OnBackButtonClick()
    {
        m_mainWindow.Open();
        m_loginWindow.Close(false);
        m_registerWindow.Close(false);
    }

    public void UpdateLoaderDescription(string key)
    {
        string value = LanguageManager.Instance.GetTextValue(key);
        loadingIndicator.ChangeText(value, true);
    }

    public void Login(string userName, string passwd)
    {
        StartCoroutine(LoginProcess(userName, passwd));
    }

    void RegisterSuccess(string userName, string passwd)
    {
        StartCoroutine(LoginProcess(userName, passwd));
    }

    IEnumerator LoginProcess(string userName, string passwd)
    {
        //Prevent multiple login
        if (isLogin || GameData.isLoggedIn)
            yield break;

        isLogin = true;

        // Each stage passes a localization key that UpdateLoaderDescription shows on the loading
        // indicator.
        UpdateLoaderDescription("UI_request_login");
        WWWForm mForm = new WWWForm();
        mForm.AddField("name", userName);
        mForm.AddField("password", passwd);
        WWW www = new WWW(bl_LoginDataBase.Instance.GetUrl(bl_LoginDataBase.URLType.Login), mForm);
        // Suspends the coroutine until the request finishes, so text and error can be read after
        // this point.
        yield return www;
        UpdateLoaderDescription("UI_response");
        string result = www.text;
        Logger.Log(result);
        // On a transport error the main window is shown again and the guard is cleared, so the
        // player can retry.
        if (www.error != null)
        {
            Debug.LogError(www.error);
            UpdateLoaderDescription("UI_something_went_wrong");
            m_mainWindow.Open();
            isLogin = false;
        }
        else
        {
            // For a reply such as "Login Done|Ann|5|2|100|0|42|xyz", mSplit[1] is the name,
            // indexes 2–5 are parsed as integers, 6 is the id and 7 is the data. Fewer than eight
            // fields, or non-integer text at 2–5, makes the code below throw and end the
            // coroutine.
            string[] mSplit = result.Split('|');
            
            // These substring checks run independently of the split. Such replies still reach the
            // else branch below, which clears the guard.
            if (result.Contains("Password is incorrect"))
            {                
                Logger.Log("m_loginWindow", m_loginWindow);
                m_loginWindow.Open();
                m_loginWindow.Log(LanguageManager.Instance.GetTextValue("UI_login_wrong_passwd"));
            }
            if (result.Contains("does not exist"))
            {
                // Deleting the key stops Start from retrying auto-login with a name the server
                // rejected.
                PlayerPrefs.DeleteKey("KeepMeLoggedIn");
                Logger.Log("m_loginWindow", m_loginWindow);
                m_loginWindow.Log(LanguageManager.Instance.GetTextValue("UI_loging_user_dont_exists"));
                OnLoginClick();
            }

            if (mSplit[0] == "Login Done")
            {
                GameData.ClearPrefs();
                UpdateLoaderDescription("UI_logged_successfull");
                string name = mSplit[1];
                int kills = int.Parse(mSplit[2]);
                int deaths = int.Parse(mSplit[3]);
                int score = int.Parse(mSplit[4]);
                int status = int.Parse(mSplit[5]);
                string id = mSplit[6];
                string data = mSplit[7];

                // The flag comes from the login window's toggle. When it is set, the name and the
                // Base64 of the UTF-8 password are saved for Start to read back; otherwise both
                // entries are blanked.
                int val = PlayerPrefs.GetInt("KeepMeLoggedIn");
                if (val == 1)
                {
                    PlayerPrefs.SetString("UserName", userName);
                    byte[] encodedDataAsBytes = System.Text.Encoding.UTF8.GetBytes(passwd);
                    string encodedPasswd = System.Convert.ToBase64String(encodedDataAsBytes);
                    PlayerPrefs.SetString("UserPass", encodedPasswd);
                }
                else
                {
                    PlayerPrefs.SetString("UserName", string.Empty);
                    PlayerPrefs.SetString("UserPass", string.Empty);
                }

                GameData.FromOuterData(data);
                GameData.Name = name;
                // Yielding an object that is not a yield instruction makes Unity resume on the
                // next frame, so each of these yields waits one frame.
                yield return new WaitForSeconds(0.2f);
                yield return PopupController.instance;
                PopupController.instance.GetPopup<PopupConnecting>().Open();
                // Login state is set before the scene load starts, so the loaded scene sees a
                // logged-in, non-guest player.
                GameData.isLoggedIn = true;
                GameData.playingAsAGuest = false;
                GameData.ID = id;
                yield return GameController.instance;
                yield return GameController.instance.SceneHelper;
                GameController.instance.SceneHelper.LoadSceneAsync("main");
            }
            else
            {
                Debug.LogWarning(www.text);
                isLogin = false;
            }
        }
    }
}
