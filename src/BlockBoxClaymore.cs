/*
 * A box that releases balls when destroyed. Init reads three csv params: the spawn percentage, the
 * ball power and a third value. After the base break handling, balls are added at a point offset
 * 73, -73 in the box's local space, converted to world space.
 */
using UnityEngine;

public class BlockBoxClaymore : BlockBoxSpecial
{
    // // csvBlock param  0 : 파괴시 생성되는 비율, 1 : 공격력, 2 : 공격력 증감
    private int m_paramBallCountPercent; // 파괴시 생성되는 볼의 비율
    private int m_paramBallPower; // 공격력
    private int m_paramCharInfoKey; // 공격력 증감

    protected override void Awake()
    {
        m_effectDestroyType = Const.EffectType.BoxClaymoreDestroy;
        base.Awake();
    }

    public override void Init(int x, int y, CSVBlockInfo csv, int initDuration, bool showCreateEffect, bool isPreview)
    {
        base.Init(x, y, csv, initDuration, showCreateEffect, isPreview);

        m_paramBallCountPercent = m_csvBlockInfo.param[0].Data;
        m_paramBallPower = m_csvBlockInfo.param[1].Data;
        m_paramCharInfoKey = m_csvBlockInfo.param[2].Data;
    }

    public override void SetStatusDurationZero()
    {
        base.SetStatusDurationZero();

        int ballCount = GetCreateBallCount();
        int ballPower = m_paramBallPower;
        Vector3 diffPos = new Vector3(73f, -73f, 0f);
        Vector3 createPosWorld = transform.TransformPoint(diffPos);
        GameStage.Inst.AddBall(createPosWorld, m_paramCharInfoKey, ballCount, ballPower);

        SoundManager.Inst.PlaySfx(Const.SoundType.BoxClaymoreDestroy);
    }

    /// <summary>
    /// Returns an integer share of the starting durability. For example, 40 at 25 percent gives 10,
    /// while 3 at 25 percent gives 0, so no balls are requested.
    /// </summary>
    public override int GetCreateBallCount()
    {
        return (m_initDuration * m_paramBallCountPercent / 100);
    }
}
