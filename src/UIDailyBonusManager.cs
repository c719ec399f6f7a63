/*
 * Runs the daily bonus panel once Init has wired its buttons. Open shows the gem amount, Take
 * grants bonusGem at once, and Double grants twice that only when the rewarded ad finishes.
 * GiveReward hides the panel, stores today's date, adds the gems, logs an analytics event and
 * shows a popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class UIDailyBonusManager : MonoBehaviour
{
    public int bonusGem = 10;

    public Text bonusGemText;
    public Button takeButton;
    public Button doubleButton;

    public void Init()
    {
        takeButton.onClick.AddListener(TakeButtonDown);
        doubleButton.onClick.AddListener(DoubleButtonDown);
    }

    public bool CheckCanGetReward()
    {
        // Any different date counts, even an earlier one. Dates are local, so a new day starts at
        // local midnight.
        return SaveDataManager.data.lastDailyBonusDate != Today();
    }

    public void Open()
    {
        gameObject.SetActive(true);
        bonusGemText.text = bonusGem.ToString();
    }

    void TakeButtonDown()
    {
        GameControllerScript.Instance.uiManager.PlaySound("click");
        GiveReward(bonusGem);
    }

    void DoubleButtonDown()
    {
        GameControllerScript.Instance.uiManager.PlaySound("click");
        GameControllerScript.Instance.adManager.ShowRewardedAd(AdsScript.Reward.doubleDailyBonus, (ShowResult result) =>
        {
            // A skipped or failed ad gives nothing and leaves the panel open.
            if (result == ShowResult.Finished)
            {
                GiveReward(bonusGem * 2);
            }
        });
    }

    void GiveReward(int gem)
    {
        gameObject.SetActive(false);
        SaveDataManager.data.lastDailyBonusDate = Today();
        GameControllerScript.Instance.addCoin(gem);

        Analytics.CustomEvent(Library.AnalyticKey.dailyReward, new Dictionary<string, object>
        {
            { "gem", gem }
        });

        GameControllerScript.Instance.uiManager.showPopupNonAchievement(gem.ToString());
    }

    static string Today()
    {
        return DateTime.Now.ToString("yyyy-MM-dd");
    }
}
