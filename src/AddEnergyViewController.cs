/*
 * Shows PlayerData.energy as up to five visible counter sprites, refreshed at startup and on each
 * energy-changed event.
 */
using UnityEngine;

public class AddEnergyViewController : MonoBehaviour
{
    public UISprite[] counter;

    private void Awake()
    {
        PlayerData.OnEnergyChanged += ResetCounter;
        ResetCounter(PlayerData.energy);
    }

    private void OnDestroy()
    {
        PlayerData.OnEnergyChanged -= ResetCounter;
    }

    private void ResetCounter(int c)
    {
        for (int i = 1; i <= 5; i++)
        {
            // The counter array needs five entries; energy 3 shows slots 0 to 2 and hides slots 3
            // and 4.
            counter[i - 1].gameObject.SetActive(i <= c);
        }
    }
}
