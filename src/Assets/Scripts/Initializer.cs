/*
 * On Awake, creates the popup canvas and controller prefabs from Resources the first time only.
 * The static GameController.isInitialized flag stops later scenes that contain an Initializer from
 * creating duplicates.
 */
using UnityEngine;

public class Initializer : MonoBehaviour {

    void Awake() {
        if (!GameController.isInitialized) {

            //INIT PopupController
            GameObject popupPrefab = Resources.Load("PopupCanvas") as GameObject;
            var p1 = Instantiate(popupPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            p1.name = "POPUP_CANVAS";

            //INIT GameController
            GameObject controllerPrefab = Resources.Load("Controller") as GameObject;
            var p = Instantiate(controllerPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            p.name = "CONTROLLER";

            GameController.isInitialized = true;
        }
    }
}
