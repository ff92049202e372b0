/*
 * Toggles the audio controller's sound-effect flag on click and shows it as image alpha: fully
 * opaque when on, half transparent when off. Start applies the same alpha so the button matches
 * the current setting.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class SFXButton : MonoBehaviour, IPointerClickHandler {

	private Image m_img;

	public Image Image {
		get {
			if(m_img == null) {
				m_img = GetComponent<Image>();
			}
			return m_img;
		}
	}

	void Start() {
		Color color = Color.white;
		color.a = GameController.instance.AudioController.SfxVolume ? 1 : 0.5f;
		Image.color = color;
	}

	public void OnPointerClick(PointerEventData eventData) {
		GameController.instance.AudioController.SfxVolume = !GameController.instance.AudioController.SfxVolume;
		Color color = Color.white;
		color.a = GameController.instance.AudioController.SfxVolume ? 1 : 0.5f;
		Image.color = color;		
	}
}
