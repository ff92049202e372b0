using DG.Tweening;
using UnityEngine;

/// <summary>
/// The lobby camera: tweens to a place and a view direction
/// </summary>
public class CameraLobby : MonoBehaviour
{
	Tween m_tween;

	public void TweenTo(Vector3 position, Vector3 forward, float duration)
	{
		if (m_tween != null)
		{
			m_tween.Kill();
		}
		Vector3 startPosition = transform.position;
		Quaternion startRotation = transform.rotation;
		Quaternion endRotation = Quaternion.LookRotation(-forward);
		float t = 0f;
		m_tween = DOTween.To(() => t, value =>
		{
			t = value;
			transform.position = Vector3.Lerp(startPosition, position, t);
			transform.rotation = Quaternion.Slerp(startRotation, endRotation, t);
		}, 1f, duration);
	}
}
