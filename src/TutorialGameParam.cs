/// <summary>
/// What a tutorial popup shows: its text, its look and the callback for its close.
/// </summary>
public class TutorialGameParam
{
	public PopupManager.PopupType popupType;
	public int textKey;
	public TutorialGamePopup.Status status;
	public PopupManager.Callback callback;

	public TutorialGameParam(PopupManager.PopupType popupType, int textKey, TutorialGamePopup.Status status, PopupManager.Callback callback)
	{
		this.popupType = popupType;
		this.textKey = textKey;
		this.status = status;
		this.callback = callback;
	}
}
