// Saving: local prefs, the stage records, the game server's save and load, and the version label.
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class SaveTests
{
	static bool Muted(string source)
	{
		// Reads the private AudioSource field named by source from the SoundManager singleton
		// through reflection, so the tests can check mute state without a public accessor.
		var audio = (AudioSource)typeof(SoundManager).GetField(source, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(SoundManager.Inst);
		return audio.mute;
	}

	[Fact]
	public void PlayerComesBackFromPrefsUnderKeysThatAreNotPlainText()
	{
		// Constructing Play resets every singleton and builds fresh scenes, so the prefs written
		// below start from a clean state.
		new Play();
		CSVSkillInfo csv = CSVManager.Inst.skillInfo.Values.First(c => c.skillType != (int)Const.SkillType.None);
		UserData.Inst.PurchaseSkill(csv);
		UserData.Inst.coin = 321;
		UserData.Inst.SetSkillSlot(0, csv);
		UserData.Inst.Save();
		// Clearing coin and the slot between Save and Load makes the assertions prove the values
		// came back from prefs rather than surviving in memory.
		UserData.Inst.coin = 0;
		UserData.Inst.ResetSkillSlot(0);
		UserData.Inst.Load();
		Assert.Equal(321, UserData.Inst.coin);
		Assert.Equal(csv.skillType, UserData.Inst.GetSkillSlot(0).skillType);
		// No stored pref key may contain the plain words User or Stuff.
		Assert.DoesNotContain(PlayerPrefs.Keys, k => k.Contains("User") || k.Contains("Stuff"));
	}

	[Fact]
	public void StuffFlagsAreSavedLoadedAndResetAndSfxOffKeepsTheMusic()
	{
		new Play();
		UserStuff stuff = UserData.Inst.userStuff;
		stuff.showTutorialSkillEquip = true;
		stuff.showRatingTime = 42;
		stuff.bgmOn = true;
		// The flags are set opposite to each other so the test can tell the music source from the
		// effects source after Load.
		stuff.sfxOn = false;
		stuff.Save();
		// Reset must zero the flags before Load, otherwise the later assertions could pass without
		// anything being read back.
		stuff.Reset();
		Assert.False(stuff.showTutorialSkillEquip);
		Assert.Equal(0, stuff.showRatingTime);
		stuff.Load();
		Assert.True(stuff.showTutorialSkillEquip);
		Assert.Equal(42, stuff.showRatingTime);
		Assert.False(Muted("m_bgm"));
		Assert.True(Muted("m_sfx"));
	}

	[Fact]
	public void StagesKeepTheBestPointAndComeBackFromPrefs()
	{
		new Play();
		UserStage stage = UserData.Inst.userStage;
		stage.UpdateGamePoint(1, 400);
		// A lower point for the same stage must not replace the best one, so stage 1 stays at 400.
		stage.UpdateGamePoint(1, 200);
		stage.UpdateGamePoint(2, 950);
		stage.Save();
		// A separate UserStage shows the records come from prefs, not from the instance that saved
		// them.
		var loaded = new UserStage();
		loaded.Load();
		Assert.Equal(400, loaded.GetStageData(1).gamePoint);
		Assert.Equal(2, loaded.GetStageData(1).starCount);
		Assert.Equal(3, loaded.GetStageData(2).starCount);
		Assert.Equal(2, loaded.GetModifiedCount());
		Assert.Equal(2, loaded.GetStageNumMax());
	}

	[Fact]
	public void AverageStarIsAGradeOfTheMeanStars()
	{
		new Play();
		UserStage stage = UserData.Inst.userStage;
		// With no stage played the grade is 0; the expected grades then go 1, 3, 5 as stages 1 and
		// 2 gain points.
		Assert.Equal(0, stage.GetAverageStar());
		stage.UpdateGamePoint(1, 100);
		Assert.Equal(1, stage.GetAverageStar());
		stage.UpdateGamePoint(2, 950);
		Assert.Equal(3, stage.GetAverageStar());
		stage.UpdateGamePoint(1, 600);
		Assert.Equal(5, stage.GetAverageStar());
	}

	[Fact]
	public void DebugClearChangeTrimsAndFillsAndCopyUpdatesTheClearedStage()
	{
		new Play();
		var other = new UserStage();
		other.UpdateGamePoint(1, 500);
		other.UpdateGamePoint(5, 100);
		// The other record holds stages 1 and 5; changing the clear count to 3 must drop stage 5,
		// add stages 2 and 3, and keep stage 1's 500 points.
		other.TestChangeClearStageNum(3);
		Assert.Equal(new[] { 1, 2, 3 }, other.stageData.Keys.OrderBy(k => k));
		Assert.Equal(500, other.GetStageData(1).gamePoint);
		UserData.Inst.userStage.Copy(other);
		Assert.Equal(3, UserData.Inst.clearStageNum);
	}

	[Fact]
	public void ServerSaveTakesFiftyStagesAtATimeAndLoadAddsThemBack()
	{
		var p = new Play();
		// Sixty modified stages exceed one batch of fifty, so the first save leaves 10 modified
		// and the second sends the rest.
		for (int i = 1; i <= 60; i++) UserData.Inst.userStage.UpdateGamePoint(i, 10);
		UserData.Inst.coin = 50;
		p.Run("save");
		Assert.Equal(10, UserData.Inst.userStage.GetModifiedCount());
		Assert.False(UserData.Inst.isModifiedNormal);
		// The second save must reuse the session cookie from the first.
		string cookie = GameGlobalManager.Instance.GetSessionCookie();
		p.Run("save");
		Assert.Equal(0, UserData.Inst.userStage.GetModifiedCount());
		Assert.Equal(cookie, GameGlobalManager.Instance.GetSessionCookie());

		UserData.Inst.userStage.Reset();
		p.Run("load");
		Assert.Equal(60, UserData.Inst.userStage.stageData.Count);
		Assert.Equal(60, UserData.Inst.clearStageNum);
		// After a load, a forced save leaves 10 of the 60 stages modified again.
		p.Run("save force");
		Assert.Equal(10, UserData.Inst.userStage.GetModifiedCount());
	}

	[Fact]
	public void VersionShowsTheQaNumberAndServerOutsideRelease()
	{
		var p = new Play();
		Assert.Equal("1.01.05_00_qa-local", p.s.lobby.m_goVersion.text);
		Assert.Equal(1010500, Version.Inst.VersionNum);
		// Forcing the private server type to Release through reflection makes the shown version
		// drop the build and server suffix.
		typeof(NetworkManager).GetField("m_serverType", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(NetworkManager.Inst, NetworkManager.GameServerType.Release);
		Assert.Equal("1.01.05", Version.Inst.ShowVersion);
	}
}
