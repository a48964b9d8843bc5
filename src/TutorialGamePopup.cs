/// <summary>
/// A tutorial popup with the guide character, normal or cheering (Good); its close gives 0.
/// </summary>
public class TutorialGamePopup : Popup
{
	public enum Status
	{
		Normal = 0,
		Good,
	}

	public Status status;

	public TutorialGamePopup(TutorialGameParam param)
		: base(param.popupType, param.textKey, param.callback)
	{
		status = param.status;
		buttons = new string[] { "close" };
		results = new int[] { 0 };
	}
}
