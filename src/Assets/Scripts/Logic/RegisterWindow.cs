/*
 * Registration window. Flag choices set GameData.Country, and the name field keeps only letters,
 * digits and spaces. Register checks that all fields and a country are filled and that both
 * passwords match, then starts RegisterProcess. RegisterProcess posts the form with a hash and, on
 * a "Done" reply, raises RegisterSuccess, which LoginController uses to log straight in.
 */
using UnityEngine;
using System.Text;
using System.Collections;
using System;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Security.Cryptography;

public class RegisterWindow : UIComponent
{
    public Action<string, string> RegisterSuccess;

    [Header("References")]
    public InputField UserInput;
    public InputField PasswordInput;
    public InputField Re_PasswordInput;
    public Text LogText;
    public Button registerButton;

    LoginController m_loginController;
    FlagChoiceComponent[] m_flagsComponents;

    /// <summary>
    /// Blocks a second RegisterProcess while one is running; it is cleared after every reply.
    /// </summary>
    bool isRegister = false;

    void Awake ()
    {
        m_loginController = GetComponentInParent<LoginController>();
        m_flagsComponents = GetComponentsInChildren<FlagChoiceComponent>();

        registerButton.onClick.AddListener(Register);
        for(int i = 0; i < m_flagsComponents.Length; i++)
        {
            m_flagsComponents[i].OnFlagChoose += OnFlagChoose;
        }

        SetListeners();
        CheckIfGuest();
	}

    void CheckIfGuest()
    {
        // The check is case-sensitive, so any stored name without the lowercase "guest" clears
        // GameData when the window wakes.
        if (!GameData.Name.Contains("guest"))
        {
            GameData.ClearData();
        }
    }

    void OnFlagChoose(FlagChoiceComponent flagComp)
    {
        for (int i = 0; i < m_flagsComponents.Length; i++)
        {
            // Only the chosen flag is switched on and sets the country; all other flags are
            // switched off, so exactly one stays selected.
            if(m_flagsComponents[i].Equals(flagComp))
            {
                m_flagsComponents[i].SwitchOn();
                GameData.Country = flagComp.country;
            }
            else
            {
                m_flagsComponents[i].SwitchOff();
            }
        }
    }

    void SetListeners()
    {
        UserInput.onValueChanged.AddListener(OnValueChange);
    }

    void OnValueChange(string value)
    {
        // Typing "ab_c!1" leaves "abc1". Filtering already filtered text changes nothing, so the
        // assignment settles after one pass.
        UserInput.text = System.Text.RegularExpressions.Regex.Replace(value, @"[^a-zA-Z0-9 ]", string.Empty);
    }

    public void Register()
    {
        if (UserInput.text != string.Empty && Re_PasswordInput.text != string.Empty && PasswordInput.text != string.Empty && GameData.Country != Country.Undefined)
        {
            // A password mismatch only logs a warning and shows nothing in LogText.
            if (PasswordInput.text == Re_PasswordInput.text)
            {
                StartCoroutine(RegisterProcess(UserInput.text, PasswordInput.text));
            }
            else
            {
                Debug.LogWarning("Password does not match");
            }
        }
        else
        {            
            // Each failed check overwrites LogText, so the last one wins. With an empty name and
            // no country, the missing-country message is shown.
            if (UserInput.text == string.Empty)
            {
                LogText.text = RichColor(SmartLocalization.LanguageManager.Instance.GetTextValue("UI_complete_all_fields"), "red");
            }
            if(PasswordInput.text == string.Empty)
            {
                LogText.text = RichColor(SmartLocalization.LanguageManager.Instance.GetTextValue("UI_complete_all_fields"), "red");
            }
            if(Re_PasswordInput.text == string.Empty)
            {
                LogText.text = RichColor(SmartLocalization.LanguageManager.Instance.GetTextValue("UI_complete_all_fields"), "red");
            }
            if (GameData.Country == Country.Undefined)
            {
                LogText.text = RichColor(SmartLocalization.LanguageManager.Instance.GetTextValue("UI_missing_country"), "red");
            }
        }
    }

    string RichColor(string text, string color)
    {
        return "<color=" + color + ">" + text + "</color>";
    }

    IEnumerator RegisterProcess(string userName, string passwd)
    {
        if (isRegister)
            yield break;

        isRegister = true;

        m_loginController.UpdateLoaderDescription("UI_registering");
        // Lowercase hex MD5 of the name, password and SecretKey joined in that order, sent as the
        // "hash" field with the form.
        string hash = Md5Sum(userName + passwd + bl_LoginDataBase.Instance.SecretKey).ToLower();

        WWWForm mForm = new WWWForm();

        mForm.AddField("name", userName);
        mForm.AddField("password", passwd);
        mForm.AddField("kills", 0);
        mForm.AddField("cc", GameData.Country.ToString().ToLower());
        mForm.AddField("deaths", 0);        
        mForm.AddField("score", GameData.Level.Value);
        mForm.AddField("data", GameData.GetRawData());
        mForm.AddField("hash", hash);
        WWW www = new WWW(bl_LoginDataBase.Instance.GetUrl(bl_LoginDataBase.URLType.Register), mForm);

        m_loginController.UpdateLoaderDescription("UI_processing");
        Debug.Log("Processing...");
        yield return www;
        m_loginController.UpdateLoaderDescription("UI_response");
        Debug.Log(string.Empty + www.text);
        // Only the exact reply "Done" counts as success; any other text, including an empty reply
        // after a request error, goes to the else branch.
        if (www.text == "Done")
        {
            GameData.Name = userName;
            if (RegisterSuccess != null)                            
                RegisterSuccess(userName, passwd);                         
        }
        else
        {
            if (www.text.Contains("A user with this name already exists"))
            {
                LogText.text =  RichColor(SmartLocalization.LanguageManager.Instance.GetTextValue("UI_user_exists"), "red");
            }

            Debug.Log(www.text);
            m_loginController.UpdateLoaderDescription("UI_something_went_wrong");
        }

        isRegister = false;
    }

    public string Md5Sum(string input)
    {
        // Use input string to calculate MD5 hash
        using MD5 md5 = new MD5CryptoServiceProvider();
        // Encoding.ASCII replaces any character outside ASCII with '?', so such passwords hash as
        // if they contained '?'.
        byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(input);
        byte[] hash = md5.ComputeHash(inputBytes);

        // Convert the byte array to hexadecimal string
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < hash.Length; i++)
        {
            // "X2" gives two uppercase hex digits per byte, so the 16-byte hash becomes 32
            // characters; the caller lowercases them.
            sb.Append(hash[i].ToString("X2"));
        }
        return sb.ToString();
    }
}
