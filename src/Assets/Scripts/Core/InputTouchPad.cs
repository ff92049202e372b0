/*
 * Turns clicks into OnSingleTap events and ignores clicks within timeToRecover seconds of the last
 * raised one.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;
using UnityEngine.UI;

public class InputTouchPad : MonoBehaviour, IPointerClickHandler {

	public event Action OnSingleTap;

	private Image img;
	protected float currentTime;

	public float timeToRecover = 0.5f;

	void Awake() {
		img = GetComponent<Image>();
	}

	void Start() {
		currentTime = timeToRecover;
	}
	
	void Update () {
		currentTime += Time.deltaTime;
	}

	public void OnPointerClick(PointerEventData eventData) {
		// With no subscriber the timer is clamped but not reset, so the next click passes this
		// test again.
		if(currentTime > timeToRecover) {
			currentTime = timeToRecover;

			if(OnSingleTap != null) {
				OnSingleTap();
				currentTime = 0;
			}
		}
	}

}
