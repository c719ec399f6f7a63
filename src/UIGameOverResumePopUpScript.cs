/*
 * Runs a game-over popup that offers a revive. Show marks the popup as shown on the game
 * controller and fills in the saved high score. It reveals the button container only after a 1.8 s
 * delay. No resets SP, prepares game over and unpauses; Yes requests a rewarded ad with the revive
 * reward. Both buttons play a click and hide the popup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIGameOverResumePopUpScript : MonoBehaviour
{
    [SerializeField]
    GameObject container;
    public Text highScoreText;
    public Button noButton;
    public Button yesButton;

    void Awake()
    {
        noButton.onClick.AddListener(NoButtonDown);
        yesButton.onClick.AddListener(YesButtonDown);

        container.SetActive(false);
    }

    public void Show()
    {
        GameControllerScript.Instance.hasShownGameOverResumePopup = true;
        gameObject.SetActive(true);

        // Hidden again on every Show, so the delayed reveal in DoShow always starts from a hidden
        // container.
        container.SetActive(false);
        highScoreText.text = SaveDataManager.data.highScore.ToString();
        StartCoroutine(DoShow());
    }

    IEnumerator DoShow()
    {
        yield return new WaitForSeconds(1.8f);

        container.SetActive(true);
    }

    void NoButtonDown()
    {
        GameControllerScript.Instance.resetSP();
        GameControllerScript.Instance.prepareGameOver();
        GameControllerScript.Instance.UnpauseGame();
        GameControllerScript.Instance.uiManager.PlaySound("click");
        gameObject.SetActive(false);
    }

    void YesButtonDown()
    {
        GameControllerScript.Instance.adManager.ShowRewardedAd(AdsScript.Reward.revive);

        GameControllerScript.Instance.uiManager.PlaySound("click");
        gameObject.SetActive(false);
    }
}
