/*
 * Popup with an optional description and a confirm button. Open sets the text, attaches a confirm
 * handler that runs the callback and then closes, and animates in. Close removes every confirm
 * listener and animates out.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Popup : UIPopup 
{
	[SerializeField] Text textfield;
    [SerializeField] Button confirmButton;    

    public void Open(string description = "", System.Action callbackOnConfirm = null)
    {
        if (confirmButton != null)
        {
            // A listener is added on each Open, and Close's RemoveAllListeners discards it.
            confirmButton.onClick.AddListener(() => OnConfirmButton(callbackOnConfirm));
        }

        if (textfield != null)
        {
            textfield.text = description;
        }

        AnimateIn();
    }    

    void OnConfirmButton(System.Action callbackOnConfirm)
    {
        if (callbackOnConfirm != null)
        {
            callbackOnConfirm();
        }

        Close();
    }

    public void Close()
    {
        confirmButton.onClick.RemoveAllListeners();
        AnimateOut();
    }    
}
