/*
 * Works as a floating virtual stick: a press moves the base and stick under the pointer, then each
 * frame Update passes the held pointer's position to TweakControl, which sets the stick and
 * CurrentAxisValues. Releasing that same pointer recentres the base in the parent rect, hides the
 * stick and zeroes the axes. Only one pointer is tracked at a time.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;

public class InputJoystick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
	
	public RectTransform stickTransform;	
	public RectTransform baseTransform;

	[SerializeField]
	private float m_dragRadius = 140.0f;

	private PointerEventData m_pointer;
	private Vector2 m_currentAxisValues = Vector2.zero;

	public Vector2 CurrentAxisValues { get { return m_currentAxisValues; } }

	private void Start() {
		ResetControlState();
	}

	protected void Update() {
		if (m_pointer != null) {
			TweakControl(m_pointer.position);
		}
	}

	/// <summary>
	/// Axis values stay inside the unit circle. With radius 140, a touch 70 px right of the base
	/// gives (0.5, 0), and one 280 px right pins the stick at 140 px and gives (1, 0).
	/// </summary>
	protected void TweakControl(Vector2 touchPosition) {
		var basePos = new Vector2(baseTransform.position.x, baseTransform.position.y);
		var dir = touchPosition - basePos;
		if (dir.sqrMagnitude > m_dragRadius * m_dragRadius) {
			dir.Normalize();
			stickTransform.position = basePos + dir * m_dragRadius;
		} else {
			stickTransform.position = touchPosition;
			dir /= m_dragRadius;
		}
		m_currentAxisValues = dir;
	}

	protected virtual void ResetControlState() {
		m_pointer = null;
		baseTransform.gameObject.SetActive(true);
		baseTransform.anchoredPosition = new Vector2((transform.parent as RectTransform).rect.width * 0.5f, (transform.parent as RectTransform).rect.height * 0.5f);
		stickTransform.gameObject.SetActive(false);
		m_currentAxisValues = Vector2.zero;
	}

	public void OnPointerDown(PointerEventData eventData) {
		// A second finger is ignored while one is held.
		if (m_pointer != null) { return; }
		m_pointer = eventData;
		baseTransform.gameObject.SetActive(true);
		stickTransform.gameObject.SetActive(true);
		baseTransform.position = stickTransform.position = m_pointer.position;
	}

	public void OnPointerUp(PointerEventData eventData) {
		if (eventData != m_pointer) { return; }
		ResetControlState();
	}
}
