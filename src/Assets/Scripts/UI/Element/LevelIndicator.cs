/*
 * Experience bar showing progress within the current level, with the level number as outer text.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LevelIndicator : BarComponent {
	
	void Start () {
		GameData.OnLevelChange += OnLevelChange;
		GameData.OnExpChange += OnExpChange;
		OnExpChange(GameData.Experience.Value);
		OnLevelChange(GameData.Level.Value);
	}

	void OnDestroy () {
		GameData.OnLevelChange -= OnLevelChange;
		GameData.OnExpChange -= OnExpChange;
	}

	void OnExpChange(int value) {
		int level = GameData.Level.Value;

		if(level == 1) {			
			Max = GameData.GetExpForLevel(level);
			Value = value;
		} else {
			// Above level 1 the bar spans only this level's band. If levels 1 and 2 need 100 and
			// 250, then 180 experience at level 2 shows 80 of 150.
			Max = GameData.GetExpForLevel(level) - GameData.GetExpForLevel(level-1);
			Value = GameData.Experience.Value - GameData.GetExpForLevel(level-1);
		}

		OnLevelChange(level);
	}

	void OnLevelChange(int value) {
		Logger.Log("OnLevelChange");
		outerTextField.text = value.ToString("N0");
	}
}
