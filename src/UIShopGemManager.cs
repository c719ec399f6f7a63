/*
 * Runs the gem shop panel. Init prepares each gem button and attaches a handler that plays a click
 * and starts an in-app purchase for that button's product id. Open shows the panel, refreshes the
 * coin display and pushes Close as a back-key action. Close pops whatever back-key action was
 * added last.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIShopGemManager : MonoBehaviour
{
    public Button closeButton;
    public UIShopGemButtonController[] gemButtonList;

    public void Init()
    {
        closeButton.onClick.AddListener(Close);

        for (int i = gemButtonList.Length - 1; i >= 0; i--)
        {
            // Declared inside the loop, so each lambda captures its own button rather than a
            // shared variable.
            UIShopGemButtonController gemButton = gemButtonList[i];
            gemButton.Init();
            gemButton.AddButtonFuction(() =>
            {
                GemButtonDown(gemButton);
            });
        }
    }

    public void Open()
    {
        gameObject.SetActive(true);
        GameControllerScript.Instance.updateCoin();
        GameControllerScript.Instance.AddBackKeyAction(Close);
    }

    public void Close()
    {
        GameControllerScript.Instance.uiManager.PlaySound("click");
        gameObject.SetActive(false);
        GameControllerScript.Instance.RemoveLastBackKeyAction();
    }

    void GemButtonDown(UIShopGemButtonController gemButton)
    {
        GameControllerScript.Instance.uiManager.PlaySound("click");

        IAPManager.Instance.BuyProductID(IAPManager.GetProductIdString(gemButton.productId));
    }
}
