/// <summary>
/// Popup with no content of its own; Open only animates it in.
/// </summary>
public class PopupConnecting : UIPopup
{
    public void Open () 
	{
       AnimateIn();
	}    
}
