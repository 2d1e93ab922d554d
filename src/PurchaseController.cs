using UnityEngine;

public class PurchaseController : MonoBehaviour
{
    public int energyPrice = 1000;

    private static PurchaseController _instance;

    public static PurchaseController GetInstance()
    {
        return _instance;
    }

    private void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// Energy is bought with coins: enough coins fill the energy to five; too few change nothing.
    /// </summary>
    public bool tryBuyEnergy()
    {
        if (PlayerData.currency < energyPrice)
        {
            return false;
        }

        PlayerData.currency -= energyPrice;
        PlayerData.energy = 5;
        return true;
    }
}
