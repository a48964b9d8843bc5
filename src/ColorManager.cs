using UnityEngine;

/// <summary>
/// The background colour steps of a box, from full durability to nearly broken, and the outline
/// of its durability number.
/// </summary>
public class BoxColor
{
	public Color[] bg;
	public Color durationOutline;

	public BoxColor(Color durationOutline, params Color[] bg)
	{
		this.bg = bg;
		this.durationOutline = durationOutline;
	}
}

/// <summary>
/// The box, challenge and skill colours.
/// </summary>
public class ColorManager
{
	private static ColorManager m_inst = null;
	public static ColorManager Inst
	{
		get
		{
			if (m_inst == null)
			{
				m_inst = new ColorManager();
			}
			return m_inst;
		}
	}

	BoxColor m_normal = new BoxColor(new Color(0.2f, 0.2f, 0.4f), new Color(0.4f, 0.5f, 1f), new Color(0.5f, 0.8f, 1f), new Color(0.5f, 1f, 0.6f), new Color(1f, 1f, 0.5f));
	BoxColor[] m_challenge = new BoxColor[]
	{
		null,
		new BoxColor(new Color(0.5f, 0f, 0f), new Color(1f, 0.2f, 0.2f), new Color(1f, 0.4f, 0.4f), new Color(1f, 0.6f, 0.6f), new Color(1f, 0.8f, 0.8f)),
		new BoxColor(new Color(0f, 0.4f, 0f), new Color(0.2f, 0.8f, 0.2f), new Color(0.4f, 0.9f, 0.4f), new Color(0.6f, 1f, 0.6f), new Color(0.8f, 1f, 0.8f)),
		new BoxColor(new Color(0f, 0f, 0.5f), new Color(0.2f, 0.2f, 1f), new Color(0.4f, 0.4f, 1f), new Color(0.6f, 0.6f, 1f), new Color(0.8f, 0.8f, 1f)),
	};
	Color[] m_skill = new Color[] { Color.white, new Color(1f, 0.2f, 0.2f), new Color(0.2f, 0.8f, 0.2f), new Color(0.2f, 0.2f, 1f) };

	public BoxColor GetBoxColor(Const.BoxColorType type)
	{
		return m_normal;
	}

	public BoxColor GetChallengeColor(Const.ChallengeColor color)
	{
		return m_challenge[(int)color] ?? m_normal;
	}

	/// <summary>
	/// The icon is drawn a shade darker than each background step, one colour per step.
	/// </summary>
	public Color[] GetChallengeIconColor(Const.ChallengeColor color)
	{
		Color[] bg = GetChallengeColor(color).bg;
		Color[] icon = new Color[bg.Length];
		for (int i = 0; i < bg.Length; ++i)
		{
			icon[i] = bg[i] * 0.7f;
		}
		return icon;
	}

	public Color GetSkillChallengeColor(Const.ChallengeColor color)
	{
		return m_skill[(int)color];
	}
}
