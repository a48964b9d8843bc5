/*
 * Moves a physics ball for one character. Reset loads sprite, size, speed and spin from the
 * character table. Shot applies a force scaled by that speed and an optional system time scale.
 * BallCollider children forward collisions to CollisionGameObject, which handles the bottom wall
 * (ignored until SetEnableCollisionWallBottom), stops preview balls, grows power for one skill,
 * and watches for repeated side-wall bounces at nearly the same height. When these repeat,
 * GameStage is asked to spawn an item between the walls. FixedUpdate spins the sprite by the
 * configured rotation on each physics step.
 */
using UnityEngine;

public class Ball : MonoBehaviour
{
	public UISprite m_goBallSprite;
	public CircleCollider2D[] m_colliderList;

	/// <summary>
	/// Per-character multiplier applied to the shot direction in Shot.
	/// </summary>
	float m_speed = 0.0f;

	private Transform m_transBallSprite;
	public GameObject m_goColliderWithBlockBoxGuard;

	private Rigidbody2D m_rigid;
	private float m_radius;
	public Rigidbody2D rigid { get { return m_rigid; } }
	public float radius { get { return m_radius; } }

	/// <summary>
	/// Reset sets this from its argument, and skill type 10 raises it on collisions up to a table
	/// cap.
	/// </summary>
	private int m_power = 1;
	public int power { get { return m_power; } }

	private Vector3 m_rotation = new Vector3();

	// 계속 못 맞추는 경우가 발생하여 이 벽은 무시(탈출구로 갈 수 없도록 벽에서 튕기는)
	private bool m_ignoreCollisionWallBottom = false;

	private bool m_ignoreSkill = false;
	public bool ignoreSkill { get { return m_ignoreSkill; } }

	/// <summary>
	/// All three counters are zeroed on every Shot through ResetCollisionCnt.
	/// </summary>
	private int m_collisionWallCnt = 0;
	private int m_collisionBlackholeCnt = 0;
	private int m_collisionCnt = 0;

	private bool m_isPreviewBall = false;
	public bool isPreviewBall { get { return m_isPreviewBall; } set { m_isPreviewBall = value; } }

	private Transform m_transform = null;
	public Transform trans { get { return m_transform; } }

	/// <summary>
	/// Vector3.zero means there is no previous side-wall hit in the current run of wall bounces.
	/// </summary>
	Vector3 m_lastCollisionWallPos = Vector3.zero;
	Vector2 m_lastCollisionWallScreenPos = Vector2.zero;

	protected virtual void Awake()
	{
		CircleCollider2D circleCollider2D = gameObject.GetComponent<CircleCollider2D>();
		if(circleCollider2D)
		{
			m_radius = circleCollider2D.radius;
		}

		m_rigid = gameObject.GetComponent<Rigidbody2D>();
		// The bottom wall is ignored from spawn until SetEnableCollisionWallBottom is called.
		m_ignoreCollisionWallBottom = true;
		m_goColliderWithBlockBoxGuard.SetActive(false);

		m_transBallSprite = m_goBallSprite.transform;
		m_ignoreSkill = false;

		m_transform = transform;
	}

	public virtual void Reset(int charId, int power, bool ignoreSkill)
	{
		CSVCharInfo csvCharInfo;
		if (CSVManager.Inst.charInfo.TryGetValue(charId, out csvCharInfo) == false)
		{
			Debug.LogError("[Ball] Init Invalid CharInfoKey : " + charId);
			return;
		}

		m_goBallSprite.spriteName = csvCharInfo.ballSpriteName;
		m_goBallSprite.SetDimensions(csvCharInfo.size, csvCharInfo.size);
		m_goBallSprite.transform.localRotation = Quaternion.identity; // 방향 초기화

		for (int i = 0; i < m_colliderList.Length; ++i)
		{
			// Collider radius is half the sprite size, so the colliders match the drawn diameter.
			m_colliderList[i].radius = csvCharInfo.size / 2;
		}

		m_speed = csvCharInfo.speed;
		m_rotation.z = csvCharInfo.rotation;
		m_transBallSprite.localRotation = Quaternion.identity; // 방향 초기화

		m_ignoreCollisionWallBottom = true;
		m_goColliderWithBlockBoxGuard.SetActive(false);
		m_power = power;
		m_ignoreSkill = ignoreSkill;
	}

	protected virtual void SetDisable()
	{
		gameObject.SetActive(false);
	}

	public virtual void Shot(Vector2 force)
	{
		ResetCollisionCnt();
		m_lastCollisionWallPos = Vector3.zero;
		float speed = m_speed;
		// The time scale applies only when positive: speed 300 with scale 1.5 gives 450, while 0
		// or a negative value leaves 300.
		if (Const.Inst.GetSystemValue(CSVSystemValue.Key.BallTimeScale) > 0)
		{
			speed *= Const.Inst.GetSystemValue(CSVSystemValue.Key.BallTimeScale);
		}

		// Clearing the velocity first keeps earlier motion from adding to the new shot.
		m_rigid.velocity = Vector2.zero;
		m_rigid.AddForce(force * speed);

		if(GameStage.Inst.csvSkillInfo.skillType == (int)Const.SkillType.IronBallBomb)
		{
			// Vector2.Angle is unsigned (0 to 180), so it is negated for rightward shots: force
			// (1,1) gives 45, then -45, turning the sprite clockwise to face up and right.
			float ForceAngle = Vector2.Angle(force, new Vector2(0, 1));
			if(force.x > 0)
			{
				ForceAngle = -ForceAngle;
			}
			
			m_goBallSprite.transform.localRotation = Quaternion.identity; // 방향 초기화
			m_goBallSprite.transform.Rotate(new Vector3(0F, 0F, ForceAngle));
		}
		else
		{
			m_goBallSprite.transform.localRotation = Quaternion.identity; // 방향 초기화
		}
	}

	public void SetEnableCollisionWallBottom()
	{
		m_ignoreCollisionWallBottom = false;

		if(GameStage.Inst.csvSkillInfo.skillType == (int)Const.SkillType.GigaBallBreaker)
		{
			m_goColliderWithBlockBoxGuard.SetActive(true);
		}
	}

	protected virtual void CollisionWallBottom()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// The bottom-wall check runs first. Preview balls return after their own counting. For other
	/// balls, skill 10 adds power on every collision, walls included, before the bottom wall hands
	/// the ball back to GameStage and disables it.
	/// </summary>
	public void CollisionGameObject(Collision2D other)
	{
		if(other.gameObject.tag == "WallBottom")
		{
			if(m_ignoreCollisionWallBottom) // 무시는 스테이지에서 볼을 발사했는지 여부
			{
				return;
			}

			CollisionWallBottom();
		}

		if(m_isPreviewBall)
		{
			if(GameStage.Inst.csvSkillInfo.skillType == (int)Const.SkillType.Fordiffi)
			{
				if(other.gameObject.tag == "BlockBox" || other.gameObject.tag == "WallLeft" || other.gameObject.tag == "WallRight" || other.gameObject.tag == "WallTop")
				{
					m_collisionCnt++;

					// Example: with param[0] set to 3, the preview ball's third block or wall hit
					// zeroes its velocity, so the preview path stops there.
					if(m_collisionCnt >= GameStage.Inst.csvSkillInfo.param[0].Data)
					{
						m_rigid.velocity = Vector2.zero;
						m_rigid.AddForce(Vector2.zero);
					}
				}
			}

			return ;
		}

		if(!m_ignoreSkill)
		{
			if(GameStage.Inst.csvSkillInfo.skillType == (int)Const.SkillType.DynamiteBaseball)
			{
				int AddValue = GameStage.Inst.csvSkillInfo.param[0].Data;
				int MaxValue = GameStage.Inst.csvSkillInfo.param[1].Data;

				// Example: power 1, add 2, cap 5 gives 3, then 5, then stays at 5.
				m_power += AddValue;

				if(m_power > MaxValue)
				{
					m_power = MaxValue;
				}				
			}
		}
		
		if(other.gameObject.tag == "WallBottom")
		{
			GameStage.Inst.OnSetBallShotPos(this);
			SetDisable();
			return;
		}

		if(other.gameObject.tag == "BlockBox")
		{
			// Blackhole
			m_collisionBlackholeCnt = 0;
		}

		if(other.gameObject.tag == "WallLeft" ||
		        other.gameObject.tag == "WallRight")
		{
			// A side-wall hit counts only when a previous side-wall hit exists and the vertical
			// gap between the two is within CreateRandomCollisionWallHeight; any other kind of
			// collision resets the run.
			if(m_lastCollisionWallPos != Vector3.zero)
			{
				Vector3 collisionPos = m_transform.localPosition;
				float diffValueY = Mathf.Abs(m_lastCollisionWallPos.y - collisionPos.y);
				if(diffValueY <= Const.Inst.GetSystemValue(CSVSystemValue.Key.CreateRandomCollisionWallHeight) )
				{
					m_collisionWallCnt++;
					int maxCnt = (int)Const.Inst.GetSystemValue(CSVSystemValue.Key.CreateRandomCollisionWallCount);
					// With a count of 4, the screen position is stored on the third counted hit
					// and the item spawns on the fourth; later hits match neither value, so no
					// second item spawns until the run resets.
					if(m_collisionWallCnt == maxCnt-1)
					{
						Vector3 ballPos = m_transform.position;
						Vector2 ballScreenPos = UICamera.currentCamera.WorldToScreenPoint(ballPos);
						m_lastCollisionWallScreenPos = ballScreenPos;
					}
					else if(m_collisionWallCnt == maxCnt)
					{
						Vector3 ballPos = m_transform.position;
						Vector2 ballScreenPos = UICamera.currentCamera.WorldToScreenPoint(ballPos);
						Vector2 tmpReverseScreenPos = new Vector2();
						tmpReverseScreenPos.x = m_lastCollisionWallScreenPos.x;
						// Mirrors the stored point's height about the current one: stored
						// (100,400) and current (700,420) give (100,440), so the centre is
						// (400,430), midway between the walls and slightly past the ball in the
						// direction it drifts.
						tmpReverseScreenPos.y = ballScreenPos.y + ( ballScreenPos.y - m_lastCollisionWallScreenPos.y );
						Vector2 centorScreenPos = ( ballScreenPos + tmpReverseScreenPos ) / 2;
						Vector3 centorWorldPos = UICamera.currentCamera.ScreenToWorldPoint(centorScreenPos);
						GameStage.Inst.CreateItemRandomBounceLooping(centorWorldPos);
					}
				}
			}
			m_lastCollisionWallPos = m_transform.localPosition;
		}
		else
		{
			m_collisionWallCnt = 0;
			m_lastCollisionWallPos = Vector3.zero;
		}
	}

	/// <summary>
	/// Picks an upward angle between min and 180-min degrees (min 15 gives 15 to 165), then
	/// converts it to radians for the unit direction.
	/// </summary>
	public void ShotRandomForce()
	{
		float min = Const.Inst.GetSystemValue(CSVSystemValue.Key.DragAngleMin);
		float max = 180.0f - min;
		float angle = UnityEngine.Random.Range(min, max);

		Vector2 dir = new Vector2(Mathf.Cos(Mathf.PI * 2 * angle / 360), Mathf.Sin(Mathf.PI * 2 * angle / 360));

		Shot(dir.normalized);
	}

	public void ResetCollisionCnt()
	{
		m_collisionWallCnt = 0;
		m_collisionBlackholeCnt = 0;
		m_collisionCnt = 0;
	}

	/// <summary>
	/// The counter is reset by block hits and by Shot; once it reaches the threshold, every further
	/// call spawns another item.
	/// </summary>
	public void CollideBlackhole()
	{
		m_collisionBlackholeCnt++;
		if( m_collisionBlackholeCnt >= Const.Inst.GetSystemValue(CSVSystemValue.Key.CreateRandomCollisionWallCount) )
		{
			GameStage.Inst.CreateItemRandomBounceLooping(transform.position);
		}
	}

	/// <summary>
	/// m_rotation holds degrees per physics step, so the spin speed follows the fixed timestep
	/// rate.
	/// </summary>
	void FixedUpdate()
	{
		if(m_rotation.z != 0.0f)
		{
			m_transBallSprite.Rotate(m_rotation);
		}
	}
}
