/*
 * Base for blocks on the grid. It stores the table row and grid position, loads an optional
 * destroy effect on Awake, and plays the slide-in or slide-out creation tween. Subclasses override
 * the turn hooks; IsEndTurnEnd reports false while the destroy effect plays, so turn processing
 * waits for it. LoadFromParam and SaveToParam reset the m_paramIdx cursor for subclasses that read
 * or write parameters.
 */
using UnityEngine;

public class Block : MonoBehaviour
{
	protected CSVBlockInfo m_csvBlockInfo;
	public CSVBlockInfo csvBlockInfo { get { return m_csvBlockInfo; } }
	protected Vector2 m_posInBlockList = new Vector2();
	public Vector2 posInBlockList { get { return m_posInBlockList; } }

	private UITweener[] m_tween;
	public UITweener[] tween { get { return m_tween; } set { m_tween = value; } }

	/// <summary>
	/// Must hold its value before Awake runs, because only Awake loads the destroy effect.
	/// </summary>
	protected Const.EffectType m_effectDestroyType;
	public GameObject m_effectParent;
	protected EffectParticle m_effectDestory;

	protected bool m_isPreview = false;
	protected int m_paramIdx;

	protected virtual void Awake()
	{
		if(m_effectDestroyType != Const.EffectType.None)
		{
			Const.Inst.LoadEffect(
				m_effectDestroyType, 
				m_effectParent, 
				GameStage.Inst.effectDepth,
				out m_effectDestory);
		}

		InitCreateTween();
	}

	public virtual void Init(int x, int y, CSVBlockInfo csv, int initDuration, bool showCreateEffect, bool isPreview)
	{
		m_csvBlockInfo = csv;
		m_posInBlockList.x = x;
		m_posInBlockList.y = y;

		m_isPreview = isPreview;
	}

	public virtual void LoadFromParam(int[] param)
	{
		m_paramIdx = 0;
	}

	public virtual void SaveToParam(int[] param)
	{
		m_paramIdx = 0;
	}

	public virtual void StartTurnEnd()
	{
		
	}

	/// <summary>
	/// False while the destroy effect is still playing; blocks without an effect report true at
	/// once.
	/// </summary>
	public virtual bool IsEndTurnEnd()
	{
		if (m_effectDestory != null)
		{
			if (m_effectDestory.IsPlaying())
			{
				return false;
			}
		}

		return true;
	}

	public virtual void StartNextTurnEnd()
	{

	}

	public virtual bool IsEndNextTurnEnd()
	{
		return true;
	}

	/// <summary>
	/// Called as blocks move between turns, keeping the stored grid position in step with the
	/// block's cell.
	/// </summary>
	public virtual void UpdateNextTurn(int x, int y, bool firstTurn)
	{
		m_posInBlockList.x = x;
		m_posInBlockList.y = y;
	}

	public virtual bool IsUsed()
	{
		return false;
	}

	public bool IsSelfPosInBlockList(Vector2 posInBlockList)
	{
		if (m_posInBlockList.x == posInBlockList.x
			&& m_posInBlockList.y == posInBlockList.y)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Blocks with a box count release from row 9 and others from row 8: y = 8 gives false for a
	/// box-count block and true for any other.
	/// </summary>
	public bool IsReleaseY(int y)
	{
		if (Const.Inst.IsEnableBoxCount(m_csvBlockInfo) == true)
		{
			return (9 <= y);
		}
		else
		{
			return (8 <= y);
		}
	}

	private TweenScale m_createTweenScale;
	private TweenPosition m_createTweenPosition;

	/// <summary>
	/// The tweens are added disabled so nothing plays until PlayCreateTween configures them.
	/// </summary>
	private void InitCreateTween()
	{
		m_createTweenScale = gameObject.AddComponent<TweenScale>();
		m_createTweenScale.enabled = false;
		m_createTweenPosition = gameObject.AddComponent<TweenPosition>();
		m_createTweenPosition.enabled = false;
	}

	/// <summary>
	/// Returns false, starting nothing, when either tween is missing or still playing. Forward
	/// grows the x scale from 0 to 1 while sliding in from 73 units to the right; reverse does the
	/// opposite. For a block at (100,0,0), forward moves it from (173,0,0) to (100,0,0).
	/// </summary>
	public virtual bool PlayCreateTween(float duration, bool forward)
	{
		if(m_createTweenScale == null)
		{
			Debug.LogError("[Block] Invalid CreateTweenScale");
			return false;
		}
		if (m_createTweenPosition == null)
		{
			Debug.LogError("[Block] Invalid CreateTweenPosition");
			return false;
		}

		// 애니메이션이 끝나지 않았으면 검사하지 않는다.
		if(IsPlayingCreateTween())
		{
			return false;
		}
		
		if(forward)
		{
			m_createTweenScale.from = new Vector3(0f, 1f, 1f);
			m_createTweenScale.to = Vector3.one;
		}
		else
		{
			m_createTweenScale.from = Vector3.one;
			m_createTweenScale.to = new Vector3(0f, 1f, 1f);
		}
		m_createTweenScale.duration = duration;
		m_createTweenScale.ResetToBeginning();
		m_createTweenScale.enabled = true;

		// The slide is measured from wherever the block currently sits.
		Vector3 localOriginPosition = transform.localPosition;
		if (forward)
		{
			m_createTweenPosition.from = localOriginPosition + new Vector3(73f, 0, 0);
			m_createTweenPosition.to = localOriginPosition;
		}
		else
		{
			m_createTweenPosition.from = localOriginPosition;
			m_createTweenPosition.to = localOriginPosition + new Vector3(73f, 0, 0);
		}
		m_createTweenPosition.duration = duration;
		m_createTweenPosition.ResetToBeginning();
		m_createTweenPosition.enabled = true;

		return true;
	}

	/// <summary>
	/// Reports playing while the position tween component is enabled.
	/// </summary>
	public bool IsPlayingCreateTween()
	{
		if(m_createTweenPosition.enabled == true || m_createTweenPosition.enabled == true)
		{
			return true;
		}

		return false;
	}
}
