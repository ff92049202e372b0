// Stand-in for the Photon PUN client (PhotonNetwork, PhotonView, Photon.MonoBehaviour, RoomOptions, Room) talking to PhotonGameServer.
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;

namespace ExitGames.Client.Photon
{
    // Photon's Hashtable: the indexer returns null for a missing key.
    public class Hashtable : Dictionary<object, object>
    {
        public Hashtable() { }
        public Hashtable(IDictionary<object, object> source) : base(source) { }
        public new object this[object key]
        {
            get { object value; return TryGetValue(key, out value) ? value : null; }
            set { base[key] = value; }
        }
    }

    public enum ConnectionProtocol : byte { Udp = 0, Tcp = 1 }
    public enum DebugLevel : byte { OFF = 0, ERROR = 1, WARNING = 2, INFO = 3, ALL = 5 }
}

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        private PhotonView m_photonView;
        public PhotonView photonView
        {
            get { if (m_photonView == null) m_photonView = GetComponent<PhotonView>(); return m_photonView; }
        }
    }
}

public class PhotonView : Photon.MonoBehaviour
{
    public int viewID;
    public bool isMine;
}

public enum DisconnectCause
{
    DisconnectByServerUserLimit, ExceptionOnConnect, DisconnectByServerTimeout, DisconnectByServerLogic,
    DisconnectByServer, Exception, InvalidRegion, MaxCcuReached, InvalidAuthentication, AuthenticationTicketExpired
}

public class TypedLobby
{
    public string Name;
    public TypedLobby() { }
}

public class RoomOptions
{
    public byte MaxPlayers;
    public Hashtable CustomRoomProperties;
    public string[] CustomRoomPropertiesForLobby;
    public bool PublishUserId;
}

// A room on the game server; PhotonNetwork.room is the one this client is in.
public class Room
{
    internal readonly List<int> m_actors = new List<int>();
    internal string[] m_lobbyKeys;
    internal int m_lastActor;

    internal Room(string name, Hashtable properties, int maxPlayers, string[] lobbyKeys)
    {
        this.name = name;
        customProperties = properties;
        this.maxPlayers = maxPlayers;
        m_lobbyKeys = lobbyKeys ?? new string[0];
    }

    public string name { get; private set; }
    public Hashtable customProperties { get; private set; }
    public int maxPlayers { get; private set; }
    public int playerCount { get { return m_actors.Count; } }
}

public static class PhotonNetwork
{
    private struct Callback { public int frame; public string name; public object[] args; }

    private static readonly List<Callback> m_pending = new List<Callback>();
    private static bool m_hooked;
    private static bool m_connected;
    private static Room m_room;
    private static int m_actor;
    private static int m_lastViewSubId;

    public static Room room { get { return m_room; } }

    /// <summary>
    /// gameVersion is ignored and no server is contacted; PUN sends the version to the Photon
    /// server to keep players of different game versions apart. Here the callback is only queued
    /// locally.
    /// </summary>
    public static bool ConnectUsingSettings(string gameVersion)
    {
        if (m_connected) { UnityEngine.Debug.LogWarning("ConnectUsingSettings() failed: already connected."); return false; }
        m_connected = true;
        Send("OnConnectedToMaster");
        return true;
    }

    public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers)
    {
        if (!m_connected || m_room != null) { UnityEngine.Debug.LogError("JoinRandomRoom() failed: not connected to the master server."); return false; }
        Room found = PhotonGameServer.FindRandom(expectedCustomRoomProperties, expectedMaxPlayers);
        if (found == null) { Send("OnPhotonRandomJoinFailed", (object)new object[] { (short)32760, "No match found" }); return true; }
        Enter(found);
        Send("OnJoinedRoom");
        return true;
    }

    /// <summary>
    /// typedLobby is ignored here, while PUN lists the new room in the given lobby.
    /// </summary>
    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        if (!m_connected || m_room != null) { UnityEngine.Debug.LogError("CreateRoom() failed: not connected to the master server."); return false; }
        Room created = PhotonGameServer.Create(roomName, roomOptions ?? new RoomOptions());
        if (created == null) { Send("OnPhotonCreateRoomFailed", (object)new object[] { (short)32766, "A game with the specified id already exist." }); return true; }
        Enter(created);
        Send("OnCreatedRoom");
        Send("OnJoinedRoom");
        return true;
    }

    public static void Disconnect()
    {
        if (!m_connected) return;
        if (m_room != null)
        {
            PhotonGameServer.Leave(m_room, m_actor);
            m_room = null;
            Send("OnLeftRoom");
        }
        m_connected = false;
        Send("OnDisconnectedFromPhoton");
    }

    public static void LoadLevel(int levelNumber)
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(levelNumber, UnityEngine.SceneManagement.LoadSceneMode.Single);
    }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
    {
        // The group argument is ignored and the object exists only on this client. PUN also sends
        // an instantiation event so other clients in the room create it, and calls
        // OnPhotonInstantiate on the new object's scripts.
        if (m_room == null) { UnityEngine.Debug.LogError("PhotonNetwork.Instantiate() can only instantiate objects when in a room."); return null; }
        GameObject prefab = Resources.Load<GameObject>(prefabName);
        if (prefab == null) { UnityEngine.Debug.LogError("PhotonNetwork.Instantiate(): no Resources prefab \"" + prefabName + "\"."); return null; }
        // As PUN does: give the prefab's views their ids before copying (so the copy's Awake sees them), then reset the prefab.
        PhotonView[] prefabViews = prefab.GetComponentsInChildren<PhotonView>(true);
        foreach (PhotonView view in prefabViews)
        {
            view.viewID = m_actor * 1000 + (++m_lastViewSubId);
            view.isMine = true;
        }
        GameObject go = UnityEngine.Object.Instantiate(prefab, position, rotation) as GameObject;
        foreach (PhotonView view in prefabViews) { view.viewID = 0; view.isMine = false; }
        return go;
    }

    private static void Enter(Room target)
    {
        m_room = target;
        m_actor = PhotonGameServer.Join(target);
        m_lastViewSubId = 0;
    }

    // Callbacks reach the scene a frame after the call, as if they came back from the server.
    private static void Send(string name, params object[] args)
    {
        if (!m_hooked)
        {
            m_hooked = true;
            Engine.onFrame += Deliver;
            Engine.onReset += Reset;
        }
        m_pending.Add(new Callback { frame = Time.frameCount, name = name, args = args });
    }

    private static void Deliver()
    {
        int frame = Time.frameCount;
        while (m_pending.Count > 0 && m_pending[0].frame < frame)
        {
            Callback callback = m_pending[0];
            m_pending.RemoveAt(0);
            Engine.SendMessageToAll(callback.name, callback.args);
        }
    }

    private static void Reset()
    {
        Engine.onFrame -= Deliver;
        Engine.onReset -= Reset;
        m_hooked = false;
        m_pending.Clear();
        m_connected = false;
        m_room = null;
        m_actor = 0;
        m_lastViewSubId = 0;
        PhotonGameServer.Reset();
    }
}
