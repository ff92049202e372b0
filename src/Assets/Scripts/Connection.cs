/*
 * Runs the Photon connection flow. Connect first checks internet reachability and only then
 * connects with game version "2". On reaching the master server it joins a random room for the
 * player's level range. If no room matches, it creates one with a random map's scene index. After
 * joining it loads that scene, and leaving the room sends the client back to the "main" scene. The
 * static IsConnected flag and the OnConnect, OnDisconnect and OnConnectionFail actions are shared
 * with other scripts such as GameController and Spawner. m_tryingToConnect blocks repeat calls and
 * is cleared on the failure paths, on Disconnect and on leaving a room.
 */
using UnityEngine;
using System.Collections;

public class Connection : Photon.MonoBehaviour {

	public static bool IsConnected = false;

    bool m_tryingToConnect = false;

	public static System.Action OnConnect;
	public static System.Action OnDisconnect;
    public static System.Action OnConnectionFail;

	public void Connect() {

        // Ignores a second call while a test or connection is in progress. The flag stays set
        // after a room is joined until Disconnect or OnLeftRoom clears it.
        if (m_tryingToConnect)
            return;

        m_tryingToConnect = true;


        Logger.Log("Connect() was called. Let's connect to the Photon Master Server. Calling: PhotonNetwork.ConnectUsingSettings();");

        // The Photon connection starts only inside this callback, after the reachability test has
        // reported its result.
        MonoSingleton<GameController>.instance.ConnectionUtils.TestConnection(

            (bool connected) => {
                if (connected) {
                    // PUN puts clients with different game-version strings in separate groups, so
                    // only clients that also pass "2" meet here.
                    PhotonNetwork.ConnectUsingSettings("2");
                    MonoSingleton<PopupController>.instance.GetPopup<PopupConnecting>().Open();
                } else {
                    m_tryingToConnect = false;
                    string message;
                    message = SmartLocalization.LanguageManager.Instance.GetTextValue(LanguageKey.UI_no_internet_connection.ToString());

                    MonoSingleton<PopupController>.instance.GetPopup<PopupInformation>().Open(message);
                }
            }
        );
	}

	public void Disconnect() {
        m_tryingToConnect = false;
        PhotonNetwork.Disconnect();

        Logger.Log("Disconnect() was called.");
	}



	// below, we implement some callbacks of PUN
	// you can find PUN's callbacks in the class PunBehaviour or in enum PhotonNetworkingMessage



	public virtual void OnConnectedToMaster() {


        Logger.Log("OnConnectedToMaster() was called by PUN. Now this client is connected and could join a room. Calling: PhotonNetwork.JoinRandomRoom();", GameData.LevelRange.ToString());


		// Matches only rooms whose "levelrange" equals the player's current range and whose max
		// player count is 6. This is the same value CreateRoom uses below.
		ExitGames.Client.Photon.Hashtable expectedCustomRoomProperties = new ExitGames.Client.Photon.Hashtable() { { "levelrange", (int)GameData.LevelRange } };
		PhotonNetwork.JoinRandomRoom(expectedCustomRoomProperties, 6);
	}

    public virtual void OnPhotonRandomJoinFailed() {
        Logger.Log("OnPhotonRandomJoinFailed() was called by PUN. No random room available, so we create one.");

        // AvaliableMaps must return at least one map for this range. Random.Range with ints
        // excludes the upper bound, so the index runs from 0 to Length-1.
        Maps[] maps = Enums.AvaliableMaps(GameData.LevelRange);
        //find random map for level range
        var index = Random.Range(0, maps.Length);
        var map = maps[index].ToString();

        // The scene id is the map name's position in SceneHelper.scenes, or -1 if the name is not
        // listed there.
        var sceneId = MonoSingleton<GameController>.instance.SceneHelper.GetSceneID(map);
        var roomOptions = new RoomOptions() {
            MaxPlayers = 6,
            CustomRoomProperties = new ExitGames.Client.Photon.Hashtable() {
                { "levelIndex", sceneId },
                { "levelrange", (int)GameData.LevelRange }
            },
            CustomRoomPropertiesForLobby = new string[] { "levelrange" },
            PublishUserId = true
        };

        // A null room name lets the server assign a name.
        PhotonNetwork.CreateRoom(null, roomOptions, null);
    }

    public virtual void OnFailedToConnectToPhoton(DisconnectCause cause) {
         
        // Closes the connecting popup that Connect opened.
        MonoSingleton<PopupController>.instance.GetPopup<PopupConnecting>().Close(false);
        Logger.LogError("Cause: " + cause);
        if (OnConnectionFail != null) {
            OnConnectionFail();
        }

        m_tryingToConnect = false;
    }

    public void OnJoinedRoom() {

        IsConnected = true;
		// Passing true completes all running tweens before they are killed, ahead of the scene
		// change.
		DG.Tweening.DOTween.KillAll(true);
        MonoSingleton<PopupController>.instance.GetPopup<PopupConnecting>().Close(false);
		// The scene load is gated on OnConnect having a subscriber, but the action is not invoked
		// here. Spawner instead reads IsConnected in its Start once the new scene is up.
		if (OnConnect != null) {

			// This is the scene build index that the room's creator stored in
			// OnPhotonRandomJoinFailed.
			PhotonNetwork.LoadLevel((int)PhotonNetwork.room.customProperties["levelIndex"]);
		}

        Logger.Log("OnJoinedRoom() called by PUN. Now this client is in a room. From here on, your game would be running. For reference, all callbacks are listed in enum: PhotonNetworkingMessage");

    }

    public virtual void OnPhotonJoinRoomFailed() {
        Logger.LogError("OnPhotonJoinRoomFailed");
        if (OnConnectionFail != null) {
            OnConnectionFail();
        }

        m_tryingToConnect = false;
    }

	public void OnLeftRoom() {

		// The return to "main" only happens while OnDisconnect has subscribers. GameController
		// subscribes in its Init.
		if (OnDisconnect != null) {
			OnDisconnect();
			MonoSingleton<PopupController>.instance.Fader.Fade(0.8f, 0.2f);
			MonoSingleton<PopupController>.instance.GetPopup<PopupConnecting>().Open();

			MonoSingleton<GameController>.instance.SceneHelper.LoadSceneAsync("main", UnityEngine.SceneManagement.LoadSceneMode.Single);

		}

		IsConnected = false;
        m_tryingToConnect = false;

        Logger.Log("Left room");

    }
}
