/*
 * Adds nothing to InputTouchPad and behaves exactly as its base class.
 */
using UnityEngine;

public class InputTouchPadTime : InputTouchPad
{
}
