using UnityEngine;

/// <summary>
/// Has no members of its own beyond UIView's.
/// </summary>
public class MainMenuView : UIView
{
}
