/*
 * Mirrors one of several child sprites onto a single target sprite. Awake caches the children's
 * transforms and stops them from drawing, so only the target renders. Each frame the coroutine
 * picks the first child whose GameObject is active and copies its sprite name and depth. It then
 * follows that child's local position, scale and rotation at the end of every frame until the
 * child goes inactive, and hides the target when no child is active.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 캐릭터 애니메이션 - sprite
/// </summary>
public class CharAniSprite : MonoBehaviour
{
    public UISprite[] m_goChildren;
    public UISprite m_goTarget;
    private Transform m_tranTarget;
    private Transform[] m_tranChildren;

    void Awake()
    {
        // The transform cache is indexed like m_goChildren, so both arrays must keep the same
        // length and order.
        m_tranChildren = new Transform[m_goChildren.Length];

        for (int i = 0; i < m_goChildren.Length; i++)
        {
            m_tranChildren[i] = m_goChildren[i].transform;
            // Children stop drawing but keep their GameObjects, whose active state is what the
            // coroutine reads to choose a child.
            m_goChildren[i].enabled = false;
        }
        m_goTarget.gameObject.SetActive(true);
        m_goTarget.enabled = true;
        m_tranTarget = m_goTarget.transform;
    }

    void OnEnable()
    {
        StartCoroutine("UpdateSprite");
    }

    IEnumerator UpdateSprite()
    {
        while (true)
        {
            yield return null;
            int index = -1;
            for (int i = 0; i < m_goChildren.Length; i++)
            {
                // Array order decides ties: when several children are active, the lowest index
                // wins.
                if (m_goChildren[i].gameObject.activeSelf)
                {
                    index = i;
                    break;
                }
            }
            if (index != -1)
            {
                m_goTarget.spriteName = m_goChildren[index].spriteName;
                m_goTarget.depth = m_goChildren[index].depth;
                // Sprite, depth and size change only when a child is newly picked, not on every
                // frame it stays active.
                m_goTarget.MakePixelPerfect();
                m_goTarget.enabled = true;
                while (m_goChildren[index].gameObject.activeSelf)
                {
                    // Local values are copied, so the target lines up with the child only relative
                    // to each one's own parent.
                    m_tranTarget.localPosition = m_tranChildren[index].localPosition;
                    m_tranTarget.localScale = m_tranChildren[index].localScale;
                    m_tranTarget.localRotation = m_tranChildren[index].localRotation;
                    yield return new WaitForEndOfFrame();
                }
            }
            else
            {
                // The target is disabled each frame that no child is active.
                m_goTarget.enabled = false;
            }
        }
    }
}
