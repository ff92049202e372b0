/*
 * Catches touches over the screen and holds each press until it lasts longer than the 0.2 s tap
 * window or moves more than 5 px in a frame. Only then is the press handed to the child joystick,
 * while every release goes straight to it. A click within the window of the previous one counts as
 * a double tap, raised for the left or right half of the surface.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;
using UnityEngine.UI;

public class InputSurface : MonoBehaviour, IPointerDownHandler, IPointerClickHandler, IPointerUpHandler {

	public Action OnDoubleTapLeft;
	public Action OnDoubleTapRight;

	private Image surface;
	private Canvas canvas;
	private InputJoystick joystick;
	public InputJoystick Joystick { get { return joystick; } }

	private float m_currentTapTime;
	private float m_tapWindow = 0.2f;
	private int taps;

	private bool m_isDown;
	private float m_downTime;
	private PointerEventData m_eventData;

	void Awake () {
		surface = GetComponent<Image>();
		joystick = GetComponentInChildren<InputJoystick>();
		canvas = transform.root.GetComponent<Canvas>();
	}

	void Update () {
		if(m_isDown) {
			m_downTime += Time.deltaTime;
		} else {
			m_downTime = 0;
		}

		// && binds tighter than ||, so both tests need m_isDown. The joystick ignores the repeated
		// calls once it holds a pointer.
		if(m_isDown && m_downTime > m_tapWindow || m_isDown && m_eventData.delta.magnitude > 5) {
			joystick.OnPointerDown(m_eventData);
		}
	}

	public void OnDestroy() {
		OnDoubleTapLeft = OnDoubleTapRight = null;
	}

	public void OnPointerDown(PointerEventData eventData) {
		m_isDown = true;
		m_eventData = eventData;
	}

	public void OnPointerUp(PointerEventData eventData) {
		m_eventData = null;
		m_isDown = false;

		joystick.OnPointerUp(eventData);
	}

	public void OnPointerClick(PointerEventData eventData) {
		if (Time.time - m_currentTapTime < m_tapWindow) {
			taps++;
		} else {
			taps = 1;	
		}

		if (taps == 2) {
			// The rect width is in canvas units, so it is scaled to screen pixels to compare with
			// the pointer position.
			float width = surface.rectTransform.rect.width * canvas.scaleFactor;
			if(eventData.position.x <= width*0.5f) {
				if(OnDoubleTapLeft != null) { OnDoubleTapLeft(); }
			} else {
				if(OnDoubleTapRight != null) { OnDoubleTapRight(); }				
			}
		}
		m_currentTapTime = Time.time;
	}
}
