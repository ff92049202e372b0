/*
 * Sets up player spawning in a match scene. Awake collects the child transforms as spawn points
 * and additively loads the "controlls" scene. Start covers both orders of events: if
 * Connection.IsConnected is already true it spawns at once, otherwise it waits for
 * Connection.OnConnect. It spawns the networked "NetworkPlayer" at a random spawn point.
 */
using UnityEngine;
using System;

public class Spawner : MonoBehaviour {

	static Transform[] m_spawnPoints;


    GameObject[] m_players;

    void Awake() {
        // Excludes the Spawner's own transform, which GetComponentsInChildren includes. The array
        // is static, so GetSpawnPoints returns whatever the latest Spawner's Awake stored.
        m_spawnPoints = Array.FindAll(GetComponentsInChildren<Transform>(), t => t != transform);
        Logger.Log("LoadScene");
        MonoSingleton<GameController>.instance.SceneHelper.LoadScene("controlls", UnityEngine.SceneManagement.LoadSceneMode.Additive);
	}

    void Start() {
        if (Connection.IsConnected) {
            OnConnect();
        }
        else {
            Connection.OnConnect += OnConnect;
        }

        Connection.OnDisconnect += OnDisconnect;
	}

    void OnDestroy() {
        Connection.OnConnect -= OnConnect;
        Connection.OnDisconnect -= OnDisconnect;
    }

    void OnConnect() {
        CreatePlayerObject();
    }

    void OnDisconnect() {
        
    }

    void CreatePlayerObject() {

        int index = UnityEngine.Random.Range(0, m_spawnPoints.Length);
        // PhotonNetwork.Instantiate loads "NetworkPlayer" from Resources and creates it for
        // everyone in the room, in interest group 0.
        var go = PhotonNetwork.Instantiate("NetworkPlayer", m_spawnPoints[index].position, m_spawnPoints[index].rotation, 0);
        go.name = "Player";

    }

    public static Transform[] GetSpawnPoints() {
        return m_spawnPoints;
    }
}
