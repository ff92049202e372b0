/*
 * Fills the sibling Text with the localized value for key at Start. It does so again on every
 * language change that happens while the component is enabled.
 */
using UnityEngine;
using SmartLocalization;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class LocalizationComponent : MonoBehaviour {
	Text m_textField;
	LanguageManager m_language;
	public string key;

	void Awake()
	{
		m_textField = GetComponent<Text>();
		m_language = LanguageManager.Instance;
	}

	void Start ()
	{
		m_textField.text = m_language.GetTextValue(key);
	}

	void OnEnable()
	{
		// Awake runs before OnEnable, so m_language is already set when the handler is attached
		// here.
		m_language.OnChangeLanguage += OnLanguageChange;
	}

	void OnDisable()
	{
		m_language.OnChangeLanguage -= OnLanguageChange;
	}

	void OnLanguageChange(LanguageManager thisLanguageManager)
	{
		m_textField.text = m_language.GetTextValue(key);
	}
}
