/*
 * On click, opens the yes/no popup with the localised exit question and Application.Quit as its
 * callback.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ExitButton : MonoBehaviour, IPointerClickHandler {

	public void OnPointerClick(PointerEventData eventData) {
		PopupController.instance.GetPopup<PopupYesNo>().Open(SmartLocalization.LanguageManager.Instance.GetTextValue("UI_exit_question"), delegate { Application.Quit(); });
	}

}
