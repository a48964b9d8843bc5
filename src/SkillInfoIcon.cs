/*
 * Draws a skill icon in one of three looks: locked, not bought or owned. Init copies the row's on
 * and off sprite names to every enabled and disabled icon and sets the unlock stage text, then
 * SetStatus shows exactly one state group; the four owned statuses share the Purchased look.
 */
using UnityEngine;

public class SkillInfoIcon : MonoBehaviour
{
	public UISprite[] m_goIconEnable;
	public UISprite[] m_goIconDisable;
	public UILabel m_goOpenStageNum;

	// Lock
	public GameObject m_goLocked;

	// No purchased
	public GameObject m_goNoPurchased;

	// Purchased
	public GameObject m_goPurchased;



	private CSVSkillInfo m_csv;
	public CSVSkillInfo csv
	{
		get { return m_csv; }
	}

	public void Init( Const.InvenSkillStatus status, CSVSkillInfo csv )
	{
		m_csv = csv;

		// With a null row the sprites and stage text keep their earlier values and only the state
		// group changes.
		if( null != csv )
		{
			for( int i = 0; i < m_goIconEnable.Length; ++i )
			{
				m_goIconEnable[ i ].spriteName = csv.spriteNameOn;
			}
			for( int i = 0; i < m_goIconDisable.Length; ++i )
			{
				m_goIconDisable[ i ].spriteName = csv.spriteNameOff;
			}
			m_goOpenStageNum.SetParam( csv.openStageNum.ToString() );
		}

		SetStatus( status );
	}

	public void SetStatus( Const.InvenSkillStatus status )
	{
		switch( status )
		{
			case Const.InvenSkillStatus.Locked:
			{
				m_goLocked.SetActive( true );
				m_goNoPurchased.SetActive( false );
				m_goPurchased.SetActive( false );
			}
			break;

			case Const.InvenSkillStatus.NoPurchased:
			{
				m_goLocked.SetActive( false );
				m_goNoPurchased.SetActive( true );
				m_goPurchased.SetActive( false );
			}
			break;

			case Const.InvenSkillStatus.LevelUpAndEquip:
			case Const.InvenSkillStatus.LevelUpAndUnequip:
			case Const.InvenSkillStatus.LevelMaxAndEquip:
			case Const.InvenSkillStatus.LevelMaxAndUnequip:
			{
				m_goLocked.SetActive( false );
				m_goNoPurchased.SetActive( false );
				m_goPurchased.SetActive( true );
			}
			break;

			default:
			{
				// An unknown status is logged and the groups are left as they were.
				Debug.LogError( "[InvenSkill] Invalid InvenSkillStatus : " + status );
			}
			break;
		}
	}
}
