using UnityEngine;

/// <summary>
/// Sits on a stamp of the daily bonus card with the tweens that show and hide it.
/// </summary>
public class DialogInfo : MonoBehaviour
{
    public UIButtonTween uib_Display;
    public UIButtonTween uib_Hide;
}
