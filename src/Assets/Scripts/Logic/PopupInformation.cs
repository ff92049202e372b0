/*
 * Popup that writes the given text into its description field, then animates in.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupInformation : UIPopup 
{
	public Text description;

    public void Open(string description)
    {
        this.description.text = description;
        AnimateIn();
    }
}
