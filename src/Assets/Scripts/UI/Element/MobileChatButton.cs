/*
 * Opens the on-screen keyboard on click and polls it each frame. Once typing is done, it passes
 * the text to OnWriteEnd a single time; a cancelled entry is not passed on.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class MobileChatButton : MonoBehaviour, IPointerClickHandler {

	public Action<string> OnWriteEnd;

	private TouchScreenKeyboard m_keyboard;

	public void OnPointerClick(PointerEventData eventData) {
		m_keyboard = TouchScreenKeyboard.Open(string.Empty);
	}

	void Update () {
		if(m_keyboard != null && m_keyboard.done && !m_keyboard.wasCanceled) {
			string text = m_keyboard.text;

			if(OnWriteEnd != null) {
				OnWriteEnd(text);
			}

			m_keyboard = null;
		}
	}
}
