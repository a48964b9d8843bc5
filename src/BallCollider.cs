/*
 * Forwards physics events from a child collider to its parent Ball. Collisions always go to
 * Ball.CollisionGameObject. Trigger events act only under skill type 9: touching the top wall, or
 * a side wall while moving toward it, plays the bomb effect and hides the ball. Passing through a
 * block whose discount is enabled sets that block's discount to 100.
 */
using UnityEngine;

public class BallCollider : MonoBehaviour 
{
	protected Ball m_ball;
	public Ball ball { get { return m_ball; } }

	void Awake()
	{
		// GetComponentInParent also searches this object itself, so the Ball may sit on the same
		// object.
		m_ball = gameObject.GetComponentInParent<Ball>();
		if (m_ball == null)
		{
			Debug.LogError("[BallCollider] Parent is not Ball : " + name);
		}
	}

	void OnCollisionEnter2D(Collision2D other)
	{
		m_ball.CollisionGameObject(other);
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if(GameStage.Inst.csvSkillInfo.skillType == (int)Const.SkillType.IronBallBomb)
		{
			// A side wall counts only when the velocity points into it, so a ball already moving
			// away from the left or right wall is not destroyed.
			if( other.gameObject.tag == "WallTop" || ( other.gameObject.tag == "WallLeft" && m_ball.rigid.velocity.x < 0 ) || ( other.gameObject.tag == "WallRight" && m_ball.rigid.velocity.x > 0 ) )
			{
				Vector3 effectPos = m_ball.transform.position;
				// The effect is placed in its parent's local space so it appears at the ball's
				// world position.
				Vector3 localPos = GameStage.Inst.effectSkillIronBallBomb.transform.parent.InverseTransformPoint(effectPos);
				GameStage.Inst.effectSkillIronBallBomb.transform.localPosition = localPos;
				GameStage.Inst.effectSkillIronBallBomb.gameObject.SetActive(true);
				GameStage.Inst.effectSkillIronBallBomb.Play();

				SoundManager.Inst.PlaySfx(Const.SoundType.SkillIronBallBomb);

				m_ball.gameObject.SetActive(false);
			}
			else if( other.gameObject.tag == "BlockBox" )
			{
				BlockBoxCollider blockBox = other.gameObject.GetComponent<BlockBoxCollider>();
				if( other.gameObject.activeSelf && blockBox.blockBox.IsEnableDiscount())
				{
					int posX = (int)blockBox.blockBox.posInBlockList.x;
					int posY = (int)blockBox.blockBox.posInBlockList.y;
					GameStage.Inst.BlockList.SetBlockDiscountPercent(posX, posY, 100, false);
				}
			}
		}
	}
}
