/*
 * A box that switches between hidden and shown every turn; while hidden, its collider and display
 * UI are off and it refuses damage. Enabling starts it hidden. UpdateNextTurn flips m_hide at
 * once, but the visible switch happens later in UpdateWaiting through a horizontal flip of the
 * background. During the flip, m_isWaitNextTurnEnd keeps IsEndNextTurnEnd false. The hidden flag
 * is saved and loaded as 1 or 0 after the base fields.
 */
using UnityEngine;
using System.Collections;

public class BlockBoxGhost : BlockBoxSpecial
{
    public GameObject m_goHideUI; // 숨겨진 상태에 보이는 UI 묶음
    bool m_hide;

    // box color
    BoxColor m_boxColor;
    public TweenScale m_goTweenScale; // 해당 컴포넌트로  BG를 Flip시켜 연출 ( Hide <-> Show )

    public bool m_isWaitNextTurnEnd = false; // NextTurnEnd 딜레이 여부

    protected override void Awake()
    {
        m_effectDestroyType = Const.EffectType.BoxDestroy;
        base.Awake();
    }

    void OnDisable()
    {
        m_isWaitNextTurnEnd = false;
    }

    public override void Init(int x, int y, CSVBlockInfo csv, int initDuration, bool showCreateEffect, bool isPreview)
    {
        // m_boxColor has to be set before SetDurationUI reads its bg colours.
        InitBoxColor(Const.BoxColorType.Normal);

        base.Init(x, y, csv, initDuration, showCreateEffect, isPreview);

        m_isWaitNextTurnEnd = false;
        m_goTweenScale.enabled = false;
    }

    void InitBoxColor(Const.BoxColorType color)
    {
        m_boxColor = ColorManager.Inst.GetBoxColor(color);
    }

    public override void LoadFromParam(int[] param)
    {
        base.LoadFromParam(param);

        m_hide = param[m_paramIdx] == 1 ? true : false;
        SetHide(m_hide);
        ++m_paramIdx;
    }

    public override void SaveToParam(int[] param)
    {
        base.SaveToParam(param);

        param[m_paramIdx] = m_hide == true ? 1 : 0;
        ++m_paramIdx;
    }

    public override void SetStatusEnable()
    {
        base.SetStatusEnable();

        m_hide = true;
        SetHide(m_hide);
    }

    void SetHide(bool hide)
    {
        // UI 결정
        if (hide == true)
        {
            m_goShowUI.SetActive(false);
            m_collider.gameObject.SetActive(false);
            m_goHideUI.SetActive(true);
        }
        else
        {
            m_goShowUI.SetActive(true);
            m_collider.gameObject.SetActive(true);
            m_goHideUI.SetActive(false);
        }
    }

    // 블록이 파괴되었을 때
    public override void SetStatusDurationZero()
    {
        base.SetStatusDurationZero();

        m_goHideUI.SetActive(false);
    }

    public override void UpdateNextTurn(int x, int y, bool firstTurn)
    {
        base.UpdateNextTurn(x, y, firstTurn);

        // Only the logical flag changes here. On the first turn the UI is set to the opposite of
        // the new flag, which is the state shown before the flip.
        m_hide = !m_hide;
        if (firstTurn == true)
        {
            SetHide(!m_hide);
        } // firstTurn
    }

    public override bool IsEnableDiscount()
    {
        if (m_hide == true)
        {
            return false;
        }

        return base.IsEnableDiscount();
    }

    protected override void SetDurationUI()
    {
        base.SetDurationUI();

        // The background colour steps with damage taken. With 4 colours and starting durability
        // 20, durability 20 gives index 0, durability 5 gives 4 * 15 / 20 = 3, and durability 0
        // gives 4, which is clamped to 3. A zero starting durability skips this, so there is no
        // division by zero.
        if (m_initDuration > 0)
        {
            if (m_boxColor.bg.Length > 1)
            {
                int count = (m_boxColor.bg.Length * (m_initDuration - m_duration)) / m_initDuration;
                if (count >= m_boxColor.bg.Length)
                {
                    count = m_boxColor.bg.Length - 1;
                }
                m_goBg.color = m_boxColor.bg[count];
            }
        }
    }

    /// <summary>
    /// Shows the pre-flip state and waits 0.33 s, then squeezes the background to zero width over
    /// 0.33 s. While it is flat, the UI switches to the current m_hide; the background then expands
    /// back. The turn-end wait is released 0.2 s later.
    /// </summary>
    IEnumerator UpdateWaiting()
    {
        SetHide(!m_hide);

        yield return new WaitForSeconds(0.33f);
        SoundManager.Inst.PlaySfx(Const.SoundType.BoxGhostChange);

        float duration = 0.33f;

        // Hide -> Show    
        m_goTweenScale.from = new Vector3(1.0f, 1.0f, 1.0f);
        m_goTweenScale.to = new Vector3(0.0f, 1.0f, 1.0f);
        m_goTweenScale.duration = duration;
        m_goTweenScale.enabled = true; m_goTweenScale.ResetToBeginning();

        while (m_goTweenScale.enabled)
        {
            yield return null;
        }

        SetHide(m_hide);

        m_goTweenScale.from = new Vector3(0.0f, 1.0f, 1.0f);
        m_goTweenScale.to = new Vector3(1.0f, 1.0f, 1.0f);
        m_goTweenScale.duration = duration;
        m_goTweenScale.enabled = true; m_goTweenScale.ResetToBeginning();

        yield return new WaitForSeconds(0.2f);

        m_isWaitNextTurnEnd = false;
    }

    public override void StartNextTurnEnd()
    {
        m_isWaitNextTurnEnd = true;

        StartCoroutine("UpdateWaiting");
    }

    public override bool IsEndNextTurnEnd()
    {
        if (m_isWaitNextTurnEnd == true)
        {
            return false;
        }

        return base.IsEndNextTurnEnd();
    }
}
