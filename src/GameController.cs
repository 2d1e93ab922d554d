using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class GameController : MonoBehaviour
{
    public static event Action OnDailyBonusOpenButtonPressed;

    public PlayerController playerController;

    private static GameController _instance;

    /// <summary>
    /// The coin-value upgrade level that CoinsController shows coin sets by.
    /// </summary>
    public static int PowerupCoinsValue
    {
        get { return PlayerData.powerupCoinValues; }
    }

    public static GameController GetInstance()
    {
        return _instance;
    }

    private void Awake()
    {
        _instance = this;
        // Opens the saves: every other member of PlayerData needs the key this sets.
        PlayerData.InitSaves();
    }

    public void guiEvent(GuiEvents.GuiEventType eventType)
    {
        if (eventType == GuiEvents.GuiEventType.DailyBonus)
        {
            MenuController.GetInstance().PushView(UIViewType.DailyBonus);
        }
        else if (eventType == GuiEvents.GuiEventType.DailyBonusOpen)
        {
            if (OnDailyBonusOpenButtonPressed != null)
            {
                OnDailyBonusOpenButtonPressed();
            }
        }
    }

    //================DEBUG==========================
    /// <summary>
    /// The debug form of receiving offer-wall points: they are added to the coins.
    /// </summary>
    public static void d_OnVenderPointsReceived(int points)
    {
        PlayerData.currency += points;
    }

    /// <summary>
    /// The MD5 of the text's UTF-8 bytes as 32 lower-case hex digits.
    /// </summary>
    public static string GetMd5Hash(string input)
    {
        byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(input));
        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < hash.Length; i++)
        {
            builder.Append(hash[i].ToString("x2"));
        }
        return builder.ToString();
    }

    public static bool VerifyMd5Hash(string input, string hash)
    {
        return string.Equals(GetMd5Hash(input), hash, StringComparison.OrdinalIgnoreCase);
    }
}
