/*
 * Login form window. Its toggle writes KeepMeLoggedIn to PlayerPrefs, and its button calls Login.
 * Login raises LoginRequest with the name and password only when both fields are non-empty;
 * otherwise it shows a localized red message.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoginWindow : UIComponent
{
    public System.Action<string, string> LoginRequest;

    [Header("References")]
    public Toggle mToggle;
    public InputField m_UserInput;
    public InputField m_PassInput;
    public Text LogText;
    public Button loginButton;

    LoginController m_loginController;

	void Awake ()
    {
        m_loginController = GetComponentInParent<LoginController>();
        // The value is set before the listener is attached, so this reset does not overwrite a
        // saved KeepMeLoggedIn value.
        mToggle.isOn = false;
        LogText.text = string.Empty;
        SetListeneres();
    }

    void SetListeneres()
    {
        mToggle.onValueChanged.AddListener(OnToggleValueChanged);
        loginButton.onClick.AddListener(Login);
    }

    void OnDestroy()
    {
        mToggle.onValueChanged.RemoveListener(OnToggleValueChanged);
        loginButton.onClick.RemoveListener(Login);
    }

    void OnToggleValueChanged(bool value)
    {
        // LoginController reads this value at Start for auto-login, and after a successful login
        // to decide whether to keep the credentials.
        PlayerPrefs.SetInt("KeepMeLoggedIn", value ? 1 : 0);
    }

    public void Login()
    {
        LogText.text = string.Empty; 
        if (m_UserInput.text != string.Empty && m_PassInput.text != string.Empty)
        {
            if (LoginRequest != null)
                LoginRequest(m_UserInput.text, m_PassInput.text);                          
        }
        else
        {
            // Each empty field gets its own warning, but only the one localized message is shown.
            if (m_UserInput.text == string.Empty)
            {
                Logger.LogWarning("User Name is Empty");
            }
            if (m_PassInput.text == string.Empty)
            {
                Logger.LogWarning("Password is Empty");
            }
            var value = SmartLocalization.LanguageManager.Instance.GetTextValue("UI_complete_all_fields");
            Log(value);
        }
    }

    public void Log(string text)
    {
        // Log("Wrong") shows "<color=red>Wrong</color>", which a Text renders in red when rich
        // text is enabled.
        LogText.text = RichColor(text, "red");
    }

    string RichColor(string text, string color)
    {
        return "<color=" + color + ">" + text + "</color>";
    }
}
