/*
 * An InputButton whose Image fill follows a 0–1 percentage. It becomes active, and so clickable,
 * only when the fill reaches 1. SetFillPercent clamps the value, either tweens or sets the fill,
 * and plays a punch-scale animation when the fill becomes full.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class InputButtonFilled : InputButton {
    #region Fields and Properties
    
	public bool active;
    private float m_percent;
    public bool animateOnFill = true;

    #endregion

    #region Methods
    #region SpecialMethods
    public void AddFillPercent(float percent) {
		// Once full, further additions are ignored, so the punch animation is not replayed.
		if (m_percent == 1.0f)
			return;
		
		SetFillPercent (m_percent + percent);
	}

	public void SetFillPercent(float val, float duration = 0.2f, bool immidiate = false) {

		m_percent = val;
		
        // Only the upper bound is clamped; a negative value passes through unchanged.
        if (m_percent > 1) {
			m_percent = 1;
        }
		
        active = (m_percent >= 1f) ? true : false;

        if (immidiate) {
            Image.fillAmount = m_percent;
        }
        else {
            // Stops the previous fill tween so calls in quick succession do not fight over
            // fillAmount.
            Image.DOKill();
            Image.DOFillAmount(m_percent, duration);
        }

		  
        if (m_percent >= 1 && animateOnFill) {
            Animate();
		}
	}

	void Animate() {                      
        transform.DOKill();
        // Resetting the scale first keeps an interrupted punch from leaving the button at the
        // wrong size.
        transform.localScale = new Vector3(1, 1, 1);
        transform.DOPunchScale(new Vector3(1, 1, 1), 0.2f, 10, 1);

	}
    #endregion
    public override void OnPointerClick (PointerEventData eventData) {
		if (active) {
			base.OnPointerClick (eventData);
		}
	}
    #endregion

}
