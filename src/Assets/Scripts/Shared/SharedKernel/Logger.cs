using UnityEngine;

/// <summary>
/// Logs its parts joined by spaces through Debug
/// </summary>
public static class Logger
{
    public static void Log(params object[] parts)
    {
        Debug.Log(Join(parts));
    }

    public static void LogWarning(params object[] parts)
    {
        Debug.LogWarning(Join(parts));
    }

    public static void LogError(params object[] parts)
    {
        Debug.LogError(Join(parts));
    }

    private static string Join(object[] parts)
    {
        // A null array logs as the word null, and each null part also prints as null instead of
        // throwing.
        if (parts == null) return "null";
        string[] texts = new string[parts.Length];
        for (int i = 0; i < parts.Length; i++)
        {
            texts[i] = parts[i] == null ? "null" : parts[i].ToString();
        }
        return string.Join(" ", texts);
    }
}
