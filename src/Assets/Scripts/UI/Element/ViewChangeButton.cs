/*
 * On click, raises OnButtonClick with the configured view name if anyone is subscribed.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class ViewChangeButton : MonoBehaviour, IPointerClickHandler {

	public Action<ViewName> OnButtonClick;

	public ViewName viewToChange;

	public void OnPointerClick(PointerEventData eventData) {
		if (OnButtonClick != null) {
			OnButtonClick(viewToChange);
		}
	}
}
