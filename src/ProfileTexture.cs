/*
 * Shows a profile picture for a Facebook id, with a default image while the texture is missing.
 * Init uses the signed-in account's own profile when the id matches its unique id and the friend
 * cache otherwise, requesting a load when nothing is there. LateUpdate then rechecks the same
 * source every two seconds while the default shows and swaps in the texture once it appears.
 */
using UnityEngine;

public class ProfileTexture : MonoBehaviour
{
	public GameObject m_goDefault;
	public GameObject m_goProfile;
	public UITexture m_goTexture;
	
	private float m_lastCheckTime;
	/// <summary>
	/// Empty means no id; LateUpdate polls only for a non-empty id, and Reset sets it back to stop
	/// polling.
	/// </summary>
	private string m_facebookId = string.Empty;

	public void Reset()
	{
		m_facebookId = string.Empty;
	}

	public void Init( string facebookId )
	{
		m_facebookId = facebookId;

		if( m_facebookId == UserData.Inst.account.facebookUniqueID )
		{
			Texture2D tex = UserData.Inst.account.profile;
			if( null == tex )
			{
				InitDefault();
				UserData.Inst.account.LoadFacebookProfile();
			}
			else
			{
				InitProfile( tex );
			}
		}
		else
		{
			Texture2D tex = UserData.Inst.friend.GetProfileTexture( m_facebookId );
			if( null == tex )
			{
				InitDefault();
				UserData.Inst.friend.RequestProfileTexture( m_facebookId );
			}
			else
			{
				InitProfile( tex );
			}
			
			// The poll timer is restarted only for friend ids.
			m_lastCheckTime = Time.time;
		}
	}
	
	private void InitDefault()
	{
		m_goDefault.SetActive( true );
		m_goProfile.SetActive( false );
	}
	
	private void InitProfile( Texture2D texture )
	{
		m_goDefault.SetActive( false );
		m_goProfile.SetActive( true );

		m_goTexture.mainTexture = texture;
	}
	
	private void LateUpdate()
	{
		if( m_facebookId != string.Empty )
		{
			// Checks happen only while the default image is active, so once a texture is shown
			// polling stops.
			if( m_goDefault.activeSelf == true )
			{
				if( Time.time - m_lastCheckTime > 2.0f )
				{
					m_lastCheckTime = Time.time;
					
					if( m_facebookId == UserData.Inst.account.facebookUniqueID )
					{
						Texture2D tex = UserData.Inst.account.profile;
						if( null != tex )
						{
							InitProfile( tex );
						}
					}
					else
					{
						Texture2D tex = UserData.Inst.friend.GetProfileTexture( m_facebookId );
						if( null != tex )
						{
							InitProfile( tex );
						}
					}
				}
			}
		}
	}
}
