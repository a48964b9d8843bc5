using UnityEngine;

/// <summary>
/// A number drawn with digit sprites, with an outline colour.
/// </summary>
public class UIImageLabel : UIWidget
{
	public string text = string.Empty;
	public Color outlineColor = Color.black;
}
