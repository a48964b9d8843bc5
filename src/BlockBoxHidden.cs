/*
 * A box that stays hidden until it is hit or reaches row 7. While hidden its display UI is off,
 * and its hidden UI shows only when the showBoxHidden option or preview mode is on; in those cases
 * LateUpdate copies the durability text to the hidden label. Revealing the box plays a smoke
 * effect. As durability falls, the background steps through a colour table, and so does a
 * challenge icon when a challenge colour is set. Save and load append the challenge colour and
 * then the hidden flag after the base fields.
 */
using UnityEngine;
using System.Collections;

public class BlockBoxHidden : BlockBoxSpecial
{
    public GameObject m_goHideUI; // 숨겨진 상태에 보이는 UI 묶음
    public UIImageLabel m_goHideDuration;
    bool m_hide;

    // box color
    BoxColor m_boxColor;
    Color[] m_challengeIconColor;
    public UISprite m_goChallengeIcon;

    // effect
    private EffectParticle m_goEffectShow;   // 히든 박스가 보이게 됬을때 나는 연기 이펙트

    protected override void Awake()
    {
        m_effectDestroyType = Const.EffectType.BoxDestroy;
        base.Awake();
    }

    void OnEnable()
    {
        if (m_goEffectShow == null)
        {
            Const.Inst.LoadEffect(Const.EffectType.BoxHiddenShow, m_effectParent, GameStage.Inst.effectDepth, out m_goEffectShow);
        }

        m_goEffectShow.gameObject.SetActive(false);
        m_hide = false;
    }

    public override void Init(int x, int y, CSVBlockInfo csv, int initDuration, bool showCreateEffect, bool isPreview)
    {
        // Uses whatever challenge colour is currently stored. SetChallengeColor only records a
        // value, so a new colour takes effect at the next InitBoxColor call.
        InitBoxColor(Const.BoxColorType.Normal);

        base.Init(x, y, csv, initDuration, showCreateEffect, isPreview);
    }

    void InitBoxColor(Const.BoxColorType color)
    {
        // A challenge colour swaps in its own box and icon colour tables and shows the icon;
        // otherwise the normal table is used and the icon is hidden.
        if (m_challengeColor != Const.ChallengeColor.None)
        {
            m_boxColor = ColorManager.Inst.GetChallengeColor(m_challengeColor);
            m_challengeIconColor = ColorManager.Inst.GetChallengeIconColor(m_challengeColor);
            m_goDuration.outlineColor = m_boxColor.durationOutline;

            m_goChallengeIcon.gameObject.SetActive(true);
        }
        else
        {
            m_boxColor = ColorManager.Inst.GetBoxColor(color);
            m_goDuration.outlineColor = m_boxColor.durationOutline;

            m_goChallengeIcon.gameObject.SetActive(false);
        }
    }

    void LateUpdate()
    {
        if (Const.Inst.showBoxHidden == true || m_isPreview == true)
        {
            m_goHideDuration.text = m_goDuration.text;
        }
    }

    public override void LoadFromParam(int[] param)
    {
        base.LoadFromParam(param);

        // The challenge colour is restored before InitBoxColor and SetDurationUI, so the loaded
        // box is tinted to match its saved durability.
        m_challengeColor = (Const.ChallengeColor)param[m_paramIdx];
        ++m_paramIdx;

        InitBoxColor(Const.BoxColorType.Normal);
        SetDurationUI();

        SetHide(param[m_paramIdx] == 1 ? true : false);
        ++m_paramIdx;
    }

    public override void SaveToParam(int[] param)
    {
        base.SaveToParam(param);

        param[m_paramIdx] = (int)m_challengeColor;
        ++m_paramIdx;

        param[m_paramIdx] = m_hide == true ? 1 : 0;
        ++m_paramIdx;
    }

    void SetHide(bool hide)
    {
        m_hide = hide;

        m_goShowUI.SetActive(!m_hide);

        if (Const.Inst.showBoxHidden == true || m_isPreview == true)
        {
            m_goHideUI.SetActive(m_hide);
        }
        else
        {
            m_goHideUI.SetActive(false);
        }

        if (m_hide == false)
        {
            m_goEffectShow.gameObject.SetActive(true);
            m_goEffectShow.Play();
        }
    }

    public override void SetStatusEnable()
    {
        base.SetStatusEnable();

        SetHide(true);
    }

    public override void SetStatusDurationZero()
    {
        base.SetStatusDurationZero();

        if (Const.Inst.showBoxHidden == true || m_isPreview == true)
        {
            m_goHideUI.SetActive(false);
        }

        // Both UI groups are turned off 0.2 s after the break, whatever a reveal turned on in the
        // meantime.
        StartCoroutine("UpdateDurationZeroUI");
    }

    IEnumerator UpdateDurationZeroUI()
    {
        yield return new WaitForSeconds(0.2f);

        // 터질때 hide ui를 감춘다.
        m_goShowUI.SetActive(false);
        m_goHideUI.SetActive(false);
    }


    public override void UpdateNextTurn(int x, int y, bool firstTurn)
    {
        // The row check runs before the base update, against the row value passed in.
        if (m_hide == true && y == 7)
        {
            SetHide(false);
        }

        base.UpdateNextTurn(x, y, firstTurn);
    }

    /// <summary>
    /// Unlike the ghost box, a hidden box still takes damage, and the first hit reveals it.
    /// </summary>
    public override void Discount(int discount, bool sharePair, bool electric)
    {
        base.Discount(discount, sharePair, electric);

        //hide 상태이면 
        if (m_hide == true)
        {
            SetHide(false);
        }
    }

    protected override void SetDurationUI()
    {
        base.SetDurationUI();

        if (m_initDuration > 0)
        {
            // Uses the same step index as the ghost box: 4 colours, starting durability 20 and
            // durability 5 give index 3. The icon colour uses that index too while the icon is
            // active.
            if (m_boxColor.bg.Length > 1)
            {
                int count = (m_boxColor.bg.Length * (m_initDuration - m_duration)) / m_initDuration;
                if (count >= m_boxColor.bg.Length)
                {
                    count = m_boxColor.bg.Length - 1;
                }
                m_goBg.color = m_boxColor.bg[count];

                if (m_goChallengeIcon.gameObject.activeSelf == true)
                {
                    m_goChallengeIcon.color = m_challengeIconColor[count];
                }
            }
        }
    }

    public override void SetChallengeColor(Const.ChallengeColor color)
    {
        m_challengeColor = color;
    }

}
