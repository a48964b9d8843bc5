using UnityEngine;

/// <summary>
/// The touch guide marker shown over a tutorial target.
/// </summary>
public class TutorialTouch : MonoBehaviour
{
}
