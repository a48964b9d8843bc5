using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the popups: its text, its buttons and the result that each button hands to the
/// callback.
/// </summary>
public class Popup
{
	public PopupManager.PopupType popupType;
	public int textKey;
	public string text;
	public string[] buttons;
	public int[] results;
	public PopupManager.Callback callback;

	public Popup(PopupManager.PopupType popupType, int textKey, PopupManager.Callback callback)
	{
		this.popupType = popupType;
		this.textKey = textKey;
		this.text = ExLocalization.Instance.GetString(textKey.ToString());
		this.callback = callback;
	}
}

/// <summary>
/// The open popups, topmost first. A button tap closes the topmost and calls its callback with
/// that button's result.
/// </summary>
public class PopupManager
{
	private static PopupManager m_inst = null;
	public static PopupManager Inst
	{
		get
		{
			if (m_inst == null)
			{
				m_inst = new PopupManager();
			}
			return m_inst;
		}
	}

	public enum PopupType
	{
		Notice = 0,
		TutorialGame,
	}

	public delegate void Callback(int ret);

	private List<Popup> m_popupList = new List<Popup>();
	public List<Popup> popupList { get { return m_popupList; } }

	/// <summary>
	/// front puts the popup on top of the open ones; otherwise it waits behind them.
	/// </summary>
	void Add(Popup popup, bool front)
	{
		if (front == true)
		{
			m_popupList.Insert(0, popup);
		}
		else
		{
			m_popupList.Add(popup);
		}
	}

	public void AddNoticeSimple(Notice.Type type, int textKey, Callback callback, bool front)
	{
		Add(new Notice(type, textKey, callback), front);
	}

	public void AddPopup(TutorialGameParam param, bool front)
	{
		Add(new TutorialGamePopup(param), front);
	}

	/// <summary>
	/// Taps the button of the topmost popup; false when no popup is open or it has no such button.
	/// </summary>
	public bool OnClickedButton(string button)
	{
		if (m_popupList.Count == 0)
		{
			return false;
		}

		Popup popup = m_popupList[0];
		int index = System.Array.IndexOf(popup.buttons, button);
		if (index < 0)
		{
			return false;
		}

		m_popupList.RemoveAt(0);
		if (popup.callback != null)
		{
			popup.callback(popup.results[index]);
		}
		return true;
	}
}
