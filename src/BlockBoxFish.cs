/*
 * A box that stays on the board after its durability runs out, hidden behind a waiting effect,
 * then spawns balls with a burst at the next turn end. While hidden it ignores collisions and
 * damage. A row of icons shows the durability stage, picked each frame in LateUpdate from
 * thresholds computed in Init. The flag m_addBallEnable limits the burst to once per Init or
 * enable cycle. The flag m_isWaitTurnEnd holds IsEndTurnEnd at false until the burst coroutine
 * finishes.
 */
using UnityEngine;
using System.Collections;

public class BlockBoxFish : BlockBoxSpecial
{
    public GameObject m_goHideUI; // 숨겨진 상태에 보이는 UI 묶음
    bool m_hide;

    int m_paramBallCountPercent; // 파괴시 생성되는 볼의 비율
    int m_paramBallPower; // 공격력
    int m_paramCharInfoKey; // 공격력 증감

    public GameObject[] m_goIconList;
    public TweenAlpha[] m_goHitList;

    /// <summary>
    /// Holds one durability threshold per icon, from the highest for icon 0 downward.
    /// </summary>
    int[] m_iconStepMax;


    bool m_addBallEnable = true; // 강제 파괴가 되었을 때 공들 소환이 계속 호출되는 버그 수정

    EffectParticle m_effectDestroyWaiting;
    EffectParticle m_effectDestroyBefore;
    EffectParticle m_effectDestroyPang;
    bool m_isWaitTurnEnd = false;

    protected override void Awake()
    {
        m_effectDestroyType = Const.EffectType.BoxFishDestroy;
        base.Awake();

        m_iconStepMax = new int[m_goIconList.Length];
    }

    /// <summary>
    /// Loads the effects once, hides them on every enable, and shows the box.
    /// </summary>
    void OnEnable()
    {
        if (m_effectDestroyWaiting == null)
        {
            Const.Inst.LoadEffect(Const.EffectType.BoxFishDestroyWaiting, m_effectParent, GameStage.Inst.effectDepth, out m_effectDestroyWaiting);
        }
        if (m_effectDestroyBefore == null)
        {
            Const.Inst.LoadEffect(Const.EffectType.BoxFishDestroyBefore, m_effectParent, GameStage.Inst.effectDepth, out m_effectDestroyBefore);
        }
        if (m_effectDestroyPang == null)
        {
            Const.Inst.LoadEffect(Const.EffectType.BoxFishDestroy, m_effectParent, GameStage.Inst.effectDepth, out m_effectDestroyPang);
        }

        m_effectDestroyWaiting.gameObject.SetActive(false);
        m_effectDestroyBefore.gameObject.SetActive(false);
        m_effectDestroyPang.gameObject.SetActive(false);

        for (int i = 0; i < m_goHitList.Length; ++i)
        {
            m_goHitList[i].gameObject.SetActive(false);
        }

        SetHide(false);
    }

    /// <summary>
    /// Clears the turn flags so a re-enabled object starts with no pending burst.
    /// </summary>
    void OnDisable()
    {
        m_addBallEnable = true;
        m_isWaitTurnEnd = false;
    }

    public override void Init(int x, int y, CSVBlockInfo csv, int initDuration, bool showCreateEffect, bool isPreview)
    {
        base.Init(x, y, csv, initDuration, showCreateEffect, isPreview);        

        m_addBallEnable = true;
        m_isWaitTurnEnd = false;

        m_hide = false;

        m_paramBallCountPercent = m_csvBlockInfo.param[0].Data;
        m_paramBallPower = m_csvBlockInfo.param[1].Data;
        m_paramCharInfoKey = m_csvBlockInfo.param[2].Data;

        // With 3 icons and starting durability 30, the thresholds are 30, 20 and 10.
        for (int i = 0; i < m_goIconList.Length; ++i)
        {
            m_iconStepMax[i] = m_initDuration * (m_goIconList.Length - i) / m_goIconList.Length;
        }
    }

    protected override void SetDurationUI()
    {
        if (m_goDuration != null)
        {
            m_goDuration.text = m_duration.ToString();
        }
    }

    // icon change update
    void LateUpdate()
    {
        // Picks the last icon whose threshold is not below the durability. With thresholds 30, 20
        // and 10, durability 15 passes icons 0 and 1, stops at icon 2, and shows icon 1;
        // durability 0 shows the last icon.
        int stepIdx = 0;
        for (int i = 0; i < m_goIconList.Length; ++i)
        {
            if (m_duration > m_iconStepMax[i])
            {
                break;
            }
            stepIdx = i;
        }

        for (int i = 0; i < m_goIconList.Length; ++i)
        {
            m_goIconList[i].SetActive(stepIdx == i);
        }
    }


    /// <summary>
    /// Hidden is the broken state: the display UI and durability label are off, the hidden UI is
    /// on, and the waiting effect plays.
    /// </summary>
    void SetHide(bool hide)
    {
        m_hide = hide;

        if (m_hide == true)
        {
            m_goShowUI.SetActive(false);
            m_goDuration.gameObject.SetActive(false);
            m_goHideUI.SetActive(true);

            m_effectDestroyWaiting.gameObject.SetActive(true);
            m_effectDestroyWaiting.Play();
        }
        else
        {
            m_goShowUI.SetActive(true);
            m_goDuration.gameObject.SetActive(true);
            m_goHideUI.SetActive(false);
        }
    }

    // 블록이 파괴되었을 때
    public override void SetStatusDurationZero()
    {
        base.SetStatusDurationZero();

        SetHide(true);
    }

    /// <summary>
    /// Starts the burst only on the first turn end after breaking. Clearing m_addBallEnable keeps
    /// later turn ends from spawning balls again.
    /// </summary>
    public override void StartTurnEnd()
    {
        base.StartTurnEnd();

        if (m_hide == true && m_addBallEnable == true)
        {
            m_addBallEnable = false;
            m_isWaitTurnEnd = true;

            StartCoroutine("AddBallAndDestroy");
        }
    }

    /// <summary>
    /// Plays a pre-burst effect for 0.55 s, then spawns the balls and swaps to the burst effect.
    /// m_isWaitTurnEnd is cleared last, which lets the turn end complete.
    /// </summary>
    IEnumerator AddBallAndDestroy()
    {
        m_effectDestroyWaiting.Stop();
        m_effectDestroyBefore.gameObject.SetActive(true);
        m_effectDestroyBefore.Play();

        yield return new WaitForSeconds(0.55f);

        SoundManager.Inst.PlaySfx(Const.SoundType.BoxFishDestroy);

        // add ball
        int ballCount = GetCreateBallCount();
        int ballPower = m_paramBallPower;
        Vector3 diffPos = new Vector3(73f, -73f, 0f);
        Vector3 createPosWorld = transform.TransformPoint(diffPos);
        GameStage.Inst.AddBall(createPosWorld, m_paramCharInfoKey, ballCount, ballPower);

        // destroy effect
        m_effectDestroyBefore.Stop();
        m_effectDestroyPang.gameObject.SetActive(true);
        m_effectDestroyPang.Play();

        m_goHideUI.SetActive(false);
        m_isWaitTurnEnd = false;
    }

    public override bool IsEndTurnEnd()
    {
        if (m_isWaitTurnEnd == true)
        {
            return false;
        }

        return base.IsEndTurnEnd();
    }

    /// <summary>
    /// Always at least one ball: starting durability 3 at 25 percent gives 0, which is raised to 1.
    /// </summary>
    public override int GetCreateBallCount()
    {
        return Mathf.Max(1, (m_initDuration * m_paramBallCountPercent / 100));
    }

    public override bool IsEnableDiscount()
    {
        if (m_hide == true)
        {
            return false;
        }

        return base.IsEnableDiscount();
    }

    /// <summary>
    /// Unlike the base version, this always plays the fish hit sound, restarts the hit flash tweens
    /// on every hit, and disables the ball afterwards.
    /// </summary>
    public override void CollisionBall(Ball ball)
    {
        if (m_hide == true)
        {
            return;
        }

        int discount = ball.power;
        Discount(discount);

        SoundManager.Inst.PlaySfx(Const.SoundType.BoxFishHit);

        if (m_ballHitTween)
        {
            m_ballHitTween.PlayTweenOpenAnim();
        }

        if (ball.ignoreSkill == false)
        {
            SetSkillBall(ball, discount);
        }

        // hit effect
        for( int i=0; i<m_goHitList.Length;++i)
        {
            m_goHitList[i].gameObject.SetActive(true);
            m_goHitList[i].enabled = true;
            m_goHitList[i].ResetToBeginning();
        }

        // destroy ball
        ball.gameObject.SetActive(false);
    }

}
