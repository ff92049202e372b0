using UnityEngine;

/// <summary>
/// Serializable so it can be stored in PlayerDTO's booster lists.
/// </summary>
[System.Serializable]
public class BoosterDTO
{
    /// <summary>
    /// Type of booster
    /// </summary>
    public BoosterType type;
    /// <summary>
    /// Time activate
    /// </summary>
    public DateDTO date;
}
