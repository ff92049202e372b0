/*
 * Tweens a child image's alpha to a target and ignores time scale, so the fade runs while paused.
 * A new fade kills the running one, and a fade to zero hides the image when done.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Fader : MonoBehaviour {

	private Image background;
	private Tween t;

	public void Fade(float value, float duration = 0.2f) {
		if(background == null) {
			background = GetComponentInChildren<Image>(true);
		}
		
		background.gameObject.SetActive(true);

		if(t != null) {
			t.Kill();
		}

		t = DOTween.ToAlpha(()=>background.color, (Color col)=>{background.color=col;}, value, duration)
			.SetUpdate(true);
		
		if(value == 0) {
			t.OnComplete(()=>{background.gameObject.SetActive(false);});
		}
	}

}
