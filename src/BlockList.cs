using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The blocks on the stage grid, found by cell, and the area attacks that reach several of them.
/// </summary>
public class BlockList
{
	private List<Block> m_blockList = new List<Block>();
	public List<Block> blockList { get { return m_blockList; } }

	public void Add(Block block)
	{
		m_blockList.Add(block);
	}

	public void Remove(Block block)
	{
		m_blockList.Remove(block);
	}

	public void Clear()
	{
		m_blockList.Clear();
	}

	public BlockBox GetBlockBox(int x, int y)
	{
		for (int i = 0; i < m_blockList.Count; ++i)
		{
			BlockBox box = m_blockList[i] as BlockBox;
			if (box != null && box.IsSelfPosInBlockList(new Vector2(x, y)))
			{
				return box;
			}
		}
		return null;
	}

	/// <summary>
	/// Takes percent of its initial durability from the box at the cell, when it can take damage.
	/// </summary>
	public void SetBlockDiscountPercent(int x, int y, int percent, bool electric)
	{
		BlockBox box = GetBlockBox(x, y);
		if (box == null || box.IsEnableDiscount() == false)
		{
			return;
		}

		int discount = box.initDuration * percent / 100;
		if (discount <= 0)
		{
			discount = 1;
		}
		box.Discount(discount, true, electric);
	}

	/// <summary>
	/// Passes the discount to up to count other boxes nearest the hit cell; guard boxes and boxes
	/// that take no damage are skipped.
	/// </summary>
	public void SetBlockElectric(Vector2 pos, int count, int discount)
	{
		List<BlockBox> targets = new List<BlockBox>();
		for (int i = 0; i < m_blockList.Count; ++i)
		{
			BlockBox box = m_blockList[i] as BlockBox;
			if (box == null || box is BlockBoxGuard || box.IsSelfPosInBlockList(pos) || box.IsEnableDiscount() == false)
			{
				continue;
			}
			targets.Add(box);
		}
		targets.Sort((a, b) => Vector2.Distance(a.posInBlockList, pos).CompareTo(Vector2.Distance(b.posInBlockList, pos)));

		for (int i = 0; i < targets.Count && i < count; ++i)
		{
			targets[i].CreateElectricEffect();
			targets[i].Discount(discount, true, true);
		}
	}

	/// <summary>
	/// Takes percent from every other box within range cells of the bomb, in both directions.
	/// </summary>
	public void SetCollisionBomb(int x, int y, int range, int percent)
	{
		List<BlockBox> targets = new List<BlockBox>();
		for (int i = 0; i < m_blockList.Count; ++i)
		{
			BlockBox box = m_blockList[i] as BlockBox;
			if (box == null || box.IsSelfPosInBlockList(new Vector2(x, y)) || box.IsEnableDiscount() == false)
			{
				continue;
			}
			if (Mathf.Abs(box.posInBlockList.x - x) <= range && Mathf.Abs(box.posInBlockList.y - y) <= range)
			{
				targets.Add(box);
			}
		}

		for (int i = 0; i < targets.Count; ++i)
		{
			targets[i].DiscountByPercent(percent);
		}
	}

	/// <summary>
	/// Loads the electric effects on every box, once the electric skill is on.
	/// </summary>
	public void CreateElectricEffect()
	{
		for (int i = 0; i < m_blockList.Count; ++i)
		{
			BlockBox box = m_blockList[i] as BlockBox;
			if (box != null && (box is BlockBoxGuard) == false)
			{
				box.CreateElectricEffect();
			}
		}
	}
}
