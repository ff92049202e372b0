/*
 * Singleton that owns every UIPopup below it. Init finds the popups, including inactive ones,
 * closes each with true and subscribes to their open and close events. Those events call the
 * shared fader with 0.8 when a popup opens and 0 when one closes, both with 0.2. GetPopup looks a
 * popup up by its exact type.
 */
using UnityEngine;

public class PopupController : MonoSingleton<PopupController>
{
    Fader m_fader;
    UIPopup[] m_popups;

    public Fader Fader
    {
        get
        {
            return m_fader;
        }
    }

    public override void Init()
    {
        m_fader = GetComponentInChildren<Fader>(true);
        SetPopups();
    }

    void SetPopups()
    {
        m_popups = GetComponentsInChildren<UIPopup>(true);
        for(int i = 0; i < m_popups.Length; i++)
        {
            m_popups[i].OnOpening += OnPopupOpening;
            m_popups[i].OnClosing += OnPopupClosing;
            m_popups[i].Close(true);
        }
    }

    public T GetPopup<T>()
        where T : UIPopup
    {
        for(int i = 0; i < m_popups.Length; i++)
        {
            // The type must match exactly, so a subclass of T is not returned. The first match
            // wins, and null comes back when there is none.
            if(m_popups[i].GetType() == typeof(T))
            {
                return m_popups[i] as T;
            }
        }
        return null;
    }

    public void CloseAll()
    {
        for(int i = 0; i < m_popups.Length; i++)
        {
            // Only popups that are active and interactable are closed. The cast routes Popup
            // instances to Popup.Close, which also clears their confirm listeners.
            if (m_popups[i].gameObject.activeSelf && m_popups[i].Canvas.interactable)
            {
                if (m_popups[i] is Popup) ((Popup)m_popups[i]).Close();
                else m_popups[i].Close();
            }
        }
    }

    void OnPopupOpening()
    {
        m_fader.Fade(0.8f, 0.2f);
    }

    void OnPopupClosing()
    {
        m_fader.Fade(0f, 0.2f);
    }
}
