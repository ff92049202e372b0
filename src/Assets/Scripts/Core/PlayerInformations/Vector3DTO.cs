using UnityEngine;

/// <summary>
/// Vector 3 data transfer object
/// </summary>
[System.Serializable]
public class Vector3DTO
{
    /// <summary>
    /// Components default to 0, so a new instance is the origin.
    /// </summary>
    public float x;
    public float y;
    public float z;
}
