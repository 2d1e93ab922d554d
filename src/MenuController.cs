using System;
using System.Collections.Generic;
using UnityEngine;

public enum UIViewType
{
    MainMenu,
    AddEnergy,
    DailyBonus
}

/// <summary>
/// A stack of views that starts at MainMenu; each push and pop raises OnViewChanged.
/// </summary>
public class MenuController : MonoBehaviour
{
    public static event Action<UIViewType, UIViewType> OnViewChanged;

    private static MenuController _instance;

    private Stack<UIViewType> _views = new Stack<UIViewType>();

    public UIViewType currentView
    {
        get { return _views.Peek(); }
    }

    public static MenuController GetInstance()
    {
        return _instance;
    }

    private void Awake()
    {
        _instance = this;
        _views.Push(UIViewType.MainMenu);
    }

    public void PushView(UIViewType viewType)
    {
        UIViewType lastType = currentView;
        _views.Push(viewType);
        raiseViewChanged(lastType);
    }

    /// <summary>
    /// Goes back to the view before; the first view stays.
    /// </summary>
    public void PopView()
    {
        if (_views.Count <= 1)
        {
            return;
        }
        raiseViewChanged(_views.Pop());
    }

    private void raiseViewChanged(UIViewType lastType)
    {
        if (OnViewChanged != null)
        {
            OnViewChanged(lastType, currentView);
        }
    }
}
