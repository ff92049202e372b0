/*
 * An empty component; its Start and Update do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoomChooser : MonoBehaviour {

	void Start () {

    }
	
	void Update () {

    }
}
