using System;

/// <summary>
/// SystemValue row: key name, value.
/// </summary>
public class CSVSystemValue
{
	public enum Key
	{
		BallTimeScale = 0,
		DragAngleMin,
		CreateRandomCollisionWallHeight,
		CreateRandomCollisionWallCount,
		// The three slot unlock stages must stay adjacent.
		UnlockStageSkillSlot0,
		UnlockStageSkillSlot1,
		UnlockStageSkillSlot2,
		PointBoxHit,
		PointBoxDestroy,
		StartCoin,
	}

	public Key key;
	public float value;

	public CSVSystemValue(string[] row)
	{
		key = (Key)Enum.Parse(typeof(Key), row[0]);
		value = float.Parse(row[1]);
	}
}
