/*
 * A bar whose fill colour is lerped from minColor when empty to maxColor when full, always opaque,
 * after each value change. Start sets the half-way colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthIndicator : BarComponent {

	public Color maxColor;
	public Color middleColor;
	public Color minColor;

	public Image background;
	public Image fill;

	void Start () {
		SetFillColor(0.5f);
	}

	protected override void OnValueChanged(float value) {
		base.OnValueChanged(value);
		float percent = m_slider.value / m_slider.maxValue;
		SetFillColor(percent);
	}

	private void SetFillColor(float percent) {
		Color newColor = Color.Lerp(minColor, maxColor, percent);
		newColor.a = 1; 
		fill.color = newColor;
	}
}
