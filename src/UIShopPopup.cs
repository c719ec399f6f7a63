/*
 * Holds shop popup fields and gives "not enough coins" feedback: ShowCoinNotEnough plays a
 * negative sound and blinks the coin HUD before calling back.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIShopPopup : MonoBehaviour
{
    public TextMeshProUGUI descText;
    public TextMeshProUGUI orText;
    public TextMeshProUGUI priceText;
    public Button cancelButton;
    public Button okButton;

    public Image coin;
    public RectTransform coinContainer;
    public RectTransform coinHUD;

    public void ShowCoinNotEnough(System.Action completedAction)
    {
        GameControllerScript.Instance.uiManager.PlaySound("negative");

        StartCoroutine(DoAnimateCoinNotEnough(completedAction));
    }

    public IEnumerator DoAnimateCoinNotEnough(System.Action completedAction)
    {
        float maxTimerFade = 0.085f;

        // Each cycle waits 0.085 s, hides coinHUD, waits 0.085 s and shows it again. Three cycles
        // end with the HUD visible after about 3 × 0.17 = 0.51 s.
        int fadeCounter = 3;

        Debug.Log("masuk");

        while (fadeCounter > 0)
        {
            yield return new WaitForSeconds(maxTimerFade);
            coinHUD.gameObject.SetActive(false);
            yield return new WaitForSeconds(maxTimerFade);
            coinHUD.gameObject.SetActive(true);

            fadeCounter--;

            Debug.Log(fadeCounter);
        }

        // Null is allowed; the blink then runs with no follow-up.
        if (completedAction != null)
        {
            completedAction();
        }
    }

    IEnumerator DoAnimateHideCoin(float maxTimerFade = 0.2f)
    {
        float timerFade = 0;

        // Sums frame times instead of using WaitForSeconds, so the HUD is hidden on the first
        // frame after at least maxTimerFade seconds (default 0.2) have passed.
        while (timerFade < maxTimerFade)
        {
            timerFade += Time.deltaTime;
            yield return null;
        }

        coinHUD.gameObject.SetActive(false);
    }
}
