using UnityEngine;
using System;

public class ConnectionUtils : MonoBehaviour {

    /// <summary>
    /// Calls back whether the device has a network
    /// </summary>
    public void TestConnection(Action<bool> callback) {
        callback(Application.internetReachability != NetworkReachability.NotReachable);
    }
}
