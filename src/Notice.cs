/// <summary>
/// A notice with an Ok button, or Yes and No buttons: Yes gives 2, No gives 1, Ok gives 0.
/// </summary>
public class Notice : Popup
{
	public enum Type
	{
		Ok = 0,
		YesNo,
	}

	public Type type;

	public Notice(Type type, int textKey, PopupManager.Callback callback)
		: base(PopupManager.PopupType.Notice, textKey, callback)
	{
		this.type = type;
		if (type == Type.YesNo)
		{
			buttons = new string[] { "yes", "no" };
			results = new int[] { 2, 1 };
		}
		else
		{
			buttons = new string[] { "ok" };
			results = new int[] { 0 };
		}
	}
}
