/*
 * Preview ball used to show a shot's path. It shares the trail render setup, clears the trail on
 * each shot, and stops in place at the bottom wall instead of being deactivated.
 */
using System.Collections;
using UnityEngine;

public class BallShowPreBall : Ball
{
	public TrailRenderer m_goTrail;

	protected override void Awake()
	{
		base.Awake();

		RenderQueueModifier modifier = m_goTrail.gameObject.GetComponent<RenderQueueModifier>();
		if (modifier == null)
		{
			modifier = m_goTrail.gameObject.AddComponent<RenderQueueModifier>();
		}
		modifier.target = GameStage.Inst.effectDepth;
		modifier.type = RenderQueueModifier.renderType.back;
	}

	public override void Shot(Vector2 force)
	{
		base.Shot(force);
		
		m_goTrail.Clear();
	}

	private IEnumerator UpdateTrail()
	{
		yield return null;

		float fTime = m_goTrail.time;
		m_goTrail.time = 0f;
		m_goTrail.Clear();
		yield return null;
		m_goTrail.time = fTime;
	}

	/// <summary>
	/// Overrides the base deactivation, so the preview ball stays visible and its trail remains at
	/// the bottom wall.
	/// </summary>
	protected override void CollisionWallBottom()
	{
		rigid.velocity = Vector2.zero;
		rigid.AddForce(Vector3.zero);
	}
}
