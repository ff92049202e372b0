using UnityEngine;

/// <summary>
/// Date Data Transfer Object
/// </summary>
[System.Serializable]
public class DateDTO
{
    /// <summary>
    /// Start time
    /// </summary>
    public long startTime;
}
