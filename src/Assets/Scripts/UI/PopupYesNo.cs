/*
 * Confirmation popup that shows a message and runs an optional callback only when yes is pressed.
 */
using System;
using UnityEngine.UI;

public class PopupYesNo : UIPopup
{
    public Text description;
    public Button yesButton;

    private Action m_callback;

    public void Start()
    {
        yesButton.onClick.AddListener(OnYesClick);
    }

    public void Open(string description, Action callback = null)
    {
        this.description.text = description;
        m_callback = callback;
        AnimateIn();
    }

    private void OnYesClick()
    {
        if (m_callback != null)
        {
            m_callback();
        }

        // Cleared after use so that a later Open without a callback cannot run it again.
        m_callback = null;
        Close();
    }
}
