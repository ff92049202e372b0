/*
 * Panel tagged with a ViewName; its Open activates the object before the base fade-in.
 */
using DG.Tweening;
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class UIView : UIComponent
{
    public ViewName viewName;

    public override Tweener Open()
    {
        gameObject.SetActive(true);        
        return base.Open();
    }
}
