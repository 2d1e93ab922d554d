/*
 * On click, asks PurchaseController to buy energy and closes the current menu view only when the
 * purchase succeeds.
 */
using UnityEngine;

public class BuyEnergyButton : MonoBehaviour
{
    #region Unity lifecycle

    private void Awake()
    {

    }

    #endregion
    private void OnClick()
    {
        if (PurchaseController.GetInstance().tryBuyEnergy())
        {
            MenuController.GetInstance().PopView();
        }
    }
}
