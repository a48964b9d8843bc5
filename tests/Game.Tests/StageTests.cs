// Stage play: the turn loop, the boxes and the ball skills, played through the example host.
using System.Linq;
using UnityEngine;
using Xunit;

public class StageTests
{
	/// <summary>
	/// Counts balls whose game objects are active, that is, balls still in play.
	/// </summary>
	static int Active(GameStage g) { return g.ballList.Count(b => b.gameObject.activeSelf); }

	[Fact]
	public void StageButtonStartsTheStageWithItsFirstTurns()
	{
		// A fresh stage 1 waits in Ready with no skill, three balls, seven blocks, a durability 4
		// box at (2,1) and a guard at (4,0).
		GameStage g = new Play("stage 1").game;
		Assert.True(g.gameObject.activeSelf);
		Assert.Equal(GameStage.State.Ready, g.state);
		Assert.Equal(0, g.csvSkillInfo.skillType);
		Assert.Equal(3, g.GetInitBallCount());
		Assert.Equal(7, g.BlockList.blockList.Count);
		Assert.Equal(4, g.BlockList.GetBlockBox(2, 1).duration);
		Assert.IsType<BlockBoxGuard>(g.BlockList.GetBlockBox(4, 0));
	}

	[Fact]
	public void PreviewBallPassesBoxesAndStopsAtTheBottomOrAfterSkill12Hits()
	{
		// The preview ball passes box (2,1) without lowering its durability and stops at the
		// bottom wall.
		var p = new Play("stage 1", "aim 80", "preview 2,1", "preview WallBottom");
		Assert.Equal(4, p.Box(2, 1).duration);
		Assert.Equal(Vector2.zero, p.game.m_goPreBall.rigid.velocity);

		// With skill 1201 the preview keeps moving after two side-wall hits and stops on the
		// third.
		p.Skill(1201).Run("aim 80", "preview WallLeft", "preview WallRight");
		Assert.NotEqual(Vector2.zero, p.game.m_goPreBall.rigid.velocity);
		p.Run("preview WallLeft");
		Assert.Equal(Vector2.zero, p.game.m_goPreBall.rigid.velocity);
	}

	[Fact]
	public void ShootingResetsEachBallFromTheCharacterAndShootsAlongTheAim()
	{
		// Each of stage 2's four balls leaves at speed 1200 straight up for aim 90, with power 1
		// and a rotated sprite.
		GameStage g = new Play("stage 2", "shoot 90").game;
		Assert.Equal(4, Active(g));
		Ball ball = g.ballList[0];
		Assert.Equal(1200, ball.rigid.velocity.magnitude, 1);
		Assert.Equal(0, ball.rigid.velocity.x, 1);
		Assert.Equal(1, ball.power);
		Assert.NotEqual(Quaternion.identity, ball.m_goBallSprite.transform.localRotation);
	}

	[Fact]
	public void BoxContactLowersDurabilityAddsPointsAndBreaksAtZero()
	{
		// Box (3,1) drops to 1 and scores 10 on the first hit; the second hit breaks it and brings
		// the total to 70.
		var p = new Play("stage 1", "shoot 80", "hit 0 3,1");
		Assert.Equal(1, p.Box(3, 1).duration);
		Assert.Equal(10, p.game.gamePoint);
		p.Run("hit 0 3,1");
		Assert.Equal(70, p.game.gamePoint);
		Assert.False(p.Box(3, 1).IsEnableDiscount());
	}

	[Fact]
	public void TurnEndMovesBlocksDownCreatesTheNextRowAndRemovesUsedBlocks()
	{
		var p = new Play("stage 1", "shoot 80", "hit 0 3,1", "hit 0 3,1", "hit 1 WallBottom");
		// Ball 1 is the first to return, so its x becomes the launch point for the next turn.
		float firstBack = p.game.ballList[1].transform.localPosition.x;
		p.EndTurn();
		Assert.Equal(3, p.game.turn);
		Assert.Equal(GameStage.State.Ready, p.game.state);
		// After the turn the durability 4 box has moved from row 1 to row 2, the broken box leaves
		// no block, and the guard at (4,1) is gone.
		Assert.Equal(4, p.Box(2, 2).duration);
		Assert.Null(p.Box(3, 2));
		Assert.Null(p.Box(4, 1));
		p.Run("aim 80");
		Assert.InRange(p.game.m_goPreBall.transform.localPosition.x, firstBack, firstBack + 5); // one frame of flight
	}

	[Fact]
	public void BlockAtTheReleaseRowFailsTheStage()
	{
		var p = new Play("stage 1");
		// Shoots and ends up to eight turns, stopping as soon as the stage fails.
		for (int i = 0; i < 8 && p.game.state != GameStage.State.Failed; i++) p.Run("shoot 80").EndTurn();
		Assert.Equal(GameStage.State.Failed, p.game.state);
		Assert.Equal(0, UserData.Inst.clearStageNum);
	}

	[Fact]
	public void ClearingTheLastTurnRecordsThePointAndSaves()
	{
		var p = new Play("stage 1", "shoot 80");
		// These thirteen hits break every box of the first turn except the one at (2,1), which the
		// second turn breaks with three hits.
		foreach (string cell in new[] { "0,1", "0,1", "0,1", "2,1", "2,1", "2,1", "2,1", "3,1", "3,1", "1,1", "1,1", "0,0", "0,0" }) p.Run("hit 0 " + cell);
		p.EndTurn().Run("shoot 80", "hit 0 2,1", "hit 0 2,1", "hit 0 2,1").EndTurn();
		Assert.Equal(GameStage.State.Clear, p.game.state);
		Assert.Equal(p.game.gamePoint, UserData.Inst.userStage.stageData[1].gamePoint);
		Assert.Equal(1, UserData.Inst.clearStageNum);
	}

	[Fact]
	public void SideWallLoopsAndBlackholesPlaceAnItem()
	{
		// A flat velocity of 1200 makes the ball shuttle between side walls; the fifth wall hit
		// places the first item.
		var p = new Play("stage 1", "shoot 15", "frames 10");
		p.game.ballList[0].rigid.velocity = new Vector2(1200, 0);
		p.Run("hit 0 WallRight", "hit 0 WallLeft", "hit 0 WallRight", "hit 0 WallLeft");
		Assert.Empty(p.game.itemList);
		p.Run("hit 0 WallRight");
		Assert.Single(p.game.itemList);

		// Three blackhole hits place nothing; the fourth adds a second item.
		p.Run("blackhole 1", "blackhole 1", "blackhole 1");
		Assert.Single(p.game.itemList);
		p.Run("blackhole 1");
		Assert.Equal(2, p.game.itemList.Count);
	}

	[Fact]
	public void BombBreaksAndDamagesBoxesInRange()
	{
		// Breaking the bomb at (1,1) damages the boxes at (0,1), (2,1) and (3,1).
		var p = new Play("stage 1", "shoot 80", "hit 0 1,1", "hit 0 1,1");
		Assert.Equal(2, p.Box(0, 1).duration);
		Assert.Equal(2, p.Box(2, 1).duration);
		Assert.Equal(2, p.Box(3, 1).duration);
	}

	[Fact]
	public void ClaymoreReleasesBallsAtOnceAndFishAtTheTurnEnd()
	{
		// The claymore at (0,0) in stage 1 releases its balls at once, giving four active balls.
		var p = new Play("stage 1", "shoot 80", "hit 0 0,0", "hit 0 0,0");
		Assert.Equal(4, Active(p.game));

		// The fish at (0,1) in stage 2 releases nothing at once; its balls come out when the turn
		// ends, so the stage goes on Shooting.
		p = new Play("stage 2", "shoot 80", "hit 0 0,1", "hit 0 0,1");
		Assert.Equal(3, Active(p.game));
		p.EndTurn();
		Assert.Equal(GameStage.State.Shooting, p.game.state);
		Assert.True(Active(p.game) > 0);
	}

	[Fact]
	public void GhostFlipsEachTurnGuardIsUsedHiddenShowsWhenHit()
	{
		var p = new Play("stage 1");
		// The ghost at (2,0) cannot be damaged at first and can be after one turn moves it to
		// (2,1).
		Assert.False(p.Box(2, 0).IsEnableDiscount());
		var hidden = (BlockBoxHidden)p.Box(3, 1);
		Assert.False(hidden.m_goShowUI.activeSelf);
		p.Run("shoot 80", "hit 0 3,1");
		Assert.True(hidden.m_goShowUI.activeSelf);
		p.EndTurn();
		Assert.True(p.Box(2, 1).IsEnableDiscount());
		Assert.Null(p.Box(4, 1));
	}

	[Fact]
	public void ChallengeColourBreakMakesTheMatchingEquippedSkillCurrent()
	{
		// Buys and equips the first skill through the host's skill page, so breaking the challenge
		// box at (3,1) makes skill 101 current.
		var p = new Play("page skill", "popup close", "skill 0", "purchase", "equip", "popup close", "stage 1");
		p.Run("shoot 80", "hit 0 3,1", "hit 0 3,1");
		Assert.Equal(101, p.game.csvSkillInfo.id);
	}

	[Fact]
	public void Skill3TurnsOnTheGuardColliderOnceTheBallLeaves()
	{
		// Skill 301 turns on the ball's guard collider as soon as it is shot.
		var p = new Play("stage 1").Skill(301).Run("shoot 80");
		Assert.True(p.game.ballList[0].m_goColliderWithBlockBoxGuard.activeSelf);
	}

	[Fact]
	public void Skill7SpreadsDamageToTheNearestBoxesButNotGuards()
	{
		// Skill 701 leaves three boxes damaged in all and the guard at (4,0) at 5.
		var p = new Play("stage 1").Skill(701).Run("shoot 80", "hit 0 3,1");
		Assert.Equal(1, p.Box(3, 1).duration);
		int hit = p.game.BlockList.blockList.OfType<BlockBox>().Count(b => b.duration < b.initDuration);
		Assert.Equal(3, hit);
		Assert.Equal(5, p.Box(4, 0).duration);
	}

	[Fact]
	public void Skill9IronBallDestroysBoxesItPassesAndBreaksAtTheTopWall()
	{
		var p = new Play("stage 1").Skill(901).Run("shoot 80");
		// The iron ball is found as the first active ball because its index in ballList is not
		// fixed.
		Ball ball = p.game.ballList.First(b => b.gameObject.activeSelf);
		Assert.IsType<BallIron>(ball);
		int i = p.game.ballList.IndexOf(ball);
		p.Run("hit " + i + " 2,1 trigger");
		Assert.Equal(0, p.Box(2, 1).duration);
		p.Run("hit " + i + " WallLeft trigger");
		Assert.True(ball.gameObject.activeSelf);
		p.Run("hit " + i + " WallTop trigger");
		Assert.False(ball.gameObject.activeSelf);
	}

	[Fact]
	public void Skill10GrowsPowerUpToItsCap()
	{
		// After the top wall and the box the ball has power 3, so box (2,1) drops from 4 to 1;
		// four more walls stop it at 5.
		var p = new Play("stage 1").Skill(1001).Run("shoot 80", "hit 0 WallTop", "hit 0 2,1");
		Assert.Equal(3, p.game.ballList[0].power);
		Assert.Equal(1, p.Box(2, 1).duration);
		for (int i = 0; i < 4; i++) p.Run("hit 0 WallLeft");
		Assert.Equal(5, p.game.ballList[0].power);
	}

	[Fact]
	public void Skill11BreaksTheBoxRemovesTheBallAndReleasesBalls()
	{
		// Skill 1101 breaks box (2,1) outright.
		var p = new Play("stage 1").Skill(1101).Run("shoot 80", "hit 0 2,1");
		Assert.Equal(0, p.Box(2, 1).duration);
		// The ball is removed and one is released at once in its place, in a random direction.
		Assert.Equal(3, Active(p.game));
		Assert.NotEqual(p.game.ballList[1].rigid.velocity, p.game.ballList[0].rigid.velocity);
	}

	[Fact]
	public void LeftStageComesBackAsItsTurnBeganWithEveryBlocksParams()
	{
		// The turn state is captured after one full turn, before the second turn damages (1,2) and
		// the stage is left.
		var p = new Play("stage 1", "shoot 80", "hit 0 2,1").EndTurn();
		bool ghostShown = p.Box(2, 1).IsEnableDiscount();
		int point = p.game.gamePoint;
		p.Run("shoot 80", "hit 0 1,2", "hit 0 1,2", "leave");
		Assert.False(p.game.gameObject.activeSelf);
		p.Run("stage 1");
		// Returning restores turn 3, the points and every block's durability, ghost flag and
		// challenge colour as the turn began.
		Assert.Equal(3, p.game.turn);
		Assert.Equal(point, p.game.gamePoint);
		Assert.Equal(2, p.Box(1, 2).duration);
		Assert.True(p.Box(1, 2).IsEnableDiscount());
		Assert.Equal(3, p.Box(2, 2).duration);
		Assert.Equal(4, p.Box(2, 2).initDuration);
		Assert.Equal(ghostShown, p.Box(2, 1).IsEnableDiscount());
		Assert.Equal(Const.ChallengeColor.Red, p.Box(3, 2).challengeColor);
	}

	[Fact]
	public void LeftStageKeepsItsSkill()
	{
		// Skill 1001 is set before leaving and must still be current after the stage is entered
		// again.
		var p = new Play("stage 1").Skill(1001).Run("shoot 80").EndTurn().Run("leave", "stage 1");
		Assert.Equal(1001, p.game.csvSkillInfo.id);
	}

	[Fact]
	public void MultiShotFiresItsParamMoreBalls()
	{
		// Skill 102 raises the ball count from stage 1's three to five and shoots all of them.
		var p = new Play("stage 1").Skill(102).Run("shoot 80");
		Assert.Equal(5, p.game.GetInitBallCount());
		Assert.Equal(5, Active(p.game));
	}
}
