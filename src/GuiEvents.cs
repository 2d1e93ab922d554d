using UnityEngine;

/// <summary>
/// Sits on a UI button and hands its click to GameController.guiEvent.
/// </summary>
public class GuiEvents : MonoBehaviour
{
    public enum GuiEventType
    {
        DailyBonus,
        DailyBonusOpen
    }

    public GuiEventType eventType;

    private void OnClick()
    {
        GameController.GetInstance().guiEvent(eventType);
    }
}
