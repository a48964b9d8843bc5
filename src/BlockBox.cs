/*
 * Models a breakable box whose durability counts down as it is hit. Init records the starting
 * durability and enables the box. Ball contacts arrive through CollisionBall, which passes the
 * ball's power to Discount. When durability reaches zero the status switches to DurationZero,
 * which hides the collider and UI, plays the destroy effect and sound, and awards destroy points.
 * The active skill can then add electric chaining or a claymore ball burst. Each LoadFromParam and
 * SaveToParam level handles its own values at m_paramIdx after its base, so saving and loading
 * must walk the array in the same order.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlockBox : Block
{
    protected Status m_status = Status.Enable;

    public Collider2D m_collider; // 충돌체
    public GameObject m_goShowUI;   // 해당 블록 상태에서 보이는 UI 묶음
    public UISprite m_goBg;  // UISprite
    public UIImageLabel m_goDuration; // 내구도 표시
    protected int m_initDuration; // 박스 초기 내구도 (재계산 없이 처음 생성된 내구도 유지)
    protected int m_duration;  // 박스의 내구도
    public int initDuration { get { return m_initDuration; } } // 초기 내구도
    public int duration { get { return m_duration; } } // 현재 내구도

    // ball hit
    protected TweenController m_ballHitTween;
    /// <summary>
    /// These are the peak scale and grow time, in seconds, for the hit pulse that Awake builds.
    /// </summary>
    const float m_hitScale = 1.06f;
    const float m_hitDuration = 0.004f;

    // skill
    private EffectParticle m_effectElectricHit;    // (guard 제외) 전기 공격 이펙트
    private EffectParticle m_effectElectricShork;    // (guard 제외) 전기 피폭 이펙트

    // challenge
    protected Const.ChallengeColor m_challengeColor = Const.ChallengeColor.None;
    public Const.ChallengeColor challengeColor { get { return m_challengeColor; } }

    public enum Status
    {
        Enable = 0, // 깨지기 전
        DurationZero, // 깨짐
    }

    protected override void Awake()
    {
        base.Awake();

        // If the background has no TweenController, Awake builds a two-step pulse. The first
        // TweenScale grows from 1 to 1.06 over 0.004 s. The second waits that same 0.004 s and
        // then shrinks back to 1 over 0.01 s. Both start disabled, so they run only when the
        // controller plays them as its open animation.
        if (m_goBg != null)
        {
            m_ballHitTween = m_goBg.gameObject.GetComponent<TweenController>();
            if (m_ballHitTween == null)
            {
                TweenScale tweenScale0 = m_goBg.gameObject.AddComponent<TweenScale>();
                tweenScale0.duration = m_hitDuration;
                tweenScale0.from = new Vector3(1.0f, 1.0f, 1.0f);
                tweenScale0.to = new Vector3(m_hitScale, m_hitScale, m_hitScale);
                tweenScale0.enabled = false;

                TweenScale tweenScale1 = m_goBg.gameObject.AddComponent<TweenScale>();
                tweenScale1.delay = m_hitDuration;
                tweenScale1.duration = 0.01f;
                tweenScale1.from = new Vector3(m_hitScale, m_hitScale, m_hitScale);
                tweenScale1.to = new Vector3(1.0f, 1.0f, 1.0f);
                tweenScale1.enabled = false;

                m_ballHitTween = m_goBg.gameObject.AddComponent<TweenController>();
                m_ballHitTween.tweenOpenAnim = new TweenAnimList();
                m_ballHitTween.tweenOpenAnim.tweenScaleList = new TweenScale[2] { tweenScale0, tweenScale1 };
            }
        }
    }

    /// <summary>
    /// Routes a status value to its virtual setter; a value outside the enum is only logged.
    /// </summary>
    protected void SetStatus(Status status)
    {
        switch (status)
        {
            case Status.Enable:
                SetStatusEnable();
                break;
            case Status.DurationZero:
                SetStatusDurationZero();
                break;
            default:
                Debug.LogError("[BlockBox] Invalid Status : " + status);
                break;
        }
    }

    public virtual void SetStatusEnable()
    {
        m_status = Status.Enable;

        if (m_collider != null)
        {
            m_collider.gameObject.SetActive(true);
        }
        if (m_goShowUI != null)
        {
            m_goShowUI.SetActive(true);
        }
    }

    /// <summary>
    /// Runs once per break, because Discount stops accepting damage as soon as m_status leaves
    /// Enable. Subclasses call this first and then add their own reactions. Destroy points are
    /// granted only for block types that Const.IsEnableBoxCount accepts, and a box with a challenge
    /// colour advances that colour's skill step.
    /// </summary>
    public virtual void SetStatusDurationZero()
    {
        m_status = Status.DurationZero;

        ShowEffectDestroy();
        SoundManager.Inst.PlaySfx(Const.SoundType.BoxDestroy);

        if (Const.Inst.IsEnableBoxCount(m_csvBlockInfo) == true) // 박스 파괴 점수 계산
        {
            GameStage.Inst.AddGamePoint(GameStage.GamePointEvent.BoxDestroy, 1);
        }

        if (m_collider != null)
        {
            m_collider.gameObject.SetActive(false);
        }
        if (m_goShowUI != null)
        {
            m_goShowUI.SetActive(false);
        }

        // Electric effects may still be playing from a recent hit, so they are stopped and hidden
        // along with the box.
        if (m_effectElectricHit != null)
        {
            m_effectElectricHit.Stop();
            m_effectElectricHit.gameObject.SetActive(false);
        }
        if (m_effectElectricShork != null)
        {
            m_effectElectricShork.Stop();
            m_effectElectricShork.gameObject.SetActive(false);
        }

        if (m_challengeColor != Const.ChallengeColor.None)
        {
            GameStage.Inst.SetNextSkillStep(m_challengeColor);
        }
    }

    protected virtual void ShowEffectDestroy()
    {
        if (m_effectDestory != null)
        {
            m_effectDestory.gameObject.SetActive(true);
            m_effectDestory.Play();
        }
    }

    /// <summary>
    /// This is the only place that writes m_initDuration. SetDuration and LoadFromParam change only
    /// the current value, so percentages and ball counts keep using the value from Init.
    /// </summary>
    void InitDuration(int duration)
    {
        m_initDuration = duration;

        SetDuration(duration);
    }

    public void SetDuration(int duration)
    {
        m_duration = duration;

        SetDurationUI();
    }

    protected virtual void SetDurationUI()
    {
        if (m_goDuration != null)
        {
            m_goDuration.text = m_duration.ToString();
        }
    }

    public int GetDuration()
    {
        return m_duration;
    }

    /// <summary>
    /// Computes damage as a share of the starting durability, never below 1. For example, 30 at 10
    /// percent gives 3, while 5 at 10 percent gives 0, which is raised to 1.
    /// </summary>
    public void DiscountByPercent(int percent)
    {
        int discount = m_initDuration * percent / 100;
        if (discount <= 0)
        {
            discount = 1;
        }
        Discount(discount);
    }

    public void Discount(int discount)
    {
        Discount(discount, true, false);
    }

    /// <summary>
    /// While IsEnableDiscount is false the call does nothing: no points, no effects. Otherwise
    /// durability is clamped at zero, so 3 minus 5 becomes 0 and triggers DurationZero. One BoxHit
    /// point is awarded per accepted call, whatever the amount.
    /// </summary>
    public virtual void Discount(int discount, bool sharePair, bool electric)
    {
        if (IsEnableDiscount() == false)
        {
            return;
        }

        m_duration -= discount;

        if (m_duration < 0)
        {
            m_duration = 0;
        }

        SetDuration(m_duration);
        GameStage.Inst.AddGamePoint(GameStage.GamePointEvent.BoxHit, 1);

        if (m_duration == 0)
        {
            SetStatus(Status.DurationZero);
        }

        if (electric == true && m_effectElectricShork != null)
        {
            m_effectElectricShork.gameObject.SetActive(true);
            m_effectElectricShork.Play();
        }
    }


    /// <summary>
    /// Durability is stored before SetStatus, so the box enters Enable with its full value and its
    /// UI already set.
    /// </summary>
    public override void Init(int x, int y, CSVBlockInfo csv, int initDuration, bool showCreateEffect, bool isPreview)
    {
        base.Init(x, y, csv, initDuration, showCreateEffect, isPreview);

        InitDuration(initDuration);
        SetStatus(Status.Enable);
    }

    public override void LoadFromParam(int[] param)
    {
        base.LoadFromParam(param);

        SetDuration(param[m_paramIdx]);
        ++m_paramIdx;
    }

    public override void SaveToParam(int[] param)
    {
        base.SaveToParam(param);

        param[m_paramIdx] = m_duration;
        ++m_paramIdx;
    }

    /// <summary>
    /// A box at zero durability counts as used even if the base check says otherwise.
    /// </summary>
    public override bool IsUsed()
    {
        if (GetDuration() == 0)
        {
            return true;
        }

        return base.IsUsed();
    }

    /// <summary>
    /// The ball's power is the damage. The hit sound plays only if the box survived, because the
    /// destroy sound comes from SetStatusDurationZero. The same damage value goes to the skill
    /// logic unless the ball ignores skills.
    /// </summary>
    public virtual void CollisionBall(Ball ball)
    {
        int discount = ball.power;
        Discount(discount);
        if (m_duration <= 0)
        {
        }
        else
        {
            SoundManager.Inst.PlaySfx(Const.SoundType.BoxHit);
        }

        if (m_ballHitTween)
        {
            m_ballHitTween.PlayTweenOpenAnim();
        }

        if (ball.ignoreSkill == false)
        {
            SetSkillBall(ball, discount);
        }
    }

    /// <summary>
    /// Electric: the hit effect runs 0.8 s, or 0.2 s if this hit broke the box, and BlockList
    /// spreads the damage from this grid position using skill param 0. Claymore: the ball's power
    /// and position are captured before the ball is disabled, and any remaining durability is
    /// removed at once. New balls are then added at that spot; with 50 initial balls and param 0 of
    /// 20 that is 50 * 20 / 100 = 10 balls.
    /// </summary>
    protected void SetSkillBall(Ball ball, int discount)
    {
        if (GameStage.Inst.csvSkillInfo.skillType == (int)Const.SkillType.Electric)
        {
            if (m_effectElectricHit != null)
            {
                float duration = 0.8f;

                if (m_duration == 0)
                {
                    duration = 0.2f;
                }
                else
                {
                    duration = 0.8f;
                }
                m_effectElectricHit.m_playingTime = duration;
                m_effectElectricHit.gameObject.SetActive(true);
                m_effectElectricHit.Play();
            }
            int disChargecount = GameStage.Inst.csvSkillInfo.param[0].Data;

            GameStage.Inst.BlockList.SetBlockElectric(posInBlockList, disChargecount, discount);
        }
        else if (GameStage.Inst.csvSkillInfo.skillType == (int)Const.SkillType.Claymore)
        {
            int power = ball.power;
            Vector3 pos = ball.trans.position;

            if (m_duration > 0)
            {
                Discount(m_duration);
            }

            ball.gameObject.SetActive(false);

            GameStage.Inst.ShowSkillEffectClaymoreBallDestroy(ball.trans.position);
            SoundManager.Inst.PlaySfx(Const.SoundType.SkillClaymoreBomb);

            int ballCount = GameStage.Inst.GetInitBallCount() * GameStage.Inst.csvSkillInfo.param[0].Data / 100;
            int ballPower = GameStage.Inst.csvSkillInfo.param[2].Data;
            GameStage.Inst.AddBall(pos, ballPower, ballCount, power);
        }
    }

    public virtual void TriggerBall(Ball ball)
    {

    }

    /// <summary>
    /// Only a box in Enable status accepts damage; subclasses add further conditions.
    /// </summary>
    public virtual bool IsEnableDiscount()
    {
        if (m_status == Status.Enable)
        {
            return true;
        }

        return false;
    }


    public override void StartNextTurnEnd()
    {
        base.StartNextTurnEnd();

        if (GetDuration() == 0)
        {
            return;
        }       
    }

    public virtual void SetChallengeColor(Const.ChallengeColor color)
    {

    }

    /// <summary>
    /// Loads each electric effect once. Both fields stay null until this is called, and every use
    /// of them checks for null.
    /// </summary>
    public void CreateElectricEffect()
    {
        if (m_effectElectricHit == null)
        {
            Const.Inst.LoadEffect(Const.EffectType.BoxElectricHit, m_effectParent, GameStage.Inst.effectDepth, out m_effectElectricHit);
        }

        if (m_effectElectricShork == null)
        {
            Const.Inst.LoadEffect(Const.EffectType.BoxElectricShock, m_effectParent, GameStage.Inst.effectDepth, out m_effectElectricShork);
        }
    }
}
