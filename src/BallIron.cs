/*
 * Iron ball with a trail. Awake sets the trail to render behind the stage effect depth, and each
 * shot clears the trail and starts UpdateTrail.
 */
using System.Collections;
using UnityEngine;

public class BallIron : Ball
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
		// Started by name, so the string must match the method name.
		StartCoroutine("UpdateTrail");
	}

	private IEnumerator UpdateTrail()
	{
		// The trail time is zeroed for one frame, which discards points laid while the ball jumps
		// to its start position, and then the original length is restored.
		yield return null;

		float fTime = m_goTrail.time;
		m_goTrail.time = 0f;
		m_goTrail.Clear();
		yield return null;
		m_goTrail.time = fTime;
	}
}
