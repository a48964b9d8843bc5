// Starts the game as the example host does and plays it with the host's commands.
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Play
{
	public readonly Scenes s;
	public GameStage game { get { return s.game; } }

	public Play(params string[] lines)
	{
		Scenes.ResetAll();
		s = Scenes.Build();
		Run(lines);
	}

	public Play Run(params string[] lines)
	{
		foreach (string line in lines) Assert.True(Program.Run(s, line.Split(' ')), line);
		return this;
	}

	public BlockBox Box(int x, int y) { return game.BlockList.GetBlockBox(x, y); }

	/// <summary>Equips the skill row and makes it the stage's skill, as breaking a box of its colour does.</summary>
	public Play Skill(int id)
	{
		CSVSkillInfo csv = CSVManager.Inst.skillInfo[id];
		UserData.Inst.coin += csv.price;
		UserData.Inst.PurchaseSkill(csv);
		UserData.Inst.SetSkillSlot(0, csv);
		game.SetNextSkillStep((Const.ChallengeColor)csv.challengeColor);
		return this;
	}

	/// <summary>Brings every ball in play back to the bottom wall and lets the turn end.</summary>
	public Play EndTurn()
	{
		for (int i = 0; i < game.ballList.Count; i++) if (game.ballList[i].gameObject.activeSelf) Run("hit " + i + " WallBottom");
		return Run("frames 150");
	}
}
