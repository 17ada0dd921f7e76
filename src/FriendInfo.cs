/// <summary>
/// Statusinfo for a friend,
/// </summary>
public class FriendInfo
{

    public string Name { get; protected internal set; }
    public bool IsOnline { get; protected internal set; }
    public string Room { get; protected internal set; }

    /// <summary>
    /// Only counts as in a room when online and the room name is neither null nor empty.
    /// </summary>
    public bool IsInRoom { get { return IsOnline && !string.IsNullOrEmpty(this.Room); } }

    public override string ToString()
    {
        // Offline wins over any Room value, and an online friend without a room shows "on master".
        return string.Format("{0}\t is: {1}", Name, !this.IsOnline ? "offline" : this.IsInRoom ? "playing" : "on master");
    }
}
