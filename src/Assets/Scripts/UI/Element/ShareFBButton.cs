/*
 * On click, asks the game controller's Facebook helper to share a link.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Facebook.Unity;

public class ShareFBButton : MonoBehaviour, IPointerClickHandler {
    public void OnPointerClick(PointerEventData eventData) {
        GameController.instance.FacebookHelper.ShareLink();
    }
}
