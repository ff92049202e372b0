/// <summary>
/// Popup with no content of its own; Open only animates it in.
/// </summary>
public class PopupCredits : UIPopup 
{    

    public void Open()
    {
        AnimateIn();
    }    
}
