/*
 * On click, stores the language name in lowercase under the "Language" player pref and switches
 * SmartLocalization to it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using SmartLocalization;
using System;

[RequireComponent(typeof(Image))]
public class LanguageButton : MonoBehaviour, IPointerClickHandler {

    public Language lang;
    
    public void OnPointerClick(PointerEventData eventData) {
        string newLang = lang.ToString().ToLower();
        PlayerPrefs.SetString("Language", newLang);
        LanguageManager.Instance.ChangeLanguage(newLang);
    }
}
