/*
 * Wraps a child Slider as a bar. Max and Value forward to the slider, and any value change,
 * tweened or direct, runs OnValueChanged to refresh the inner text. Awake finds the slider, so Max
 * and Value fail before it runs.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class BarComponent : MonoBehaviour {
	
	protected Slider m_slider;
	public Text outerTextField;
	public Text innerTextField;
	public bool animate;
	public bool showMaxInTextField = true;

	public float Max {
		get { return m_slider.maxValue; }
		set { m_slider.maxValue = value; }
	}

	public float Value {
		get { return m_slider.value; }
		set {
			if(animate) {
				transform.DOKill();
				transform.localScale = new Vector3(1, 1, 1);
				Vector3 tweenScale = new Vector3(1, 1, 1);
				transform.DOPunchScale(tweenScale, 0.3f, 10, 1);
				// Value reads the in-between value until this 0.2 s tween ends.
				DOTween.To(() => m_slider.value, (float val) => { m_slider.value = val; }, value, 0.2f);
			} else {
				m_slider.value = value;
			}
		}
	}

	public string OuterText {
		set {
			if(outerTextField != null) {
				outerTextField.text = value;
			}
		}
	}

	protected virtual void Awake() {
		Init();
	}

	protected virtual void Init() {
		m_slider = GetComponentInChildren<Slider>();
		m_slider.onValueChanged.AddListener(OnValueChanged);
	}

	protected virtual void OnValueChanged(float value) {
		if(innerTextField != null) {
			string begin = ((int)value).ToString();
			// For example, value 37.8 of max 100 shows "37 / 100".
			string end = showMaxInTextField ? begin + " / " +  m_slider.maxValue.ToString() : begin ;
			innerTextField.text = end;
		}
	}


}
