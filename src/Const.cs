using UnityEngine;

/// <summary>
/// Shared constants and enums, system values from the SystemValue table and the effect loader.
/// </summary>
public class Const
{
	private static Const m_inst = null;
	public static Const Inst
	{
		get
		{
			if (m_inst == null)
			{
				m_inst = new Const();
			}
			return m_inst;
		}
	}

	public enum EffectType
	{
		None = 0,
		BoxDestroy,
		BoxBombDefault,
		BoxBombDestroy,
		BoxClaymoreDestroy,
		BoxGuardCreate,
		BoxGuardHit,
		BoxGuardDestroy,
		BoxHiddenShow,
		BoxFishDestroyWaiting,
		BoxFishDestroyBefore,
		BoxFishDestroy,
		BoxElectricHit,
		BoxElectricShock,
		SkillIronBallBomb,
		SkillClaymoreBallDestroy,
	}

	public enum SoundType
	{
		BoxHit = 0,
		BoxDestroy,
		BoxBombDestroy,
		BoxClaymoreDestroy,
		BoxGhostChange,
		BoxFishHit,
		BoxFishDestroy,
		SkillIronBallBomb,
		SkillClaymoreBomb,
	}

	public enum ChallengeColor
	{
		None = 0,
		Red,
		Green,
		Blue,
	}

	public enum BoxColorType
	{
		Normal = 0,
	}

	public enum SkillType
	{
		None = 0,
		MultiShot = 1,
		GigaBallBreaker = 3,
		Electric = 7,
		IronBallBomb = 9,
		DynamiteBaseball = 10,
		Claymore = 11,
		Fordiffi = 12,
	}

	public enum InvenSkillStatus
	{
		Empty = 0,
		Locked,
		NoPurchased,
		LevelUpAndEquip,
		LevelUpAndUnequip,
		LevelMaxAndEquip,
		LevelMaxAndUnequip,
	}

	public enum SkillSlotStatus
	{
		Locked = 0,
		Open,
		Equipped,
	}

	/// <summary>
	/// Shows the durability of hidden boxes while they are hidden (a debug switch).
	/// </summary>
	public bool showBoxHidden = false;

	/// <summary>
	/// The effect playing times in seconds; an effect reports playing for this long after Play.
	/// </summary>
	const float m_effectPlayingTime = 0.5f;

	public float GetSystemValue(CSVSystemValue.Key key)
	{
		CSVSystemValue csv;
		if (CSVManager.Inst.systemValue.TryGetValue(key, out csv) == false)
		{
			Debug.LogError("[Const] Invalid SystemValue Key : " + key);
			return 0f;
		}
		return csv.value;
	}

	/// <summary>
	/// Only the blocks whose table row says so count for the stage clear and the destroy points.
	/// </summary>
	public bool IsEnableBoxCount(CSVBlockInfo csv)
	{
		if (csv == null)
		{
			return false;
		}
		return csv.boxCount;
	}

	/// <summary>
	/// Creates the effect under parent, hidden until it is played, and renders it in front of the
	/// depth widget.
	/// </summary>
	public void LoadEffect(EffectType type, GameObject parent, UIWidget depth, out EffectParticle effect)
	{
		// The particle art is not part of the scripts: the effect is a blank placeholder object.
		GameObject go = new GameObject(type.ToString());
		go.transform.SetParent(parent != null ? parent.transform : null);
		go.transform.localPosition = Vector3.zero;
		go.SetActive(false);

		effect = go.AddComponent<EffectParticle>();
		effect.m_playingTime = m_effectPlayingTime;

		RenderQueueModifier modifier = go.AddComponent<RenderQueueModifier>();
		modifier.target = depth;
		modifier.type = RenderQueueModifier.renderType.front;
	}
}
