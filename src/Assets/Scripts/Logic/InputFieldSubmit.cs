/*
 * Input field that raises OnDoneEdit when the field submits, and on frames where its touch-screen
 * keyboard reports done without having been cancelled.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

public class InputFieldSubmit : InputField 
{
    public Action OnDoneEdit;

    public override void OnSubmit(BaseEventData eventData)
    {
        if (OnDoneEdit != null)
        {
            OnDoneEdit();
        }

        base.OnSubmit(eventData);
    }

    void Update()
    {
        if (m_Keyboard != null && m_Keyboard.done && m_Keyboard.wasCanceled == false)
        {
            if (OnDoneEdit != null)
            {
                OnDoneEdit();
            }
        }
    }
}
