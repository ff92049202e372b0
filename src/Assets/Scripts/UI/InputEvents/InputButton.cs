/*
 * A UI button that turns pointer down, click and up into the OnButtonPressed, OnClick and
 * OnButtonUp actions. The Image is fetched lazily and cached on first access. The handlers are
 * virtual so subclasses can gate them, and OnDestroy clears all three actions.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InputButton : MonoBehaviour, IPointerDownHandler, IPointerClickHandler, IPointerUpHandler {

    private Image m_image;
    public Image Image {
        get {
            if (m_image == null) {
                m_image = GetComponent<Image>();
            }
            return m_image;
        }
    }

    public System.Action OnClick;
	public System.Action OnButtonPressed;
    public System.Action OnButtonUp;

    public virtual void OnPointerClick(PointerEventData eventData) {        
        if (OnClick != null) {
            OnClick();
        }
    }

	public virtual void OnPointerDown(PointerEventData eventData) {
        if (OnButtonPressed != null) {
            OnButtonPressed();
        }
    }   

    public virtual void OnPointerUp(PointerEventData eventData) {
        if (OnButtonUp != null) {
            OnButtonUp();
        }
    }

    void OnDestroy() {
        // Clearing the actions drops references to the subscribers once the button is gone.
        OnClick = OnButtonPressed = OnButtonUp = null;
    }
}
