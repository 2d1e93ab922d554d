using UnityEngine;

/// <summary>
/// Sits on each coin; the runner touching it picks it up.
/// </summary>
public class CoinController : MonoBehaviour
{
    public enum CoinValue
    {
        one,
        two,
        three
    }

    public delegate void CoinEventHandler(CoinValue coinValue, Vector3 worldPos);

    public static CoinEventHandler CoinEvent;

    public CoinValue coinValue;

    private void OnTriggerEnter(Collider other)
    {
        gameObject.SetActive(false);
        if (CoinEvent != null)
        {
            CoinEvent(coinValue, transform.position);
        }
    }
}
