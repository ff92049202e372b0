/// <summary>
/// A player's row in the room table
/// </summary>
public class RoomStatsRow
{
    public string name;
    /// <summary>
    /// The room table sorts on this, highest first.
    /// </summary>
    public int kills;
    public int died;
    public Country country;
    public bool isMine;
}
