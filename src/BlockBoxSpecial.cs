using UnityEngine;

/// <summary>
/// Base of the special boxes; the ones that release balls report how many.
/// </summary>
public class BlockBoxSpecial : BlockBox
{
	public virtual int GetCreateBallCount()
	{
		return 0;
	}
}
