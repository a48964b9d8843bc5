/*
 * A box that reveals its UI after a creation effect and flashes a hit effect when damaged. Init
 * loads both effects once and hides the display UI for 0.5 s while the creation effect plays. The
 * hit effect plays after any Discount call that leaves durability above zero, and it is stopped
 * when the destroy effect is shown. IsUsed always reports true, whatever the durability.
 */
using UnityEngine;
using System.Collections;

public class BlockBoxGuard : BlockBoxSpecial
{
    private EffectParticle m_goEffectCreate;
    private EffectParticle m_goEffectHit;

    protected override void Awake()
    {
        m_effectDestroyType = Const.EffectType.BoxGuardDestroy;
        base.Awake();
    }

    public override void Init(int x, int y, CSVBlockInfo csv, int initDuration, bool showCreateEffect, bool isPreview)
    {
        base.Init(x, y, csv, initDuration, showCreateEffect, isPreview);

        if (m_goEffectCreate == null)
        {
            Const.Inst.LoadEffect(Const.EffectType.BoxGuardCreate, m_effectParent, GameStage.Inst.effectDepth, out m_goEffectCreate);
        }
        if (m_goEffectHit == null)
        {
            Const.Inst.LoadEffect(Const.EffectType.BoxGuardHit, m_effectParent, GameStage.Inst.effectDepth, out m_goEffectHit);
        }

        StartCoroutine("UpdateCreate");
    }

    IEnumerator UpdateCreate()
    {
        m_goShowUI.SetActive(false);
        m_goEffectCreate.gameObject.SetActive(true);
        m_goEffectCreate.Play();

        yield return new WaitForSeconds(0.5f);

        m_goShowUI.SetActive(true);
    }

    public override void Discount(int discount, bool sharePair, bool electric)
    {
        base.Discount(discount, sharePair, electric);

        if (m_duration > 0)
        {
            m_goEffectHit.gameObject.SetActive(true);
            m_goEffectHit.Play();
        }
    }

    protected override void ShowEffectDestroy()
    {
        base.ShowEffectDestroy();

        m_goEffectHit.gameObject.SetActive(false);
        m_goEffectHit.Stop();
    }

    public override bool IsUsed()
    {
        return true;
    }
}
