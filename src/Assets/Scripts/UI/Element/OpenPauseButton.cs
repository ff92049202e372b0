/*
 * Overrides Button's click handling entirely to open the pause popup instead.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class OpenPauseButton : Button {
    public override void OnPointerClick(PointerEventData eventData) {
        PopupController.instance.GetPopup<PopupPause>().Open();
    }
}
