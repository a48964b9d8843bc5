/*
 * Signs the player in through the Facebook SDK, loads the friend list, sends app invites and logs
 * purchase, level and ad events. Init either starts SDK initialisation, which continues in
 * InitCallback, or goes straight to LoginAndLoad. LoginFacebook stores a callback and asks for
 * read permissions. AuthCallback then runs LoginAndLoad and separately fetches the player's name.
 * LoginAndLoad records the user id, fires the stored callback once and requests friends only when
 * the saved load time is stale; FriendListCallBack parses the reply with FriendListParsing.Parsing
 * and passes the list to UserData. m_step tracks progress, and isWaiting is true while a login or
 * friend request is pending.
 */
using UnityEngine;
using System.Collections.Generic;

using Facebook.Unity;
using Facebook.MiniJSON;

public class FriendListParsing
{
	/// <summary>
	/// Returns null, not an empty list, when the reply has no "data" key or an empty array, so
	/// callers must handle null; each entry must carry "name" and "id" strings or the casts throw.
	/// </summary>
	public static List<FriendInfo> Parsing(string text)
	{
		Debug.Log("parsing " + text);

		List<FriendInfo> friendInfoList = null;

		var dict = Json.Deserialize(text) as Dictionary<string,object>;

		object outdata;
		List<object> userList = new List<object>();

		if (dict.TryGetValue("data", out outdata) == true)
		{
			userList = (List<object>)dict["data"];
			if (userList.Count > 0)
			{
				friendInfoList = new List<FriendInfo>();

				for (int i = 0; i < userList.Count; i++)
				{
					var entry = (Dictionary<string,object>) userList[i];

					string fullName = (string)entry["name"];
					// Only the last word is dropped: "Ann Marie Lee" gives "Ann Marie", "Cher"
					// stays "Cher", and a name whose only space is at index 0 is kept whole.
					int lastSpaceIndex = fullName.LastIndexOf(' '); // 마지막
					string name;
					if(lastSpaceIndex > 0)
					{
						name = fullName.Substring(0, lastSpaceIndex);
					}
					else
					{
						name = fullName;
					}
					string id = (string)entry["id"];

					Debug.Log(string.Format("[debug] Friend FullName : '{0}', Name : '{1}', Id : '{2}'", fullName, name, id));

					FriendInfo friendInfo = new FriendInfo();
					friendInfo.id = id;
					friendInfo.name = name;
					friendInfoList.Add(friendInfo);
				}
			}
		}

		return friendInfoList;
	}
}


public class FacebookManager : MonoBehaviour 
{
	/// <summary>
	/// Filled on the first Inst access and reused after that.
	/// </summary>
	private static FacebookManager m_inst = null;

	public enum Step
	{
		None = 0,

		LoginTry,
		LoginFailed,
		LoginOk,

		FriendTry,
		FriendFailed,
		FriendOk,
	}
	private Step m_step;
	public FacebookManager.Step step { get { return m_step; } }
	/// <summary>
	/// True only during the two request states, so callers can poll it and wait until a login or
	/// friend load settles.
	/// </summary>
	public bool isWaiting { get { return m_step == Step.LoginTry || m_step == Step.FriendTry; } }

	public delegate void CallbackLogin(bool ok);
	private CallbackLogin  m_callbackLogin;

	/// <summary>
	/// The scene must contain an object named "FacebookManager" that carries this component, or the
	/// first access throws.
	/// </summary>
	public static FacebookManager Inst
	{
		get
		{
			if(m_inst == null)
			{
				GameObject go = GameObject.Find("FacebookManager");
				m_inst = go.GetComponent<FacebookManager>();
			}

			return m_inst;
		}
	}

	/// <summary>
	/// Set from the parsed friend reply and may be null when the reply had no friends.
	/// </summary>
	private List<FriendInfo> m_friendList;	
	private List<FriendInfo> m_friendListInvitable;	

	public string facebookUniqueId { get { return m_facebookUniqueId; } }
	public string facebookName { get { return m_facebookName; } }

	private string m_facebookUniqueId = string.Empty;
	private string m_facebookName = string.Empty;

	/// <summary>
	/// Clears the cached id, name and any pending login callback, so calling it while a login is in
	/// flight drops that callback.
	/// </summary>
	public void Init()
	{
		m_facebookUniqueId = string.Empty;
		m_facebookName = string.Empty;
		m_callbackLogin = null;

		if (!FB.IsInitialized)
		{
			FB.Init(InitCallback, OnHideUnity, null);
		}
		else
		{
			FB.ActivateApp();
			LoginAndLoad();
		}
	}
	
	private void InitCallback()
	{
		// If initialisation failed, nothing further runs and m_step keeps its current value.
		if (!FB.IsInitialized)
		{
			return;
		}

		FB.ActivateApp();
		LoginAndLoad();
	}

	/// <summary>
	/// Both callback blocks clear m_callbackLogin after use, so a stored callback fires at most
	/// once: inside the logged-in branch it reports true before the friend decision, and otherwise
	/// the trailing block reports false.
	/// </summary>
	private void LoginAndLoad()
	{
		m_facebookUniqueId = string.Empty;
		m_facebookName = string.Empty;

		if (FB.IsLoggedIn)
		{
			AccessToken accessToken = AccessToken.CurrentAccessToken;

			m_facebookUniqueId = accessToken.UserId;

			// aos 에서 나중에 콜백함수가 오므로 우선 여기서 처리
			if (m_callbackLogin != null)
			{
				m_callbackLogin(FB.IsLoggedIn);
				m_callbackLogin = null;
			}

			// Example: a saved time of 1000 and a current time of 90000 give a gap of 89000, which
			// does not exceed 86400, so the cached friends are kept; a saved time of 0, written
			// after a failed load, always forces a new request.
			int gap = Help.GetUnixTimeNow() - UserData.Inst.userStuff.facebookLoadFriendTime;
			if (gap > 86400)
			{
				m_step = Step.FriendTry;
				InitFacebookFriends();
			}
			else
			{
				m_step = Step.FriendOk;
			}
		}

		if (m_callbackLogin != null)
		{
			m_callbackLogin(FB.IsLoggedIn);
			m_callbackLogin = null;
		}
	}

	/// <summary>
	/// Freezes game time while the SDK's UI covers the game and restores normal speed when it
	/// returns.
	/// </summary>
	void OnHideUnity(bool isGameShown)
	{
		if (!isGameShown)
		{
			Time.timeScale = 0;
		}
		else
		{
			Time.timeScale = 1;
		}
	}


	void AuthCallback(ILoginResult result)
	{
		// On failure or cancel the stored login callback is not called; it stays until a later
		// LoginAndLoad or Init.
		if (result.Error != null || result.Cancelled)
		{
			m_step = Step.LoginFailed;
		}
		else
		{
			// LoginOk is short-lived, because LoginAndLoad replaces it with FriendTry or FriendOk
			// once the token reports a login.
			m_step = Step.LoginOk;
			LoginAndLoad();

			// The name is requested separately because LoginAndLoad has just cleared
			// m_facebookName.
			FB.API("/me?fields=id,name", HttpMethod.GET, myNameCallBack);
		}
	}

	void myNameCallBack(IResult result)
	{
		if (result.Error != null)
		{
			Debug.LogError("[FB] myNameCallBack Error : " + result.Error);
		}
		else
		{
			Debug.Log("[FB] myNameCallBack Ok : " + result.RawResult);

			var dict = Facebook.MiniJSON.Json.Deserialize(result.RawResult) as Dictionary<string, object>;
			
			string fullName;
			Facebook.Unity.Utilities.TryGetValue(dict, "name", out fullName);
			// Trims to the text before the last space, the same way FriendListParsing does.
			int lastSpaceIndex = fullName.LastIndexOf(' ');
			if(lastSpaceIndex > 0)
			{
				m_facebookName = fullName.Substring(0, lastSpaceIndex);
			}
			else
			{
				m_facebookName = fullName;
			}
			Debug.Log("[FB] myNameCallBack Ok Name : " + m_facebookName + " " + fullName);

			UserData.Inst.SetFacebookName(m_facebookName);
		}
	}

	public void LoginFacebook(CallbackLogin callback)
	{
		m_step = Step.LoginTry;
		m_callbackLogin = callback;

		var permissions = new List<string>() {"public_profile", "email", "user_friends"};
		FB.LogInWithReadPermissions(permissions, AuthCallback);
	}

	private void InitFacebookFriends()
	{
		FB.API("/me/friends?fields=id,name,picture", HttpMethod.GET, FriendListCallBack);
	}

	private void InvitableFriendListCallBack(IResult result)
	{
		if (result.Error != null)
		{
			Debug.LogError("[FB] InvitableFriendListCallBack Error : " + result.Error);
		}
		else
		{
			Debug.Log("[FB] InvitableFriendListCallBack Ok");
			m_friendListInvitable = FriendListParsing.Parsing(result.RawResult);
		}
	}

	private void FriendListCallBack( IResult result)
	{
		// When UserData reports no Facebook id, the reply is ignored and m_step stays at
		// FriendTry.
		if (UserData.Inst.isFacebookId == false)
			return;

		if (result.Error != null)
		{
			Debug.LogError("[FB] FriendListCallBack Error : " + result.Error);
			m_step = Step.FriendFailed;

			// Zeroing the saved time makes the next LoginAndLoad gap exceed the threshold, so the
			// friend load is retried.
			UserData.Inst.userStuff.facebookLoadFriendTime = 0;
			UserData.Inst.userStuff.Save();
		}
		else
		{
			Debug.Log("[FB] FriendListCallBack Ok");
			m_friendList = FriendListParsing.Parsing(result.RawResult);
			m_step = Step.FriendOk;

			UserData.Inst.SetFacebookFriend(m_friendList);
		}
	}

	public void InviteFriends()
	{
		// Init clears the cached id and name and, when the SDK is already up, runs LoginAndLoad
		// again before the request dialog opens.
		Init();

		string title = ExLocalization.Instance.GetString("73");
		string message = ExLocalization.Instance.GetString("74");
		FB.AppRequest(
			message: message,
			filters : null,
			excludeIds: null,
			maxRecipients: null,
			data: string.Empty,
			title: title,
			callback: InviteFriendsCallback
		);
	}

	void InviteFriendsCallback(IResult result)
	{
		if (result.Error != null)
		{
			Debug.LogError("[FB] Error InviteFriendsCallback : " + result.Error);
		}
		else
		{
			Debug.Log("[FB] Success InviteFriendsCallback" + result.RawResult);
		}
	}

	/// <summary>
	/// Chooses the SDK call by category; a category it does not list logs nothing. For "Purchased",
	/// a ContentType of "USD" is logged as a real purchase in that currency, and any other
	/// ContentType is logged as spent credits with Price as the value. "StageClear" and "ShowAd"
	/// log a fixed value of 1.
	/// </summary>
	public void AddEventLog(string category, string ContectID = null, string ContentType = null, string Description = null, float Price = 0)
	{
		if (category == "Purchased")
		{
			if (ContentType == "USD")
			{
				Dictionary<string, object> dic = new Dictionary<string, object>();
				dic["fb_content_id"] = ContectID;
				dic["fb_description"] = Description;

				FB.LogPurchase(
				  Price,
				  ContentType,
				  dic);
			}
			else
			{
				Dictionary<string, object> dic = new Dictionary<string, object>();
				dic["fb_content_id"] = ContectID;
				dic["fb_content_type"] = ContentType;
				dic["fb_description"] = Description;

				FB.LogAppEvent(
				  "fb_mobile_spent_credits",
				  Price,
				  dic);
			}

		}
		else if (category == "ActivateApp")
		{
			FB.ActivateApp();
		}
		else if (category == "StageClear")
		{
			Dictionary<string, object> dic = new Dictionary<string, object>();
			dic["fb_content_id"] = ContectID;
			dic["fb_content_type"] = ContentType;

			FB.LogAppEvent(
			 "fb_mobile_level_achieved",
			 1,
			 dic);
		}
		else if (category == "ShowAd")
		{
			FB.LogAppEvent(
			 "fb_mobile_content_view",
			 1);
		}
	}

	/// <summary>
	/// Builds the Graph API picture address for the given id at 130 by 130 pixels.
	/// </summary>
	public string GetProfileUrl(string id)
	{
		string url = string.Format("https://graph.facebook.com/{0}/picture?width=130&height=130", id);
		return url;
	}
}
