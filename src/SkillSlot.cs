/*
 * One of the skill page's three equip slots. Init records the equipped row, slot index and owning
 * PageSkill, draws icon and level when a row is given, and shows exactly one of the Locked, Open
 * or Equipped groups. A click on a slot that is not Locked reports its index to
 * PageSkill.OnClickedSkillSlot, which decides whether to equip or show info.
 */
using UnityEngine;

public class SkillSlot : MonoBehaviour
{
	private int m_index;

	private CSVSkillInfo m_csv;
	public CSVSkillInfo csv
	{
		get { return m_csv; }
	}

	private PageSkill m_parent;

	public UISprite m_goIcon;
	public UILabel m_goLevel;
	public UILabel m_goLevelMax;
	public UILabel m_goOpenStageNum;

	private Const.SkillSlotStatus m_status;
	public Const.SkillSlotStatus status
	{
		get { return m_status; }
	}

	public GameObject m_goLocked;
	public GameObject m_goOpen;
	public GameObject m_goEquipped;
	public GameObject m_goTouchGuide;

	public void Init( Const.SkillSlotStatus status, CSVSkillInfo csv, int openStageNum, int index, PageSkill parent )
	{
		m_csv = csv;
		m_index = index;
		m_parent = parent;

		// With a null row the icon and level labels keep their earlier values.
		if( null != csv )
		{
			m_goIcon.spriteName = csv.spriteNameOn;

			if( csv.level == csv.levelMax )
			{
				m_goLevelMax.gameObject.SetActive( true );
				m_goLevel.gameObject.SetActive( false );
			}
			else
			{
				m_goLevelMax.gameObject.SetActive( false );
				m_goLevel.gameObject.SetActive( true );

				m_goLevel.SetParam( csv.level.ToString() );
			}
		}
		// The unlock stage text is set in every status, not only Locked.
		m_goOpenStageNum.SetParam( openStageNum.ToString() );

		m_status = status;
		switch( status )
		{
			case Const.SkillSlotStatus.Locked:
			{
				m_goLocked.SetActive( true );
				m_goOpen.SetActive( false );
				m_goEquipped.SetActive( false );
			}
			break;
			
			case Const.SkillSlotStatus.Open:
			{
				m_goLocked.SetActive( false );
				m_goOpen.SetActive( true );
				m_goEquipped.SetActive( false );
			}
			break;
			
			case Const.SkillSlotStatus.Equipped:
			{
				m_goLocked.SetActive( false );
				m_goOpen.SetActive( false );
				m_goEquipped.SetActive( true );
			}
			break;
			
			default:
			{
				Debug.LogError( "[InvenSkill] Invalid SkillSlotStatus : " + status );
			}
			break;
		}
	}

	public void OnClicked()
	{
		// Locked slots ignore clicks; m_index tells the page which slot was pressed.
		if( m_status == Const.SkillSlotStatus.Locked )
		{
			return;
		}
		m_parent.OnClickedSkillSlot( m_index );
	}

	public void SetShowTouch( bool show )
	{
		if( show == true )
		{
			m_goTouchGuide.SetActive( true );
		}
		else
		{
			m_goTouchGuide.SetActive( false );
		}
	}
}
