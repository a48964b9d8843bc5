// Facebook sign-in, friends, invites, event logs and profile pictures; the character and the fades.
using System;
using System.IO;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using Xunit;

public class FacebookTests
{
	/// <summary>
	/// Redirects Console.Out to a buffer while the action runs and returns what was written; the
	/// finally restores the old writer even if the action throws.
	/// </summary>
	static string Output(Action action)
	{
		TextWriter console = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		try { action(); }
		finally { Console.SetOut(console); }
		return output.ToString();
	}

	/// <summary>Starts signed out, then inits and logs in as stubs/facebook.csv answers.</summary>
	static Play LogIn()
	{
		// Signing out first makes every login start from the same state, whatever an earlier test
		// left behind.
		FB.LogOut();
		return new Play("fb init", "fb login");
	}

	[Fact]
	public void LoginKeepsIdNameAndFriendsAndReloadsFriendsOnlyAfterADay()
	{
		var p = LogIn();
		Assert.Equal(FacebookManager.Step.FriendOk, FacebookManager.Inst.step);
		Assert.True(UserData.Inst.isFacebookId);
		Assert.Equal("10001", UserData.Inst.account.facebookUniqueID);
		Assert.Equal("Mina Park", UserData.Inst.facebookName);
		Assert.Equal(new[] { "Joon", "Ann Marie", "Cher" }, UserData.Inst.friend.list.Select(f => f.name));
		Assert.Equal("20002", UserData.Inst.friend.list[1].id);
		Assert.InRange(UserData.Inst.userStuff.facebookLoadFriendTime, Help.GetUnixTimeNow() - 5, Help.GetUnixTimeNow());

		// The list is cleared so the test can see whether the next login reloads it; 1000 seconds
		// since the last load is under a day, so the list should stay null.
		UserData.Inst.friend.list = null;
		UserData.Inst.userStuff.facebookLoadFriendTime = Help.GetUnixTimeNow() - 1000;
		p.Run("fb login");
		Assert.Equal(FacebookManager.Step.FriendOk, FacebookManager.Inst.step);
		Assert.Null(UserData.Inst.friend.list);
		// 90000 seconds is more than the 86400 in a day, so this login should fetch the three
		// friends again.
		UserData.Inst.userStuff.facebookLoadFriendTime = Help.GetUnixTimeNow() - 90000;
		p.Run("fb login");
		Assert.Equal(3, UserData.Inst.friend.list.Count);
	}

	[Fact]
	public void CancelledLoginLeavesTheStepAtLoginFailed()
	{
		string settings = Path.Combine(AppContext.BaseDirectory, "stubs", "facebook.csv");
		string saved = File.ReadAllText(settings);
		// Flips the cancelled flag in the settings file; the finally restores the file before the
		// asserts, so later tests read the original even if login throws.
		File.WriteAllText(settings, saved.Replace("cancelled,0", "cancelled,1"));
		try
		{
			LogIn();
		}
		finally { File.WriteAllText(settings, saved); }
		Assert.Equal(FacebookManager.Step.LoginFailed, FacebookManager.Inst.step);
		Assert.False(UserData.Inst.isFacebookId);
	}

	[Fact]
	public void FriendNamesLoseTheirLastWordAndNoFriendsGiveNull()
	{
		// "Ann Marie Lee" loses only its last word, and the one-word "Cher" stays whole; an empty
		// data array and a reply with no data key both give null.
		var list = FriendListParsing.Parsing("{\"data\":[{\"id\":\"1\",\"name\":\"Ann Marie Lee\"},{\"id\":\"2\",\"name\":\"Cher\"}]}");
		Assert.Equal(new[] { "Ann Marie", "Cher" }, list.Select(f => f.name));
		Assert.Null(FriendListParsing.Parsing("{\"data\":[]}"));
		Assert.Null(FriendListParsing.Parsing("{\"paging\":{}}"));
	}

	[Fact]
	public void InviteSendsStrings73And74()
	{
		var p = LogIn();
		string output = Output(() => p.Run("fb invite"));
		Assert.Contains("AppRequest title '" + ExLocalization.Instance.GetString("73") + "' message '" + ExLocalization.Instance.GetString("74") + "'", output);
	}

	[Fact]
	public void EventLogsChooseTheSdkCallByCategory()
	{
		new Play();
		FacebookManager fb = FacebookManager.Inst;
		// Both purchases use the Coins category; the USD one goes to LogPurchase, and the KRW one
		// goes to a spent-credits event with the currency as its content type.
		Assert.Contains("LogPurchase 0.99 USD fb_content_id=coin1", Output(() => fb.AddEventLog("Purchased", "coin1", "USD", "Coins", 0.99f)));
		Assert.Contains("LogAppEvent fb_mobile_spent_credits 300 fb_content_id=coin2 fb_content_type=KRW", Output(() => fb.AddEventLog("Purchased", "coin2", "KRW", "Coins", 300)));
		Assert.Contains("ActivateApp", Output(() => fb.AddEventLog("ActivateApp")));
		Assert.Contains("LogAppEvent fb_mobile_level_achieved 1 fb_content_id=3", Output(() => fb.AddEventLog("StageClear", "3")));
		Assert.Contains("LogAppEvent fb_mobile_content_view 1", Output(() => fb.AddEventLog("ShowAd")));
		Assert.Equal(string.Empty, Output(() => fb.AddEventLog("Unknown")));
	}

	[Fact]
	public void ProfilePicturesShowTheDefaultUntilLoadedAndPollEveryTwoSeconds()
	{
		var p = LogIn();
		Assert.Equal("https://graph.facebook.com/20001/picture?width=130&height=130", FacebookManager.Inst.GetProfileUrl("20001"));
		ProfileTexture profile = p.s.profile;
		profile.Init("10001");
		Assert.True(profile.m_goDefault.activeSelf);
		// At the default 0.02 s step, 130 frames are 2.6 s; after a new request, 60 frames (1.2 s)
		// still show the default and 80 more (2.8 s in all) show the picture.
		p.Run("frames 130");
		Assert.True(profile.m_goProfile.activeSelf);
		Assert.Equal(130, profile.m_goTexture.mainTexture.width);

		p.Run("fb picture 20001", "frames 60");
		Assert.True(profile.m_goDefault.activeSelf);
		p.Run("frames 80");
		Assert.True(profile.m_goProfile.activeSelf);

		// For 20002 the default is still expected after 200 frames, which is 4 s.
		p.Run("fb picture 20002", "frames 200");
		Assert.True(profile.m_goDefault.activeSelf);
	}

	[Fact]
	public void CharacterFollowsTheActiveFrameSprite()
	{
		var p = new Play();
		CharAniSprite character = p.s.character;
		// Child 2 is moved first, so the test shows that frame 2 copies that child's local
		// position, as well as its sprite name, onto the target.
		character.m_goChildren[2].transform.localPosition = new Vector3(4, 5, 0);
		p.Run("frame 2");
		Assert.Equal("char_run_2", character.m_goTarget.spriteName);
		Assert.Equal(new Vector3(4, 5, 0), character.m_goTarget.transform.localPosition);
		p.Run("frame 9");
		Assert.False(character.m_goTarget.enabled);
	}

	[Fact]
	public void PlayingFadesOutAndInThenHidesTheManagerAndTheLobbyFadesBack()
	{
		var p = new Play();
		FadeInOutManager fade = FadeInOutManager.Inst;
		p.s.lobby.DoPlayStage(1);
		// After 10 frames (0.2 s) the tween is shown and partly opaque; after 70 frames in all,
		// the fade manager is hidden and the game is active.
		p.Run("frames 10");
		Assert.True(fade.m_goTween.gameObject.activeSelf);
		Assert.True(fade.m_goTween.GetComponent<UIWidget>().alpha > 0);
		p.Run("frames 60");
		Assert.False(fade.gameObject.activeSelf);
		Assert.True(p.game.gameObject.activeSelf);

		p.Run("leave", "frames 30");
		Assert.True(fade.gameObject.activeSelf);
		Assert.All(fade.m_goTweenLobby, t => Assert.Equal(1, t.GetComponent<UIWidget>().alpha));
	}
}
