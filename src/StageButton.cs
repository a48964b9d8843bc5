/*
 * A stage select button: shows a stage number, starts that stage through LobbyStage on click, and
 * switches its sprite between a selected color and the color it had at Awake.
 */
using UnityEngine;

public class StageButton : MonoBehaviour
{
	public UISprite m_goSprite;
	public Color m_selectedColor;
	private Color m_defaultColor;

	public UILabel m_goStageNum;

	private int m_stageNum;

	private void Awake()
	{
		// Captured once so SetDefaultColor can restore it after SetSelectedColor.
		m_defaultColor = m_goSprite.color;
	}

	public void SetStageNum( int stageNum )
	{
		m_stageNum = stageNum;
		m_goStageNum.SetParam( stageNum.ToString() );
	}

	public void OnClicked()
	{
		LobbyStage.Inst.DoPlayStage( m_stageNum );
	}

	public void SetSelectedColor()
	{
		m_goSprite.color = m_selectedColor;
	}

	public void SetDefaultColor()
	{
		m_goSprite.color = m_defaultColor;
	}
}
