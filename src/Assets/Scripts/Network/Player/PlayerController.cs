/*
 * Gives each networked player a room-table row, filled with GameData's name and country only when
 * its PhotonView is this client's, and registers that view with GameController's singleton.
 */
using UnityEngine;

public class PlayerController : Photon.MonoBehaviour {

    /// <summary>
    /// This player's row in the room table
    /// </summary>
    public RoomStatsRow Row { get; private set; }

    void Awake() {
        PhotonView view = GetComponent<PhotonView>();
        Row = new RoomStatsRow();
        if (view.isMine) {
            Row.name = GameData.Name;
            Row.country = GameData.Country;
            Row.isMine = true;
        }
        MonoSingleton<GameController>.instance.PhotonViews.Add(view);
    }
}
