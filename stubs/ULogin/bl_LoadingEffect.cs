// Stand-in for ULogin's bl_LoadingEffect: a loading indicator showing a text.
using UnityEngine;
using UnityEngine.UI;

public class bl_LoadingEffect : MonoBehaviour
{
    public void ChangeText(string text, bool show)
    {
        Text label = GetComponentInChildren<Text>(true);
        if (label != null) label.text = text;
        gameObject.SetActive(show);
    }
}
