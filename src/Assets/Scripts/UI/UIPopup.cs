/*
 * Base for popups. Awake hides the popup and disables input. AnimateIn enables input, then fades
 * and shakes the popup in; AnimateOut reverses this and deactivates the object once the fade ends.
 * Tweens run on unscaled time, so popups animate while the game is paused. isOpened becomes true
 * only when the fade-in completes, and false only when the popup is fully hidden.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasGroup))]
public abstract class UIPopup : MonoBehaviour
{
    public Action OnOpening;
    public Action OnClosing;
    protected bool isOpened; // current state
    public Button closeButton;
    private CanvasGroup m_canvas;

    public CanvasGroup Canvas
    {
        get
        {
            if (m_canvas == null)
            {
                m_canvas = GetComponent<CanvasGroup>();
            }
            return m_canvas;
        }
    }

    protected virtual void Awake()
    {
        if (closeButton)
        {
            // The close button uses the animated path.
            closeButton.onClick.AddListener(AnimateOut);
        }
        Canvas.interactable = Canvas.blocksRaycasts = false;
        Canvas.alpha = 0f;
    }

    protected virtual void AnimateIn()
    {
        if (OnOpening != null)
        {
            OnOpening();
        }
        gameObject.SetActive(true);
        Canvas.interactable = Canvas.blocksRaycasts = true;
        // Kills a pending fade-out so its completion cannot deactivate the popup after it reopens.
        Canvas.DOKill();
        DOTween.To(() => Canvas.alpha, alpha => Canvas.alpha = alpha, 1f, 0.2f).OnComplete(() => { isOpened = true; }).SetUpdate(unscaledDeltaTime: true);
        transform.localScale = new Vector3(1, 1, 1);
        transform.DOShakeScale(0.2f, 0.3f, 30, 90, fadeOut: true).SetUpdate(unscaledDeltaTime: true);
    }

    protected virtual void AnimateOut()
    {
        if (OnClosing != null)
        {
            OnClosing();
        }
        Canvas.interactable = Canvas.blocksRaycasts = false;
        Canvas.DOFade(0f, 0.2f).OnComplete(() =>
        {
            isOpened = false;
            this.gameObject.SetActive(false);
        })
            .SetUpdate(unscaledDeltaTime: true);
        transform.DOShakeScale(0.2f, 1f, 10, 90, fadeOut: true).SetUpdate(true);
    }

    public virtual void Close(bool immidiate = false)
    {
        // An immediate close reaches the same end state as AnimateOut, but without tweens and
        // without raising OnClosing.
        if (immidiate)
        {
            Canvas.interactable = Canvas.blocksRaycasts = false;
            Canvas.alpha = 0f;
            isOpened = false;
            this.gameObject.SetActive(false);
        }
        else
        {
            AnimateOut();
        }
    }
}
