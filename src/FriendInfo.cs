/// <summary>
/// A Facebook friend: id and shown name.
/// </summary>
public class FriendInfo
{
	public string id;
	public string name;
}
