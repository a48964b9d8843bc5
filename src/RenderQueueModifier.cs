using UnityEngine;

/// <summary>
/// Draws its object in front of or behind the target widget's depth.
/// </summary>
public class RenderQueueModifier : MonoBehaviour
{
	public enum renderType
	{
		front,
		back,
	}

	public UIWidget target;
	public renderType type = renderType.front;
}
