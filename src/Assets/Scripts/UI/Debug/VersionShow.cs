/*
 * Writes the app version and the engine version into the attached Text, separated by a vertical
 * bar.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class VersionShow : MonoBehaviour
{
    private void Start()
    {
        GetComponent<Text>().text = Application.version + " | " + Application.unityVersion;
	}

	private void Update () {
		
	}
}
