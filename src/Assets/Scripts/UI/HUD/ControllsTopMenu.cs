/*
 * Wires two HUD buttons in Start: exit disconnects through the game controller, and settings opens
 * the settings popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControllsTopMenu : MonoBehaviour {
    public Button exitButton;
    public Button settingsButton;
    
    void Start () {
        exitButton.onClick.AddListener(OnExitClick);
        settingsButton.onClick.AddListener(OnSettingsClick);
    }

    void OnExitClick() {
        GameController.instance.Disconnect();
    }

    void OnSettingsClick() {
        PopupController.instance.GetPopup<PopupSettings>().Open();
    }
}
