/*
 * Shows GameData cash with thousands separators and shakes on every coin change event. It
 * subscribes in Awake and unsubscribes on destroy.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CashIndicator : MonoBehaviour {

	public Text quantity;

	void Awake () {
		GameData.OnCoinsChange += OnCoinsChange;
	}

	void OnDestroy () {
		GameData.OnCoinsChange -= OnCoinsChange;
	}

	void Start() {
		OnCoinsChange(GameData.Cash.Value);
	}
	
	void OnCoinsChange(int value) {
		transform.DOKill();
		transform.localScale = new Vector3(1, 1, 1);
		transform.DOShakeScale(0.2f, 0.2f, 5, 0, true);
		quantity.text = value.ToString("N0");
	}
}
