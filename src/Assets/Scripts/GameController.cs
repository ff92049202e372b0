/*
 * A singleton hub that other scripts reach through MonoSingleton<GameController>.instance. Init
 * pulls Connection, SceneHelper, ConnectionUtils, SoundController, StoreHelper and FacebookHelper
 * from the same GameObject and exposes them through getters. It also subscribes to Connection's
 * static connect and disconnect actions. Start applies the saved or device language and sets
 * isInitialized. Connect and Disconnect forward to Connection, and a disconnect clears the static
 * listeners in InputEvents.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameController : MonoSingleton<GameController> {

    public static bool isInitialized;


    Connection connection;

    SceneHelper m_sceneHelper;
    ConnectionUtils m_connectionUtils;
    SoundController m_audioController;
    FacebookHelper m_facebookHelper;
    StoreHelper m_store;

    /// <summary>
    /// Callers add and read entries through PhotonViews; PhotonView(id) searches this list.
    /// </summary>
    List<PhotonView> m_photonViews = new List<PhotonView>();
    public List<PhotonView> PhotonViews {
        get {
            return m_photonViews;
        }
    }


    #region PhotonView extended method
    /// <summary>
    /// A linear search that skips null or destroyed entries and returns the first view with a
    /// matching viewID, or null if none matches.
    /// </summary>
    public PhotonView PhotonView(int id) {

        for (int i = 0; i < m_photonViews.Count; i++) {
            if (PhotonViews[i] != null && PhotonViews[i].viewID == id) {
                return PhotonViews[i];
            }
        }

        return null;
    }

    #endregion

    #region Component getters

    public SceneHelper SceneHelper {
        get {
            return m_sceneHelper;
        }
    }

    public SoundController AudioController {
        get {
            return m_audioController;
        }
    }

    public ConnectionUtils ConnectionUtils {
        get {
            return m_connectionUtils;
        }
    } 

    public FacebookHelper FacebookHelper {
        get {
            return m_facebookHelper;
        }
    }

    public StoreHelper Store {
        get {
            return m_store;
        }
    }
    #endregion

    /// <summary>
    /// Each component must sit on this same GameObject; a missing one leaves its getter returning
    /// null.
    /// </summary>
    public override void Init() {

        connection = GetComponent<Connection>();
		Connection.OnConnect += OnConnect;
		Connection.OnDisconnect += OnDisconnect;
        m_sceneHelper = GetComponent<SceneHelper>();
        m_connectionUtils = GetComponent<ConnectionUtils>();
        m_audioController = GetComponent<SoundController>();
        m_store = GetComponent<StoreHelper>();
        m_facebookHelper = GetComponent<FacebookHelper>();        

        // Debug builds keep the screen awake, while release builds follow the system sleep
        // setting.
        Screen.sleepTimeout = (Debug.isDebugBuild) ? SleepTimeout.NeverSleep : SleepTimeout.SystemSetting;

    }

    void Start() {        

        SetLanguage();

        // Initializer also sets this flag once it has created the controller prefab.
        isInitialized = true;

    }

    void SetLanguage() {
        if (!SmartLocalization.LanguageManager.HasInstance) {

        }
        // Keeps the language manager alive across scene loads.
        SmartLocalization.LanguageManager.SetDontDestroyOnLoad();

        //get the language code of the device
        string langCode = SmartLocalization.LanguageManager.Instance.GetDeviceCultureIfSupported().languageCode;

        SmartLocalization.SmartCultureInfo smartCultureInfo = SmartLocalization.LanguageManager.Instance.GetCultureInfo(langCode);

        //set the playerprefs language if not done before
        if (!PlayerPrefs.HasKey("Language"))
            PlayerPrefs.SetString("Language", (smartCultureInfo == null) ? SmartLocalization.LanguageManager.Instance.defaultLanguage : langCode);

        //load language code from playerprefs
        langCode = PlayerPrefs.GetString("Language");

        //get the smart culture info for the loaded code
        smartCultureInfo = SmartLocalization.LanguageManager.Instance.GetCultureInfo(langCode);
        //change the language to the smartCultureInfo

        SmartLocalization.LanguageManager.Instance.ChangeLanguage(smartCultureInfo);
    }

	void OnConnect() {

	}

	/// <summary>
	/// Clearing the input actions on disconnect stops handlers subscribed during a match from
	/// firing after the player leaves.
	/// </summary>
	void OnDisconnect() {
        InputEvents.ClearAllListeners();
	}

    public void Connect() {
        connection.Connect();
    }

    public void Disconnect() {
        connection.Disconnect();
    }


}
