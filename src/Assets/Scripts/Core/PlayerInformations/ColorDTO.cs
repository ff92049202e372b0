using UnityEngine;

/// <summary>
/// Color Done
/// </summary>
[System.Serializable]
public class ColorDTO
{
    /// <summary>
    /// Every channel defaults to 1, so a new color is opaque white.
    /// </summary>
    public float r = 1f;
    public float g = 1f;
    public float b = 1f;
    public float a = 1f;
}
