/*
 * Settings popup that opens with the base animation and can open the credits popup through
 * PopupController.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupSettings : UIPopup
{
    public void Open()
    {
        AnimateIn();
    }
    
    private void LeaveGame()
    {
        Application.Quit();
    }
    
    public void OpenCredits()
    {
        MonoSingleton<PopupController>.instance.GetPopup<PopupCredits>().Open();
    }
}
