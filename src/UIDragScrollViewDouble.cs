using UnityEngine;

/// <summary>
/// Lets a drag over a cell scroll the vertical scroll view that holds it.
/// </summary>
public class UIDragScrollViewDouble : MonoBehaviour
{
	public UIScrollView scrollViewVertical;
}
