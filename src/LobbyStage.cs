/*
 * Awake loads the user data and starts Facebook before any page is built. SetPage hides the page
 * that was shown and shows the new one. PlayStage fades out, swaps the lobby scene for the game
 * scene, starts the stage and fades in again, 0.3 seconds each way. ShowLobby reverses the swap.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// The lobby scene: its pages, the coin and version labels, and the way into and back from the
/// game scene.
/// </summary>
public class LobbyStage : MonoBehaviour
{
	private static LobbyStage m_inst = null;
	public static LobbyStage Inst { get { return m_inst; } }

	public enum Page
	{
		Chapter = 0,
		Skill,
		Shop,
	}

	const float FadeTime = 0.3f;

	public GameObject m_goLobbyScene;
	public GameObject m_goGameScene;
	public PageChapter m_pageChapter;
	public PageSkill m_pageSkill;
	public PageShop m_pageShop;
	public UILabel m_goCoin;
	public UILabel m_goVersion;

	private Page m_page = Page.Chapter;
	public Page page { get { return m_page; } }
	private bool m_isSetPage = false;

	void Awake()
	{
		m_inst = this;
		UserData.Inst.Load();
		FacebookManager.Inst.Init();
	}

	void Start()
	{
		m_goVersion.text = Version.Inst.ShowVersion;
		SetPage(Page.Chapter);
	}

	void LateUpdate()
	{
		m_goCoin.SetParam(UserData.Inst.coin);
	}

	PageListPage GetPage(Page page)
	{
		switch (page)
		{
			case Page.Skill:
				return m_pageSkill;
			case Page.Shop:
				return m_pageShop;
			default:
				return m_pageChapter;
		}
	}

	public void SetPage(Page page)
	{
		// The first SetPage, or the first after a stage has started, has no shown page to hide.
		if (m_isSetPage == true)
		{
			GetPage(m_page).SetPageMyself(false);
			GetPage(m_page).gameObject.SetActive(false);
		}
		m_isSetPage = true;
		m_page = page;
		GetPage(m_page).gameObject.SetActive(true);
		GetPage(m_page).SetPageMyself(true);
	}

	public void DoPlayStage(int stageNum)
	{
		StartCoroutine(PlayStage(stageNum));
	}

	IEnumerator PlayStage(int stageNum)
	{
		FadeInOutManager.Inst.gameObject.SetActive(true);
		FadeInOutManager.Inst.SetFadeOut();
		yield return new WaitForSeconds(FadeTime);

		GetPage(m_page).SetPageMyself(false);
		// The page left for the game scene is treated as not shown, so the SetPage called from
		// ShowLobby does not hide it again.
		m_isSetPage = false;
		m_goLobbyScene.SetActive(false);
		m_goGameScene.SetActive(true);
		GameStage.Inst.StartStage(stageNum);

		FadeInOutManager.Inst.SetFadeIn();
		yield return new WaitForSeconds(FadeTime);
		FadeInOutManager.Inst.EndEffect();
	}

	/// <summary>
	/// Back from the game scene to the chapter page.
	/// </summary>
	public void ShowLobby()
	{
		m_goGameScene.SetActive(false);
		m_goLobbyScene.SetActive(true);
		FadeInOutManager.Inst.gameObject.SetActive(true);
		FadeInOutManager.Inst.SetLobbyIn();
		// Reloaded before it is shown so that its buttons reflect the stage just played.
		m_pageChapter.Reload();
		SetPage(Page.Chapter);
	}
}
