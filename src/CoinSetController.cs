using UnityEngine;

/// <summary>
/// Sits on each coin-set prefab; the set is bound to a road cell while it is in use.
/// </summary>
public class CoinSetController : MonoBehaviour
{
    public RoadCell cell;

    private CoinController[] _coins;

    private void Awake()
    {
        _coins = gameObject.GetComponentsInChildren<CoinController>();
    }

    /// <summary>
    /// Binds the set to the cell and shows again the coins picked up on its last use.
    /// </summary>
    public void init(RoadCell cell)
    {
        this.cell = cell;
        foreach (CoinController coin in _coins)
        {
            coin.gameObject.SetActive(true);
        }
    }
}
