/*
 * Input and turn flow are gated by m_state: Aim and Shoot act only in Ready, Shoot hands off to
 * the ShotBalls coroutine, and Update starts UpdateTurnEnd once shooting has finished and no ball
 * is active. UpdateTurnEnd then chains into UpdateNextTurn, which ends in Clear, Failed or a new
 * Ready. Balls are pooled in m_ballList and deactivated rather than destroyed, so a shot reuses
 * earlier balls. Blocks live in m_blockList and are placed on a grid through GetBlockPos. A
 * snapshot is taken each time a turn becomes Ready, and StartStage can rebuild the stage from it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game scene: starts a stage from the stage table, shoots the balls along the aim, and runs
/// the turn loop. When the last ball is back, every block finishes its turn end, the blocks move
/// one row down, the next turn's row comes in at the top, and used blocks are removed. A box that
/// reaches the release row fails the stage; all boxes gone after the last turn clears it.
/// </summary>
public class GameStage : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so Inst is null until the scene object has woken.
	/// </summary>
	private static GameStage m_inst = null;
	public static GameStage Inst { get { return m_inst; } }

	public enum GamePointEvent
	{
		BoxHit = 0,
		BoxDestroy,
	}

	public enum State
	{
		None = 0,
		Ready,
		Shooting,
		TurnEnd,
		Clear,
		Failed,
	}

	/// <summary>
	/// Grid geometry used by GetBlockPos: a cell is 146 units, column 0 is centred at x -511 and
	/// row 0 at y 800.
	/// </summary>
	const float BlockSize = 146f;
	const float BlockLeft = -511f;
	const float BlockTop = 800f;
	/// <summary>
	/// Only the x of the shot position changes between turns; OnSetBallShotPos keeps the y of this
	/// shot line.
	/// </summary>
	static readonly Vector3 ShotPosStart = new Vector3(0f, -700f, 0f);
	const float CreateTweenDuration = 0.2f;
	/// <summary>
	/// Delay after each released ball, so ShotBalls stays busy for count times this; 10 balls keep
	/// m_isShooting true for about 0.8 seconds.
	/// </summary>
	const float ShotInterval = 0.08f;

	// effect
	public UIWidget m_effectDepth;
	public UIWidget effectDepth { get { return m_effectDepth; } }
	public GameObject m_goEffectParent;
	private EffectParticle m_effectSkillIronBallBomb;
	public EffectParticle effectSkillIronBallBomb { get { return m_effectSkillIronBallBomb; } }
	private EffectParticle m_effectSkillClaymoreBallDestroy;

	// parents
	public GameObject m_goBlockParent;
	public GameObject m_goBallParent;
	public GameObject m_goItemParent;

	// prefabs
	public BlockBox m_prefabBlockBox;
	public BlockBoxBomb m_prefabBlockBoxBomb;
	public BlockBoxClaymore m_prefabBlockBoxClaymore;
	public BlockBoxFish m_prefabBlockBoxFish;
	public BlockBoxGhost m_prefabBlockBoxGhost;
	public BlockBoxGuard m_prefabBlockBoxGuard;
	public BlockBoxHidden m_prefabBlockBoxHidden;
	public Ball m_prefabBall;
	public BallIron m_prefabBallIron;
	public GameObject m_prefabItem;
	/// <summary>
	/// Keyed by the prefab's class name so that CreateBlock can match the className of a block
	/// table row; two prefabs of the same class would share one key, and the last one wins.
	/// </summary>
	private Dictionary<string, Block> m_prefabBlock = new Dictionary<string, Block>();

	// scene
	public BallShowPreBall m_goPreBall;
	public UILabel m_goStageNum;
	public UILabel m_goGamePoint;
	public UILabel m_goBallCount;
	public GameObject m_goClear;
	public GameObject m_goFailed;

	private BlockList m_blockList = new BlockList();
	public BlockList BlockList { get { return m_blockList; } }
	private List<Ball> m_ballList = new List<Ball>();
	public List<Ball> ballList { get { return m_ballList; } }
	private List<GameObject> m_itemList = new List<GameObject>();
	public List<GameObject> itemList { get { return m_itemList; } }
	/// <summary>
	/// Balls whose bottom-wall collision has been switched on for the current flight; a ball is
	/// taken out on each Reset so that the wall is armed again only after it rises.
	/// </summary>
	private HashSet<Ball> m_ballLeft = new HashSet<Ball>();

	private CSVSkillInfo m_csvSkillInfo;
	public CSVSkillInfo csvSkillInfo { get { return m_csvSkillInfo; } }
	private CSVStageInfo m_csvStageInfo;
	private int m_stageNum;
	public int stageNum { get { return m_stageNum; } }
	private int m_turn;
	public int turn { get { return m_turn; } }
	private int m_gamePoint;
	public int gamePoint { get { return m_gamePoint; } }
	private State m_state = State.None;
	public State state { get { return m_state; } }

	/// <summary>
	/// m_shotPos is where this turn shoots from; m_nextShotPos and its flag collect the next turn's
	/// position during a shot, and m_isShooting is true while ShotBalls is still releasing balls.
	/// </summary>
	private Vector3 m_shotPos;
	private Vector3 m_nextShotPos;
	private bool m_isSetNextShotPos;
	private bool m_isShooting;

	/// <summary>
	/// The stage as it stood when its current turn became ready, restored when the same stage
	/// starts again after a leave.
	/// </summary>
	class SaveStage
	{
		public int stageNum;
		public int turn;
		public int gamePoint;
		public Vector3 shotPos;
		public CSVSkillInfo skillInfo;
		public List<SaveBlock> blockList = new List<SaveBlock>();
	}
	class SaveBlock
	{
		public int x;
		public int y;
		public int blockId;
		public int initDuration;
		public int challengeColor;
		public int[] param = new int[8];
	}
	/// <summary>
	/// Null when there is nothing to restore.
	/// </summary>
	private SaveStage m_saveStage;

	void Awake()
	{
		m_inst = this;

		// Both skill effects are created once here, hidden until
		// ShowSkillEffectClaymoreBallDestroy or a caller of effectSkillIronBallBomb plays them.
		Const.Inst.LoadEffect(Const.EffectType.SkillIronBallBomb, m_goEffectParent, m_effectDepth, out m_effectSkillIronBallBomb);
		Const.Inst.LoadEffect(Const.EffectType.SkillClaymoreBallDestroy, m_goEffectParent, m_effectDepth, out m_effectSkillClaymoreBallDestroy);

		// An unassigned prefab field here would throw at GetType.
		Block[] prefabs = new Block[] { m_prefabBlockBox, m_prefabBlockBoxBomb, m_prefabBlockBoxClaymore, m_prefabBlockBoxFish, m_prefabBlockBoxGhost, m_prefabBlockBoxGuard, m_prefabBlockBoxHidden };
		for (int i = 0; i < prefabs.Length; ++i)
		{
			m_prefabBlock[prefabs[i].GetType().Name] = prefabs[i];
		}
	}

	#region Stage

	public void StartStage(int stageNum)
	{
		// An unknown stage returns before ClearStage, so whatever the scene shows stays as it is.
		if (CSVManager.Inst.stageInfo.TryGetValue(stageNum, out m_csvStageInfo) == false)
		{
			Debug.LogError("[GameStage] Invalid StageNum : " + stageNum);
			return;
		}

		// ClearStage stops every coroutine first, so no turn loop from an earlier stage keeps
		// running.
		ClearStage();
		m_stageNum = stageNum;
		m_gamePoint = 0;
		m_turn = 0;
		m_shotPos = ShotPosStart;
		// The skill resets to the None row, unless LoadStage replaces it with the saved skill
		// below.
		m_csvSkillInfo = GetSkillNone();
		m_goStageNum.SetParam(stageNum);

		// The snapshot is used only for the same stage number; starting any other stage discards
		// it.
		if (m_saveStage != null && m_saveStage.stageNum == stageNum)
		{
			LoadStage(m_saveStage);
			m_state = State.Ready;
		}
		else
		{
			m_saveStage = null;
			// Turn 1 is created at row 0 and UpdateNextTurn(true) moves it to row 1 and brings
			// turn 2 in at row 0, so the first Ready shows two rows with m_turn at 2.
			CreateTurn(1);
			StartCoroutine(UpdateNextTurn(true));
		}
		UpdateUI();
	}

	/// <summary>
	/// Leaves the stage for the lobby. A stage still in play is kept, as its current turn began,
	/// for the next start.
	/// </summary>
	public void LeaveStage()
	{
		// A finished stage drops its snapshot so the next start is fresh; otherwise the snapshot
		// from the last Ready stays, and any progress made during a shot is lost.
		if (m_state == State.Clear || m_state == State.Failed)
		{
			m_saveStage = null;
		}
		ClearStage();
		m_state = State.None;
		LobbyStage.Inst.ShowLobby();
	}

	void ClearStage()
	{
		StopAllCoroutines();
		foreach (Block block in m_blockList.blockList)
		{
			Object.Destroy(block.gameObject);
		}
		m_blockList.Clear();
		for (int i = 0; i < m_ballList.Count; ++i)
		{
			m_ballList[i].gameObject.SetActive(false);
		}
		for (int i = 0; i < m_itemList.Count; ++i)
		{
			Object.Destroy(m_itemList[i]);
		}
		m_itemList.Clear();
		m_goPreBall.gameObject.SetActive(false);
		m_goClear.SetActive(false);
		m_goFailed.SetActive(false);
		m_isShooting = false;
	}

	/// <summary>
	/// Called only just before a turn becomes Ready. Each block keeps its grid cell and table id,
	/// boxes also keep their initial durability and challenge colour, and any block-specific state
	/// goes into the eight ints filled by SaveToParam.
	/// </summary>
	void SaveStageToParam()
	{
		m_saveStage = new SaveStage();
		m_saveStage.stageNum = m_stageNum;
		m_saveStage.turn = m_turn;
		m_saveStage.gamePoint = m_gamePoint;
		m_saveStage.shotPos = m_shotPos;
		m_saveStage.skillInfo = m_csvSkillInfo;
		foreach (Block block in m_blockList.blockList)
		{
			SaveBlock save = new SaveBlock();
			save.x = (int)block.posInBlockList.x;
			save.y = (int)block.posInBlockList.y;
			save.blockId = block.csvBlockInfo.id;
			BlockBox box = block as BlockBox;
			if (box != null)
			{
				save.initDuration = box.initDuration;
				save.challengeColor = (int)box.challengeColor;
			}
			block.SaveToParam(save.param);
			m_saveStage.blockList.Add(save);
		}
	}

	/// <summary>
	/// The skill is restored before any block is created because CreateBlock reads m_csvSkillInfo
	/// to add the electric effect. Blocks come back without the create effect, and the caller sets
	/// the state.
	/// </summary>
	void LoadStage(SaveStage save)
	{
		m_turn = save.turn;
		m_gamePoint = save.gamePoint;
		m_shotPos = save.shotPos;
		m_csvSkillInfo = save.skillInfo;
		foreach (SaveBlock saveBlock in save.blockList)
		{
			Block block = CreateBlock(saveBlock.x, saveBlock.y, CSVManager.Inst.blockInfo[saveBlock.blockId], saveBlock.initDuration, saveBlock.challengeColor, false);
			block.LoadFromParam(saveBlock.param);
		}
	}

	/// <summary>
	/// When several rows have the None type, the first one met in the table's iteration order is
	/// returned.
	/// </summary>
	CSVSkillInfo GetSkillNone()
	{
		foreach (var pair in CSVManager.Inst.skillInfo)
		{
			if (pair.Value.skillType == (int)Const.SkillType.None)
			{
				return pair.Value;
			}
		}
		Debug.LogError("[GameStage] None SkillInfo for SkillType.None");
		return null;
	}

	/// <summary>
	/// The balls a shot fires: the stage's count, and param0 more while MultiShot is the skill.
	/// </summary>
	public int GetInitBallCount()
	{
		// For example, a stage ballCount of 5 and a MultiShot param0 of 3 give 8 balls.
		if (m_csvSkillInfo.skillType == (int)Const.SkillType.MultiShot)
		{
			return m_csvStageInfo.ballCount + m_csvSkillInfo.param[0].Data;
		}
		return m_csvStageInfo.ballCount;
	}

	public void AddGamePoint(GamePointEvent pointEvent, int count)
	{
		// The table value is cast to int before it is multiplied: 3 destroys with a
		// PointBoxDestroy of 10 add 30 points.
		CSVSystemValue.Key key = (pointEvent == GamePointEvent.BoxHit) ? CSVSystemValue.Key.PointBoxHit : CSVSystemValue.Key.PointBoxDestroy;
		m_gamePoint += count * (int)Const.Inst.GetSystemValue(key);
		UpdateUI();
	}

	/// <summary>
	/// The equipped skill whose challenge colour matches the broken box becomes the stage's skill.
	/// </summary>
	public void SetNextSkillStep(Const.ChallengeColor color)
	{
		// Slots 0 to 2 are checked in order and the first matching slot wins; when no slot
		// matches, the current skill stays.
		for (int i = 0; i < 3; ++i)
		{
			CSVSkillInfo csv = UserData.Inst.GetSkillSlot(i);
			if (csv != null && csv.challengeColor == (int)color)
			{
				m_csvSkillInfo = csv;
				Debug.Log("[GameStage] Skill : " + (Const.SkillType)csv.skillType + " Lv." + csv.level);
				UpdateUI();
				if (csv.skillType == (int)Const.SkillType.Electric)
				{
					// Blocks created later get the effect from CreateBlock while Electric is still
					// the skill.
					m_blockList.CreateElectricEffect();
				}
				return;
			}
		}
	}

	void UpdateUI()
	{
		m_goGamePoint.SetParam(m_gamePoint);
		m_goBallCount.SetParam(GetInitBallCount());
	}

	#endregion

	#region Block

	/// <summary>
	/// For example, cell (2, 3) lies at (-511 + 292, 800 - 438) = (-219, 362).
	/// </summary>
	Vector3 GetBlockPos(int x, int y)
	{
		return new Vector3(BlockLeft + x * BlockSize, BlockTop - y * BlockSize, 0f);
	}

	Block CreateBlock(int x, int y, CSVBlockInfo csv, int duration, int challengeColor, bool showCreateEffect)
	{
		Block prefab;
		// When a class name has no prefab, null is returned and nothing is added to the block
		// list.
		if (m_prefabBlock.TryGetValue(csv.className, out prefab) == false)
		{
			Debug.LogError("[GameStage] Invalid Block Class : " + csv.className);
			return null;
		}

		Block block = Object.Instantiate(prefab);
		block.transform.SetParent(m_goBlockParent.transform);
		block.transform.localPosition = GetBlockPos(x, y);

		BlockBox box = block as BlockBox;
		if (box != null)
		{
			// The challenge colour is set before Init runs.
			box.SetChallengeColor((Const.ChallengeColor)challengeColor);
		}
		block.Init(x, y, csv, duration, showCreateEffect, false);
		// Guard boxes never get the electric effect.
		if (box != null && m_csvSkillInfo.skillType == (int)Const.SkillType.Electric && (box is BlockBoxGuard) == false)
		{
			box.CreateElectricEffect();
		}
		m_blockList.Add(block);
		return block;
	}

	/// <summary>
	/// Sets m_turn to turn and places that turn's table rows in row 0 with a create tween. The list
	/// it returns lets UpdateNextTurn spare these new blocks from removal.
	/// </summary>
	List<Block> CreateTurn(int turn)
	{
		List<Block> created = new List<Block>();
		m_turn = turn;
		foreach (CSVStageBlock csv in m_csvStageInfo.GetTurn(turn))
		{
			Block block = CreateBlock(csv.x, 0, CSVManager.Inst.blockInfo[csv.blockId], csv.duration, csv.challengeColor, true);
			if (block != null)
			{
				block.PlayCreateTween(CreateTweenDuration, true);
				created.Add(block);
			}
		}
		return created;
	}

	void RemoveBlock(Block block)
	{
		m_blockList.Remove(block);
		Object.Destroy(block.gameObject);
	}

	#endregion

	#region Ball

	/// <summary>
	/// Reuses the first inactive ball of exactly the prefab's type, so plain and iron balls pool
	/// separately; otherwise a new instance joins the pool.
	/// </summary>
	Ball GetBall(Ball prefab)
	{
		for (int i = 0; i < m_ballList.Count; ++i)
		{
			if (m_ballList[i].gameObject.activeSelf == false && m_ballList[i].GetType() == prefab.GetType())
			{
				m_ballList[i].gameObject.SetActive(true);
				return m_ballList[i];
			}
		}

		Ball ball = Object.Instantiate(prefab);
		ball.transform.SetParent(m_goBallParent.transform);
		m_ballList.Add(ball);
		return ball;
	}

	/// <summary>
	/// With a DragAngleMin of 10 the angle is held within 10 to 170 degrees: 90 gives (0, 1), and 5
	/// becomes 10 and gives about (0.985, 0.174).
	/// </summary>
	static Vector2 GetAimDirection(float angle)
	{
		float min = Const.Inst.GetSystemValue(CSVSystemValue.Key.DragAngleMin);
		angle = Mathf.Clamp(angle, min, 180f - min);
		return new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad));
	}

	/// <summary>
	/// Shows the path of a shot at angle degrees with the preview ball.
	/// </summary>
	public void Aim(float angle)
	{
		if (m_state != State.Ready)
		{
			return;
		}

		m_goPreBall.gameObject.SetActive(true);
		m_goPreBall.transform.localPosition = m_shotPos;
		m_goPreBall.Reset(m_csvStageInfo.charId, 1, false);
		m_goPreBall.isPreviewBall = true;
		// Taken out so that EnableWallBottom arms the preview ball again once it rises.
		m_ballLeft.Remove(m_goPreBall);
		m_goPreBall.Shot(GetAimDirection(angle));
	}

	public void Shoot(float angle)
	{
		if (m_state != State.Ready)
		{
			return;
		}

		m_goPreBall.gameObject.SetActive(false);
		m_state = State.Shooting;
		m_isSetNextShotPos = false;
		// If no ball reports back, the next turn shoots from the same place.
		m_nextShotPos = m_shotPos;
		StartCoroutine(ShotBalls(GetAimDirection(angle)));
	}

	IEnumerator ShotBalls(Vector2 dir)
	{
		m_isShooting = true;
		// The ball type is chosen once, as the shot starts, from the skill at that moment.
		Ball prefab = (m_csvSkillInfo.skillType == (int)Const.SkillType.IronBallBomb) ? m_prefabBallIron : m_prefabBall;
		int count = GetInitBallCount();
		for (int i = 0; i < count; ++i)
		{
			Ball ball = GetBall(prefab);
			ball.transform.localPosition = m_shotPos;
			ball.Reset(m_csvStageInfo.charId, 1, false);
			m_ballLeft.Remove(ball);
			ball.Shot(dir);

			yield return new WaitForSeconds(ShotInterval);
		}
		m_isShooting = false;
	}

	/// <summary>
	/// Releases count balls of the character at pos, with the given power and no skills, each in a
	/// random upward direction.
	/// </summary>
	public void AddBall(Vector3 pos, int charInfoKey, int count, int power)
	{
		// These balls keep the turn going, because Update waits for every pooled ball to be
		// inactive.
		for (int i = 0; i < count; ++i)
		{
			Ball ball = GetBall(m_prefabBall);
			ball.transform.position = pos;
			ball.Reset(charInfoKey, power, true);
			m_ballLeft.Remove(ball);
			ball.ShotRandomForce();
		}
	}

	/// <summary>
	/// The first ball back at the bottom sets where the next turn shoots from.
	/// </summary>
	public void OnSetBallShotPos(Ball ball)
	{
		// Only the first ball after each Shoot counts; Shoot resets the flag.
		if (m_isSetNextShotPos == false)
		{
			m_isSetNextShotPos = true;
			m_nextShotPos = new Vector3(ball.trans.localPosition.x, m_shotPos.y, 0f);
		}
	}

	public void CreateItemRandomBounceLooping(Vector3 pos)
	{
		GameObject item = Object.Instantiate(m_prefabItem);
		item.transform.SetParent(m_goItemParent.transform);
		item.transform.position = pos;
		m_itemList.Add(item);
	}

	public void ShowSkillEffectClaymoreBallDestroy(Vector3 pos)
	{
		// The world position is turned into the effect parent's local space, since the effect sits
		// under that parent.
		m_effectSkillClaymoreBallDestroy.transform.localPosition = m_goEffectParent.transform.InverseTransformPoint(pos);
		m_effectSkillClaymoreBallDestroy.gameObject.SetActive(true);
		m_effectSkillClaymoreBallDestroy.Play();
	}

	bool IsBallActive()
	{
		for (int i = 0; i < m_ballList.Count; ++i)
		{
			if (m_ballList[i].gameObject.activeSelf)
			{
				return true;
			}
		}
		return false;
	}

	#endregion

	#region Turn

	void Update()
	{
		// A ball takes the bottom wall only once it has left the shot line.
		EnableWallBottom(m_goPreBall);
		for (int i = 0; i < m_ballList.Count; ++i)
		{
			EnableWallBottom(m_ballList[i]);
		}

		// UpdateTurnEnd leaves Shooting at once, so this starts it only once per end of shot.
		if (m_state == State.Shooting && m_isShooting == false && IsBallActive() == false)
		{
			StartCoroutine(UpdateTurnEnd());
		}
	}

	void EnableWallBottom(Ball ball)
	{
		// With the shot line at y -700 and a radius of 20, the bottom wall is armed only above y
		// -680, so a ball just released from the line is not stopped by it.
		if (ball.gameObject.activeSelf && m_ballLeft.Contains(ball) == false && ball.trans.localPosition.y > m_shotPos.y + ball.radius)
		{
			m_ballLeft.Add(ball);
			ball.SetEnableCollisionWallBottom();
		}
	}

	IEnumerator UpdateTurnEnd()
	{
		m_state = State.TurnEnd;

		// A copy is iterated, so changes to the block list made inside these calls cannot break
		// the loop.
		foreach (Block block in m_blockList.blockList.ToArray())
		{
			block.StartTurnEnd();
		}
		// Polls once per frame until every block reports its turn end as finished.
		while (m_blockList.blockList.Exists(block => block.IsEndTurnEnd() == false))
		{
			yield return null;
		}

		// Balls released during the turn end play on before the turn moves on.
		if (IsBallActive())
		{
			// Back in Shooting, Update will run the whole turn end again once these balls are
			// gone.
			m_state = State.Shooting;
			yield break;
		}

		// The position reported by the first returning ball becomes this turn's shot position.
		m_shotPos = m_nextShotPos;
		yield return StartCoroutine(UpdateNextTurn(false));
	}

	IEnumerator UpdateNextTurn(bool firstTurn)
	{
		m_state = State.TurnEnd;

		// The create tweens of the row added in the last turn must finish before the blocks move.
		while (m_blockList.blockList.Exists(block => block.IsPlayingCreateTween()))
		{
			yield return null;
		}

		// Every block moves one row down, and its grid position and screen position are updated
		// together.
		foreach (Block block in m_blockList.blockList.ToArray())
		{
			int x = (int)block.posInBlockList.x;
			int y = (int)block.posInBlockList.y + 1;
			block.UpdateNextTurn(x, y, firstTurn);
			block.transform.localPosition = GetBlockPos(x, y);
		}

		// The next turn's row comes in at row 0.
		List<Block> created = CreateTurn(m_turn + 1);

		foreach (Block block in m_blockList.blockList.ToArray())
		{
			block.StartNextTurnEnd();
		}
		while (m_blockList.blockList.Exists(block => block.IsEndNextTurnEnd() == false))
		{
			yield return null;
		}

		// The row that came in this turn has not been played yet.
		foreach (Block block in m_blockList.blockList.ToArray())
		{
			if (created.Contains(block) == false && block.IsUsed())
			{
				RemoveBlock(block);
			}
		}

		foreach (Block block in m_blockList.blockList.ToArray())
		{
			// A counting block in the release row fails the stage at once and the rest of the
			// blocks are not checked; a block that does not count is just removed.
			if (block.IsReleaseY((int)block.posInBlockList.y))
			{
				if (Const.Inst.IsEnableBoxCount(block.csvBlockInfo))
				{
					SetFailed();
					yield break;
				}
				RemoveBlock(block);
			}
		}

		// For example, with a turnCount of 10 the stage clears at the first turn end with m_turn
		// at 10 or more that leaves no counting block.
		if (m_turn >= m_csvStageInfo.turnCount && m_blockList.blockList.Exists(block => Const.Inst.IsEnableBoxCount(block.csvBlockInfo)) == false)
		{
			SetClear();
			yield break;
		}

		// The snapshot is taken before Ready, so a leave during the next shot restores this point.
		SaveStageToParam();
		m_state = State.Ready;
	}

	void SetFailed()
	{
		m_state = State.Failed;
		m_goFailed.SetActive(true);
		Debug.Log("[GameStage] Stage " + m_stageNum + " Failed");
	}

	void SetClear()
	{
		m_state = State.Clear;
		m_goClear.SetActive(true);
		Debug.Log("[GameStage] Stage " + m_stageNum + " Clear : " + m_gamePoint);

		// The score, clear progress and save are written before the event log.
		UserData.Inst.userStage.UpdateGamePoint(m_stageNum, m_gamePoint);
		UserData.Inst.UpdateClearStageNum();
		UserData.Inst.Save();
		FacebookManager.Inst.AddEventLog("StageClear", m_stageNum.ToString());
	}

	#endregion
}
