/*
 * A box that explodes when destroyed. Init reads the blast range and damage percent from the
 * block's csv params, and a flame effect stays visible while the box is intact. On breaking, after
 * the base handling, the flame is hidden and BlockList is asked to damage blocks around this grid
 * cell by that percent.
 */
using UnityEngine;

public class BlockBoxBomb : BlockBoxSpecial
{
    // csv param 값
    private int m_paramBlockRange;
    private int m_paramDiscountPercent;

    private EffectParticle m_goEffectDefault;

    protected override void Awake()
    {
        m_effectDestroyType = Const.EffectType.BoxBombDestroy;
        base.Awake();

        // 불꽃 이펙트는 계속 보인다
        Const.Inst.LoadEffect(Const.EffectType.BoxBombDefault, m_effectParent, GameStage.Inst.effectDepth, out m_goEffectDefault);
        // Places the flame at a fixed local offset of 46, 46.
        m_goEffectDefault.transform.localPosition = new Vector3(46, 46, 0);
    }

    public override void Init(int x, int y, CSVBlockInfo csv, int initDuration, bool showCreateEffect, bool isPreview)
    {
        base.Init(x, y, csv, initDuration, showCreateEffect, isPreview);

        m_paramBlockRange = m_csvBlockInfo.param[0].Data;
        m_paramDiscountPercent = m_csvBlockInfo.param[1].Data;

        m_goEffectDefault.gameObject.SetActive(true);
        m_goEffectDefault.Play();
    }

    public override void SetStatusDurationZero()
    {
        base.SetStatusDurationZero();

        m_goEffectDefault.gameObject.SetActive(false);

        SetBombExplore();
    }

    void SetBombExplore()
    {
        int rangeBlockCount = m_paramBlockRange;
        int percent = m_paramDiscountPercent;

        // The grid position is stored as floats and truncated to ints for the block list.
        int xPos = (int)m_posInBlockList.x;
        int yPos = (int)m_posInBlockList.y;
        GameStage.Inst.BlockList.SetCollisionBomb(xPos, yPos, rangeBlockCount, percent);

        SoundManager.Inst.PlaySfx(Const.SoundType.BoxBombDestroy);
    }
}
