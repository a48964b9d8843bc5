/*
 * Buttons are built from the stage table on enable and on Reload, reusing the buttons already made
 * and adding more as needed.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The chapter page: one stage button per stage, the next stage to play tinted.
/// </summary>
public class PageChapter : PageListPage
{
	public StageButton m_prefabStageButton;
	public GameObject m_parentStageButton;
	private List<StageButton> m_stageButton = new List<StageButton>();
	public List<StageButton> stageButton { get { return m_stageButton; } }

	void OnEnable()
	{
		InitStageButton();
	}

	public override void Reload()
	{
		base.Reload();
		InitStageButton();
	}

	void InitStageButton()
	{
		// With clearStageNum at 4, the button for stage 5 is tinted.
		int nextStageNum = UserData.Inst.clearStageNum + 1;
		int index = 0;
		foreach (var pair in CSVManager.Inst.stageInfo)
		{
			// Buttons are only ever added; any past the table's count keep their old state.
			if (index >= m_stageButton.Count)
			{
				GameObject go = NGUITools.AddChild(m_parentStageButton, m_prefabStageButton.gameObject);
				m_stageButton.Add(go.GetComponent<StageButton>());
			}

			StageButton button = m_stageButton[index];
			button.SetStageNum(pair.Key);
			if (pair.Key == nextStageNum)
			{
				button.SetSelectedColor();
			}
			else
			{
				button.SetDefaultColor();
			}
			index++;
		}
	}
}
