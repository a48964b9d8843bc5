/*
 * Shows a skill's level as a number, or the max label when level equals levelMax, keeping exactly
 * one of the two labels active.
 */
using UnityEngine;

public class SkillLevel : MonoBehaviour
{
	public UILabel m_levelNum;
	public UILabel m_levelMax;

	public void InitSkillLevel( int level, int levelMax )
	{
		if( level == levelMax )
		{
			m_levelMax.gameObject.SetActive( true );
			m_levelNum.gameObject.SetActive( false );
		}
		else
		{
			m_levelMax.gameObject.SetActive( false );
			m_levelNum.gameObject.SetActive( true );

			m_levelNum.SetParam( level );
		}
	}
}
