/*
 * Base for fading panels: visibility and input go through the attached CanvasGroup. Open fades to
 * full alpha over 0.3 s, and Close fades back out.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasGroup))]
public class UIComponent : MonoBehaviour
{
    private bool IsInteractable
    {
        get { return m_canvasGroup.interactable; }
    }

    private CanvasGroup m_canvasGroup;

    public CanvasGroup CanvasGroup
    {
        get
        {
            if (m_canvasGroup == null)
            {
                m_canvasGroup = GetComponent<CanvasGroup>();
            }
            return m_canvasGroup;
        }
    }

    public virtual Tweener Open()
    {
        // Reset kills running tweens and sets alpha to 0, so every open fades in from transparent.
        Reset();
        gameObject.SetActive(true);
        Interactable = true;
        return Fade(1.0f, 0.3f);
    }

    public virtual Tweener Close(bool hard = false)
    {
        // Close disables input and fades out but leaves the object active; a hard close uses a
        // zero-length fade.
        Interactable = false;
        CanvasGroup.DOKill();
        if (hard)
        {
            return Fade(0.0f, 0.0f);
        }
        return Fade(0.0f, 0.3f);
    }

    public virtual void Reset()
    {
        CanvasGroup.DOKill();
        CanvasGroup.alpha = 0.0f;
        Interactable = false;
    }

    public virtual Tweener Fade(float value, float duration = 0.3f)
    {
        return CanvasGroup.DOFade(value, duration);
    }

    public virtual bool Interactable
    {
        set
        {
            // Raycast blocking follows interactable, so a hidden panel cannot catch clicks.
            CanvasGroup.interactable = value;
            CanvasGroup.blocksRaycasts = value;
        }
    }
}
