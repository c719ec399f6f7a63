/*
 * Shows Unity Ads in two ways: ShowAd plays an interstitial every few plays, and ShowRewardedAd
 * plays the "rewardedVideo" placement and pays out when it finishes. ShowAd counts down a saved
 * counter in SaveDataManager.data and refills it from GenerateNewPlayCounterUntilADS.
 * ShowRewardedAd stores the chosen reward in currentReward, and HandleShowResult reads it when the
 * ad ends.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Advertisements;


public class AdsScript : MonoBehaviour
{

    private Reward currentReward;

    public enum Reward
    {
        coin,
        revive,
        doubleDailyBonus
    }


    /// <summary>
    /// Returns early on unsupported platforms or when already initialized, so repeated calls start
    /// nothing new.
    /// </summary>
    public void Init()
    {
        if (!Advertisement.isSupported)
        {
            Debug.LogWarning("Unable to initialize Unity Ads. Platform not supported.");
            return;
        }

        if (Advertisement.isInitialized)
        {
            Debug.Log("Unity Ads is already initialized.");
            return;
        }

        Advertisement.Initialize("YOUR_GAME_ID"
                , true // TEST_MODE
               );
    }

    public bool ShowAd()
    {
        Debug.Log("UNITY ADS");
        SaveDataManager.data.playCounterUntilADS--;
        // Example: a stored 1 drops to 0 here, the counter is refilled with 4, 5 or 6, and an ad
        // shows if one is ready. The refill happens even when no ad is ready, so that turn passes
        // without an ad.
        if (SaveDataManager.data.playCounterUntilADS <= 0)
        {
            SaveDataManager.data.playCounterUntilADS = GenerateNewPlayCounterUntilADS();
            if (Advertisement.IsReady())
            {
                Debug.Log("ADS READY");
                Advertisement.Show();
                return true;
            }
        }
        return false;
    }


    public void ShowRewardedAd(Reward reward, System.Action<ShowResult> callback = null)
    {

        Analytics.CustomEvent("watchAds", new Dictionary<string, object>
        {
    { "reward", reward.ToString() },
        });

        // Stored before the readiness check, so it changes even when no ad is shown.
        currentReward = reward;

        if (!Advertisement.IsReady(placementId: "rewardedVideo"))
        {
            Debug.Log(string.Format("Ads not ready for placement '{0}'", "rewardedVideo"));
            return;
        }

        // When the caller supplies a callback, HandleShowResult is not used and the caller handles
        // the result itself.
        if (callback == null)
        {
            callback = HandleShowResult;
        }

        var options = new ShowOptions { resultCallback = callback };
        Advertisement.Show(placementId: "rewardedVideo", options);
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                {
                    if (currentReward == Reward.coin)
                    {
                        GameControllerScript.Instance.addCoin(2);
                    }
                    else if (currentReward == Reward.revive)
                    {
                        GameControllerScript.Instance.player.GetComponent<playerScript>().beginReviveSequence();
                    }

                    break;
                }
            case ShowResult.Failed:
                {
                    Debug.LogError("The ad failed to be shown.");
                    break;
                }
            case ShowResult.Skipped:
                {
                    Debug.Log("The ad was skipped before reaching the end.");
                    break;
                }
        }
    }


    public static int GenerateNewPlayCounterUntilADS()
    {
            // The integer overload of Random.Range excludes its upper bound, so this returns 4, 5
            // or 6.
            return Random.Range(4,7);
    }
}
