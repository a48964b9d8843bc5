/*
 * Holds client-only flags and counters for tutorials, notice popups, rating prompts, new-page
 * marks, periodic check times, sound settings and terms agreement, and persists them to
 * SecurityPlayerPrefs. Each value is a private field behind a plain get/set property. Load reads
 * the stored keys, with booleans stored as 1 or 0, and applies the two sound settings to
 * SoundManager; Save writes the same keys back. Reset returns most fields to their Load defaults
 * in memory only, so Save has to follow for the change to reach prefs.
 */
using UnityEngine;

/// <summary>
/// 튜토리얼, 기타 클라이언트 도구들(서버에 올리지 않음)
/// </summary>
public class UserStuff
{
    // 튜토리얼
    private bool m_showTutorialSkillEquip;
    /// <summary>
    /// A tutorial flag reads back as true only when its stored value is exactly 1, so a missing key
    /// gives false.
    /// </summary>
    private bool m_showTutorialSkillUse;
    private bool m_showTutorialSkillPopup;
    private bool m_showTutorialCharacterPopup;
    private bool m_showTutorialSkillUsePopup;
    private bool m_showTutorialSkillLevelUpPopup;
    private int m_showTutorialSkillLevelUpCount; // 스킬 업 팝업이 자동으로 뜨게끔.
    /// <summary>
    /// Setters change memory only; nothing reaches prefs until Save runs.
    /// </summary>
    public bool showTutorialSkillEquip { get { return m_showTutorialSkillEquip; } set { m_showTutorialSkillEquip = value; } }
    public bool showTutorialSkillUse { get { return m_showTutorialSkillUse; } set { m_showTutorialSkillUse = value; } }
    public bool showTutorialSkillPopup { get { return m_showTutorialSkillPopup; } set { m_showTutorialSkillPopup = value; } }
    public bool showTutorialCharacterPopup { get { return m_showTutorialCharacterPopup; } set { m_showTutorialCharacterPopup = value; } }
    public bool showTutorialSkillUsePopup { get { return m_showTutorialSkillUsePopup; } set { m_showTutorialSkillUsePopup = value; } }
    public bool showTutorialSkillLevelUpPopup { get { return m_showTutorialSkillLevelUpPopup; } set { m_showTutorialSkillLevelUpPopup = value; } }
    public int showTutorialSkillLevelUpCount { get { return m_showTutorialSkillLevelUpCount; } set { m_showTutorialSkillLevelUpCount = value; } }

    // 챌린지2 출시 공지 팝업
    private bool m_showChallengeNoticePopup;
    /// <summary>
    /// The flag is stored under StuffChallengeNoticePopup, defaults to false and is cleared by
    /// Reset.
    /// </summary>
    public bool showChallengeNoticePopup { get { return m_showChallengeNoticePopup; } set { m_showChallengeNoticePopup = value; } }

    // 페이스북연동 공지 팝업
    private bool m_showFacebookLinkNoticePopup;
    private bool m_showFacebookLinkWarningPopup;
    /// <summary>
    /// The notice and warning flags are stored under separate keys and can differ.
    /// </summary>
    public bool showFacebookLinkNoticePopup { get { return m_showFacebookLinkNoticePopup; } set { m_showFacebookLinkNoticePopup = value; } }
    public bool showFacebookLinkWarningPopup { get { return m_showFacebookLinkWarningPopup; } set { m_showFacebookLinkWarningPopup = value; } }

    // 레이팅 관련
    private bool m_showRatingIgnore;
    /// <summary>
    /// The rating time is a plain int that defaults to 0 and is zeroed by Reset.
    /// </summary>
    private int m_showRatingTime;
    public bool showRatingIgnore { get { return m_showRatingIgnore; } set { m_showRatingIgnore = value; } }
    public int showRatingTime { get { return m_showRatingTime; } set { m_showRatingTime = value; } }

    // New 마크 데이터
    private bool m_newPageSkill;
    /// <summary>
    /// newPageChar and newPageSkill are stored as 1/0 and cleared by Reset.
    /// </summary>
    private bool m_newPageChar;
    private bool m_newPageChallenge;
    public bool newPageChar { get { return m_newPageChar; } set { m_newPageChar = value; } }
    public bool newPageSkill { get { return m_newPageSkill; } set { m_newPageSkill = value; } }
    public bool newPageChallenge { get { return m_newPageChallenge; } set { m_newPageChallenge = value; } }

    // 주기적 체크 시간
    private int m_gamePlayingTime;
    /// <summary>
    /// All five check times are plain ints that default to 0 when no key is stored and are zeroed
    /// by Reset.
    /// </summary>
    private int m_facebookLoadFriendTime;
    private int m_friendStageNumTime;
    private int m_challengeRankTime;
    private int m_actionLogTime;
    public int gamePlayingTime { get { return m_gamePlayingTime; } set { m_gamePlayingTime = value; } }
    public int facebookLoadFriendTime { get { return m_facebookLoadFriendTime; } set { m_facebookLoadFriendTime = value; } }
    public int friendStageNumTime { get { return m_friendStageNumTime; } set { m_friendStageNumTime = value; } }
    public int challengeRankTime { get { return m_challengeRankTime; } set { m_challengeRankTime = value; } }
    public int actionLogTime { get { return m_actionLogTime; } set { m_actionLogTime = value; } }

    // 설정 버튼
    private bool m_bgmOn;
    /// <summary>
    /// Unlike the other flags, the sound settings default to on when no key is stored.
    /// </summary>
    private bool m_sfxOn;
    /// <summary>
    /// Setting bgmOn or sfxOn does not call SoundManager; only Load pushes the values there.
    /// </summary>
    public bool bgmOn { get { return m_bgmOn; } set { m_bgmOn = value; } }
    public bool sfxOn { get { return m_sfxOn; } set { m_sfxOn = value; } }

    // 약관 팝업 확인 체크
    private bool m_termsGame;
    /// <summary>
    /// The terms flags default to false, and Reset leaves them as they are.
    /// </summary>
    private bool m_termsUser;
    public bool termsGame { get { return m_termsGame; } set { m_termsGame = value; } }
    public bool termsUser { get { return m_termsUser; } set { m_termsUser = value; } }


    #region Save/Load

    /// <summary>
    /// Every field Load reads is replaced by its stored value or its default, so values set before
    /// Load are lost.
    /// </summary>
    public void Load()
    {
        // 튜토리얼
        m_showTutorialSkillEquip = SecurityPlayerPrefs.GetInt("StuffTutorialSkillEquip", 0) == 1 ? true : false;
        m_showTutorialSkillUse = SecurityPlayerPrefs.GetInt("StuffTutorialSkillUse", 0) == 1 ? true : false;
        m_showTutorialSkillPopup = SecurityPlayerPrefs.GetInt("StuffTutorialSkillPopup", 0) == 1 ? true : false;
        m_showTutorialCharacterPopup = SecurityPlayerPrefs.GetInt("StuffTutorialCharacterPopup", 0) == 1 ? true : false;
        m_showTutorialSkillUsePopup = SecurityPlayerPrefs.GetInt("StuffTutorialSkillUsePopup", 0) == 1 ? true : false;
        m_showTutorialSkillLevelUpPopup = SecurityPlayerPrefs.GetInt("StuffTutorialSkillLevelUpPopup", 0) == 1 ? true : false;
        // The level-up count is read as a raw int, not as a 0/1 flag.
        m_showTutorialSkillLevelUpCount = SecurityPlayerPrefs.GetInt("StuffTutorialSkillLevelUpCount", 0);

        // 챌린지2
        m_showChallengeNoticePopup = SecurityPlayerPrefs.GetInt("StuffChallengeNoticePopup", 0) == 1 ? true : false;

        // 페이스북연동 공지
        m_showFacebookLinkNoticePopup = SecurityPlayerPrefs.GetInt("StuffFacebookLinkNoticePopup", 0) == 1 ? true : false;
        m_showFacebookLinkWarningPopup = SecurityPlayerPrefs.GetInt("StuffFacebookLinkWarningPopup", 0) == 1 ? true : false;

        // 레이팅 관련
        m_showRatingIgnore = SecurityPlayerPrefs.GetInt("StuffRatingIgnore", 0) == 1 ? true : false;
        // The rating time is read as a raw int with default 0.
        m_showRatingTime = SecurityPlayerPrefs.GetInt("StuffRatingTime", 0);

        // New 마크 데이터
        m_newPageChar = SecurityPlayerPrefs.GetInt("StuffNewPageChar", 0) == 1 ? true : false;
        m_newPageSkill = SecurityPlayerPrefs.GetInt("StuffNewPageSkill", 0) == 1 ? true : false;

        // 주기적 체크 시간
        m_gamePlayingTime = SecurityPlayerPrefs.GetInt("StuffGamePlayingTime", 0);
        // Each check time uses its own key, so one reading 0 does not affect the others.
        m_facebookLoadFriendTime = SecurityPlayerPrefs.GetInt("StuffFacebookLoadFriendTime", 0);
        m_friendStageNumTime = SecurityPlayerPrefs.GetInt("StuffFriendStageNumTime", 0);
        m_challengeRankTime = SecurityPlayerPrefs.GetInt("StuffChallengeRankTime", 0);
        m_actionLogTime = SecurityPlayerPrefs.GetInt("StuffActionLogTime", 0);

        // 설정
        m_bgmOn = SecurityPlayerPrefs.GetInt("StuffBgmOn", 1) == 1 ? true : false;
        m_sfxOn = SecurityPlayerPrefs.GetInt("StuffSfxOn", 1) == 1 ? true : false;
        // SoundManager.Inst has to be usable when Load runs, because the sound settings are
        // applied immediately.
        SoundManager.Inst.SetEnableBgm(m_bgmOn);
        SoundManager.Inst.SetEnableSfx(m_sfxOn);

        // 약관
        m_termsGame = SecurityPlayerPrefs.GetInt("StuffTermsGame", 0) == 1 ? true : false;
        // The terms flags are read last and, like the others, are true only for a stored 1.
        m_termsUser = SecurityPlayerPrefs.GetInt("StuffTermsUser", 0) == 1 ? true : false;
    }

    /// <summary>
    /// Writes the same keys Load reads, so a key renamed in only one of the two methods breaks the
    /// round trip.
    /// </summary>
    public void Save()
    {
        // 튜토리얼
        SecurityPlayerPrefs.SetInt("StuffTutorialSkillEquip", m_showTutorialSkillEquip ? 1 : 0);
        // true is written as 1 and false as 0, matching the == 1 test in Load.
        SecurityPlayerPrefs.SetInt("StuffTutorialSkillUse", m_showTutorialSkillUse ? 1 : 0);
        SecurityPlayerPrefs.SetInt("StuffTutorialSkillPopup", m_showTutorialSkillPopup ? 1 : 0);
        SecurityPlayerPrefs.SetInt("StuffTutorialCharacterPopup", m_showTutorialCharacterPopup ? 1 : 0);
        SecurityPlayerPrefs.SetInt("StuffTutorialSkillUsePopup", m_showTutorialSkillUsePopup ? 1 : 0);
        SecurityPlayerPrefs.SetInt("StuffTutorialSkillLevelUpPopup", m_showTutorialSkillLevelUpPopup ? 1 : 0);
        // The level-up count is written unchanged.
        SecurityPlayerPrefs.SetInt("StuffTutorialSkillLevelUpCount", m_showTutorialSkillLevelUpCount);

        // 챌린지2
        SecurityPlayerPrefs.SetInt("StuffChallengeNoticePopup", m_showChallengeNoticePopup ? 1 : 0);

        // 페이스북연동 공지
        SecurityPlayerPrefs.SetInt("StuffFacebookLinkNoticePopup", m_showFacebookLinkNoticePopup ? 1 : 0);
        SecurityPlayerPrefs.SetInt("StuffFacebookLinkWarningPopup", m_showFacebookLinkWarningPopup ? 1 : 0);

        // 레이팅 관련
        SecurityPlayerPrefs.SetInt("StuffRatingIgnore", m_showRatingIgnore ? 1 : 0);
        // The rating time is stored as its raw int.
        SecurityPlayerPrefs.SetInt("StuffRatingTime", m_showRatingTime);

        // New 마크 데이터
        SecurityPlayerPrefs.SetInt("StuffNewPageChar", m_newPageChar ? 1 : 0);
        SecurityPlayerPrefs.SetInt("StuffNewPageSkill", m_newPageSkill ? 1 : 0);

        // 주기적 체크 시간
        SecurityPlayerPrefs.SetInt("StuffGamePlayingTime", m_gamePlayingTime);
        // Check times are written unchanged, so whatever unit the callers use is kept as is.
        SecurityPlayerPrefs.SetInt("StuffFacebookLoadFriendTime", m_facebookLoadFriendTime);
        SecurityPlayerPrefs.SetInt("StuffFriendStageNumTime", m_friendStageNumTime);
        SecurityPlayerPrefs.SetInt("StuffChallengeRankTime", m_challengeRankTime);
        SecurityPlayerPrefs.SetInt("StuffActionLogTime", m_actionLogTime);

        // 설정
        SecurityPlayerPrefs.SetInt("StuffBgmOn", m_bgmOn ? 1 : 0);
        // The sound settings are saved as 1/0, so a stored 0 overrides their default of on at the
        // next Load.
        SecurityPlayerPrefs.SetInt("StuffSfxOn", m_sfxOn ? 1 : 0);

        // 약관
        SecurityPlayerPrefs.SetInt("StuffTermsGame", m_termsGame ? 1 : 0);
        // The terms flags are written like the other flags.
        SecurityPlayerPrefs.SetInt("StuffTermsUser", m_termsUser ? 1 : 0);
    }

    /// <summary>
    /// 초기화 버튼 리셋시
    /// </summary>
    public void Reset()
    {
        // Reset leaves bgmOn, sfxOn, termsGame and termsUser unchanged and writes nothing to
        // prefs.
        m_showTutorialSkillEquip = false;
        m_showTutorialSkillUse = false;
        m_showTutorialSkillPopup = false;
        m_showTutorialCharacterPopup = false;
        m_showTutorialSkillUsePopup = false;
        m_showTutorialSkillLevelUpPopup = false;
        // The count goes back to 0, its Load default.
        m_showTutorialSkillLevelUpCount = 0;

        m_showChallengeNoticePopup = false;

        m_showFacebookLinkNoticePopup = false;
        m_showFacebookLinkWarningPopup = false;

        m_showRatingIgnore = false;
        // The rating flag and time return to false and 0, matching a fresh Load with no keys
        // stored.
        m_showRatingTime = 0;

        m_newPageChar = false;
        m_newPageSkill = false;

        // Each check time returns to 0.
        m_gamePlayingTime = 0;
        m_facebookLoadFriendTime = 0;
        m_friendStageNumTime = 0;
        m_challengeRankTime = 0;
        m_actionLogTime = 0;
    }
    #endregion
}
