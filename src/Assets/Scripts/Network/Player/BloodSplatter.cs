/*
 * Spawns the blood or dust effect prefab at a world position with no rotation and returns the new
 * instance to the caller.
 */
using UnityEngine;

public class BloodSplatter : MonoBehaviour {

    public GameObject bloodPrefab;
    public GameObject dustPrefab;

    public GameObject SpawnBlood(Vector3 pos) {       
        return Instantiate(bloodPrefab, pos, Quaternion.identity) as GameObject;
    }

    public GameObject SpawnDust(Vector3 pos) {
        return Instantiate(dustPrefab, pos, Quaternion.identity) as GameObject;
    }
}
