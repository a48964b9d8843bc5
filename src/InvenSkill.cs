/*
 * Init takes the cell's status and skill row and shows parts according to the status: the icon for
 * any non-empty cell, the level for bought skills, and the equipped mark for the two Equip states.
 * A click goes to the owning PageSkill with the skill type.
 */
using UnityEngine;

/// <summary>
/// One cell of the skill inventory: the skill's icon and level, or nothing for an empty cell.
/// </summary>
public class InvenSkill : MonoBehaviour
{
	public SkillInfoIcon m_goSkillInfoIcon;
	public SkillLevel m_goSkillLevel;
	public GameObject m_goSelect;
	public GameObject m_goEquipped;
	public BoxCollider m_goCollider;

	private Const.InvenSkillStatus m_status;
	public Const.InvenSkillStatus status { get { return m_status; } }
	private CSVSkillInfo m_csv;
	public CSVSkillInfo csv { get { return m_csv; } }
	public BoxCollider goCollider { get { return m_goCollider; } }
	private PageSkill m_parent;

	public void Init(Const.InvenSkillStatus status, CSVSkillInfo csv, PageSkill parent)
	{
		m_status = status;
		m_csv = csv;
		m_parent = parent;

		// A null row counts as empty whatever the status says.
		bool empty = (status == Const.InvenSkillStatus.Empty || csv == null);
		m_goSkillInfoIcon.gameObject.SetActive(empty == false);
		if (empty == false)
		{
			m_goSkillInfoIcon.Init(status, csv);
		}

		// Locked and NoPurchased skills show an icon but no level.
		bool purchased = (empty == false && status != Const.InvenSkillStatus.Locked && status != Const.InvenSkillStatus.NoPurchased);
		m_goSkillLevel.gameObject.SetActive(purchased);
		if (purchased == true)
		{
			m_goSkillLevel.InitSkillLevel(csv.level, csv.levelMax);
		}
		m_goEquipped.SetActive(status == Const.InvenSkillStatus.LevelUpAndEquip || status == Const.InvenSkillStatus.LevelMaxAndEquip);
	}

	public void SetSelect(bool select)
	{
		m_goSelect.SetActive(select);
	}

	public void OnClicked()
	{
		// Empty cells ignore clicks.
		if (m_csv == null)
		{
			return;
		}
		m_parent.OnClickedInvenSkill((Const.SkillType)m_csv.skillType);
	}
}
