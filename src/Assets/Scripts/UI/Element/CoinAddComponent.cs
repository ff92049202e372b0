/*
 * Pops up a "$" amount above a world position. Open shows it, spins the icon, and fades it out
 * over 3 s after a 0.2 s delay, then hides it. While the stored position is non-zero, Update
 * drifts that position upward and moves the element to its screen point.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasGroup))]
public class CoinAddComponent : MonoBehaviour {
    private CanvasGroup m_canvas;
    private Image m_icon;
    private Text m_quantiy;

    private float m_tweenTime = 3f;
    private Vector3 m_enemyPos = Vector3.zero;
    private float heightToTween = 1f;

    public void Open(Vector3 enemyPos, int value) {
        gameObject.SetActive(true);
        if (m_canvas == null) {
            m_canvas = GetComponent<CanvasGroup>();
            m_icon = GetComponentInChildren<Image>();
            m_quantiy = GetComponentInChildren<Text>();
        }
        m_canvas.alpha = 1;
        m_enemyPos = enemyPos;
        m_quantiy.text = value.ToString() + " $";
        m_icon.transform.DOBlendableLocalRotateBy(new Vector3(0, 800, 0), m_tweenTime, RotateMode.FastBeyond360);
        m_canvas.DOFade(0, m_tweenTime).OnComplete(() => {
            m_enemyPos = Vector3.zero;
            gameObject.SetActive(false);
        }).SetDelay(0.2f);
    }

    void Update() {
        // Vector3.zero doubles as the inactive mark, so a position exactly at the origin is never
        // followed.
        if (m_enemyPos == Vector3.zero) {
            return;
        }
        m_enemyPos = Vector3.Lerp(m_enemyPos, m_enemyPos + new Vector3(0, heightToTween, 0), Time.deltaTime);
        transform.position = Camera.main.WorldToScreenPoint(m_enemyPos);
    }
}
