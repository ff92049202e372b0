/*
 * Keeps three UI toggles, the saved "Quality" PlayerPrefs entry and Unity's QualitySettings in
 * step. Awake wires each toggle to SetGraphics, then switches on the toggle for the saved level.
 * Turning a toggle on applies that index through QualitySettings.SetQualityLevel, saves it and
 * raises OnGraphicsChange; turning one off changes nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public enum GraphicsLevel{
	Low = 0,
	Medium = 1,
	High = 2,
}

/// <summary>
/// Tinker with this for graphics
/// </summary>
public class GraphicsSettings : MonoBehaviour 
{
	/// <summary>
	/// Static, so subscribers get the level from whichever instance changed it, and only after it
	/// has been saved.
	/// </summary>
	public static Action<GraphicsLevel> OnGraphicsChange = null; 
	public Toggle lowGraphicsToggle;
	public Toggle mediumGraphicsToggle;
	public Toggle highGraphicsToggle;

	/// <summary>
	/// Reads PlayerPrefs on every access, and the first read stores Medium when no value exists
	/// yet.
	/// </summary>
	public static GraphicsLevel GraphicsLevel
	{
		get
		{
			return LoadState();
		}
	}

	private void Awake()
	{
		lowGraphicsToggle.onValueChanged.AddListener( (value) =>{ SetGraphics(GraphicsLevel.Low, value); } );
		mediumGraphicsToggle.onValueChanged.AddListener( (value) => { SetGraphics(GraphicsLevel.Medium, value); } );
		highGraphicsToggle.onValueChanged.AddListener( (value) => { SetGraphics(GraphicsLevel.High, value); } );

		// When an assignment below changes a toggle's value, Unity fires onValueChanged, so the
		// listeners added above apply the saved level through SetGraphics.
		GraphicsLevel level = LoadState();
		switch (level) 
		{
		case GraphicsLevel.Low: 
			lowGraphicsToggle.isOn = true;
			mediumGraphicsToggle.isOn = false;
			highGraphicsToggle.isOn = false;
			break;
		case GraphicsLevel.Medium: 
			lowGraphicsToggle.isOn = false;
			mediumGraphicsToggle.isOn = true;
			highGraphicsToggle.isOn = false;
			break;
		case GraphicsLevel.High: 
			lowGraphicsToggle.isOn = false;
			mediumGraphicsToggle.isOn = false;
			highGraphicsToggle.isOn = true;
			break;
		}
	}

	static GraphicsLevel LoadState(){
		if (!PlayerPrefs.HasKey ("Quality")) {
			PlayerPrefs.SetInt ("Quality", (int)GraphicsLevel.Medium);
		}
		return (GraphicsLevel)PlayerPrefs.GetInt ("Quality");
	}

	void SaveState(GraphicsLevel level){
		PlayerPrefs.SetInt ("Quality", (int)level);
	}
	
	void SetGraphics(GraphicsLevel level, bool state){
		// Calls with false come from a toggle being switched off, so only a toggle turning on
		// changes the quality level.
		if (!state) {
			return;
		}
		switch (level) 
		{
		case GraphicsLevel.Low: 
			QualitySettings.SetQualityLevel((int)GraphicsLevel.Low);
			break;
		case GraphicsLevel.Medium: 
			QualitySettings.SetQualityLevel((int)GraphicsLevel.Medium);
			break;
		case GraphicsLevel.High: 
			QualitySettings.SetQualityLevel((int)GraphicsLevel.High);
			break;
		}
		SaveState (level);
		if (OnGraphicsChange != null) {
			OnGraphicsChange (level);
		}
	}
}
