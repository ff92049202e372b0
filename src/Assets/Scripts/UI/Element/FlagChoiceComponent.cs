/*
 * A flag button for choosing a country. Awake finds the child images named "Outline" and "Flag",
 * hides the outline at once, and shows it when GameData.Country already matches. A click raises
 * OnFlagChoose with this component, and SwitchOn and SwitchOff fade the outline in and out.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class FlagChoiceComponent : MonoBehaviour {
    
    public string FlagName { get { return country.ToString(); } }

	public Action<FlagChoiceComponent> OnFlagChoose;

    public Country country;

    Button m_btn;
    Image m_flag;
    Image m_outline;

    void Awake() {
        m_btn = GetComponent<Button>();
        m_btn.onClick.AddListener(onButtonClick);

        Image[] components = GetComponentsInChildren<Image>();

        foreach (Image item in components) {
            if(item.name == "Outline") {
                m_outline = item;
            }

            if(item.name == "Flag") {
                m_flag = item;
            }
        }

        // Needs a child named "Outline"; without one this throws.
        m_outline.CrossFadeAlpha(0, 0, true);
        if(GameData.Country == country) {
            SwitchOn();
        }
    }

    public void SwitchOff() {
        m_outline.CrossFadeAlpha(0, 0.3f, true);
    }

    public void SwitchOn() {
        m_outline.CrossFadeAlpha(1, 0.3f, true);
    }

    private void onButtonClick() {
        if(OnFlagChoose != null) {
            OnFlagChoose(this);
        }
    }
}
