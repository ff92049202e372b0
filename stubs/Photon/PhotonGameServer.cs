// Stand-in for Photon's game server (the rooms), a plain in-process stand-in used by PhotonNetwork.
using System.Collections.Generic;
using ExitGames.Client.Photon;

internal static class PhotonGameServer
{
    private static readonly List<Room> m_rooms = new List<Room>();

    // Null when a room with that name exists already.
    internal static Room Create(string name, RoomOptions options)
    {
        if (string.IsNullOrEmpty(name)) name = System.Guid.NewGuid().ToString();
        if (m_rooms.Exists(r => r.name == name)) return null;
        Hashtable properties = options.CustomRoomProperties != null ? new Hashtable(options.CustomRoomProperties) : new Hashtable();
        Room room = new Room(name, properties, options.MaxPlayers, options.CustomRoomPropertiesForLobby);
        m_rooms.Add(room);
        return room;
    }

    // An open room with space whose lobby-listed properties equal the expected ones; null when none.
    internal static Room FindRandom(Hashtable expected, int maxPlayers)
    {
        foreach (Room room in m_rooms)
        {
            // Unlike Photon, which only matches open and visible rooms, this stub skips no room
            // for being closed or hidden.
            if (room.maxPlayers > 0 && room.playerCount >= room.maxPlayers) continue;
            if (maxPlayers > 0 && room.maxPlayers != maxPlayers) continue;
            if (expected == null || Matches(room, expected)) return room;
        }
        return null;
    }

    private static bool Matches(Room room, Hashtable expected)
    {
        foreach (KeyValuePair<object, object> pair in expected)
        {
            if (System.Array.IndexOf(room.m_lobbyKeys, pair.Key as string) < 0) return false;
            if (!object.Equals(room.customProperties[pair.Key], pair.Value)) return false;
        }
        return true;
    }

    // Returns the actor number of the player that joined.
    internal static int Join(Room room)
    {
        int actor = ++room.m_lastActor;
        room.m_actors.Add(actor);
        return actor;
    }

    internal static void Leave(Room room, int actor)
    {
        room.m_actors.Remove(actor);
        if (room.m_actors.Count == 0) m_rooms.Remove(room);
    }

    internal static void Reset() { m_rooms.Clear(); }
}
