/*
 * Plays the assigned clip as a sound effect on click. Without a clip, clicking does nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonSound : MonoBehaviour, IPointerClickHandler {

	public AudioClip clip;

	public void OnPointerClick(PointerEventData eventData) {
		if(clip == null) {
			return;
		}
		GameController.instance.AudioController.PlaySfx(clip);
	}

}
