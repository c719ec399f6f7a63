/*
 * Loads and saves the one shared SaveData through PlayerPrefs, one key per field. Load must run
 * before anything reads data: it builds fresh defaults and then replaces each field whose key is
 * stored, so a first run keeps every default. Save writes all fields and then flushes. Per-enum
 * entries put the member name in the key and store the value as an int.
 */
using UnityEngine;

public static class SaveDataManager
{
    /// <summary>
    /// Null until Load runs. Other classes read and change this instance directly and rely on Save
    /// to persist it.
    /// </summary>
    public static SaveData data;

    public static void Load()
    {
        data = new SaveData();

        data.coinCounter = PlayerPrefs.GetInt("coinCounter", data.coinCounter);
        data.rank = PlayerPrefs.GetInt("rank", data.rank);
        data.starCounter = PlayerPrefs.GetInt("starCounter", data.starCounter);
        data.rankStarIndex = PlayerPrefs.GetInt("rankStarIndex", data.rankStarIndex);
        data.highScore = PlayerPrefs.GetInt("highScore", data.highScore);
        data.playCounter = PlayerPrefs.GetInt("playCounter", data.playCounter);
        // The new count is used only when no key is stored, yet AdsScript is called on every load
        // because C# evaluates the argument first.
        data.playCounterUntilADS = PlayerPrefs.GetInt("playCounterUntilADS", AdsScript.GenerateNewPlayCounterUntilADS());
        // Stored as 1 or 0, and any other stored int reads as false.
        data.muteBGM = PlayerPrefs.GetInt("muteBGM", 0) == 1;
        data.muteSFX = PlayerPrefs.GetInt("muteSFX", 0) == 1;
        data.hasBoughtAnIAP = PlayerPrefs.GetInt("hasBoughtAnIAP", 0) == 1;
        data.selectedCharacterLeft = PlayerPrefs.GetString("selectedCharacterLeft", data.selectedCharacterLeft);
        data.selectedCharacterRight = PlayerPrefs.GetString("selectedCharacterRight", data.selectedCharacterRight);
        data.selectedPowerup = PlayerPrefs.GetInt("selectedPowerup", data.selectedPowerup);
        data.lastDailyBonusDate = PlayerPrefs.GetString("lastDailyBonusDate", data.lastDailyBonusDate);
        data.SetSelectedBackground((BackgroundType)PlayerPrefs.GetInt("selectedBackground", (int)data.SelectedBackground));

        // The count comes from the fresh default list, so exactly three keys are read:
        // achievementIndex0 to achievementIndex2.
        for (int i = 0; i < data.achievementIndexList.Count; i++)
        {
            data.achievementIndexList[i] = PlayerPrefs.GetString("achievementIndex" + i, data.achievementIndexList[i]);
        }
        foreach (PowerupType powerupType in System.Enum.GetValues(typeof(PowerupType)))
        {
            // The key is, for example, powerupState_shield, and the fallback is the constructor's
            // locked value.
            data.powerupStateDict[powerupType] = (PowerupState)PlayerPrefs.GetInt("powerupState_" + powerupType, (int)data.powerupStateDict[powerupType]);
        }
        foreach (BackgroundType backgroundType in System.Enum.GetValues(typeof(BackgroundType)))
        {
            data.backgroundAvaibilityDict[backgroundType] = (BackgroundAvaibilityState)PlayerPrefs.GetInt("backgroundState_" + backgroundType, (int)data.backgroundAvaibilityDict[backgroundType]);
        }
        foreach (CharacterType characterType in System.Enum.GetValues(typeof(CharacterType)))
        {
            // Characters are only added here, so the defaults mea and biu stay unlocked whatever
            // is stored.
            if (PlayerPrefs.GetInt("characterUnlocked_" + characterType, 0) == 1)
            {
                data.UnlockCharacter(characterType);
            }
        }
    }

    public static void Save()
    {
        PlayerPrefs.SetInt("coinCounter", data.coinCounter);
        PlayerPrefs.SetInt("rank", data.rank);
        PlayerPrefs.SetInt("starCounter", data.starCounter);
        PlayerPrefs.SetInt("rankStarIndex", data.rankStarIndex);
        PlayerPrefs.SetInt("highScore", data.highScore);
        PlayerPrefs.SetInt("playCounter", data.playCounter);
        PlayerPrefs.SetInt("playCounterUntilADS", data.playCounterUntilADS);
        PlayerPrefs.SetInt("muteBGM", data.muteBGM ? 1 : 0);
        PlayerPrefs.SetInt("muteSFX", data.muteSFX ? 1 : 0);
        PlayerPrefs.SetInt("hasBoughtAnIAP", data.hasBoughtAnIAP ? 1 : 0);
        PlayerPrefs.SetString("selectedCharacterLeft", data.selectedCharacterLeft);
        PlayerPrefs.SetString("selectedCharacterRight", data.selectedCharacterRight);
        PlayerPrefs.SetInt("selectedPowerup", data.selectedPowerup);
        PlayerPrefs.SetString("lastDailyBonusDate", data.lastDailyBonusDate);
        PlayerPrefs.SetInt("selectedBackground", (int)data.SelectedBackground);

        for (int i = 0; i < data.achievementIndexList.Count; i++)
        {
            PlayerPrefs.SetString("achievementIndex" + i, data.achievementIndexList[i]);
        }
        foreach (var powerupState in data.powerupStateDict)
        {
            PlayerPrefs.SetInt("powerupState_" + powerupState.Key, (int)powerupState.Value);
        }
        foreach (var backgroundState in data.backgroundAvaibilityDict)
        {
            PlayerPrefs.SetInt("backgroundState_" + backgroundState.Key, (int)backgroundState.Value);
        }
        // Only unlocked characters are written, as 1, and nothing here writes 0, so a stored
        // unlock persists.
        foreach (CharacterType characterType in data.unlockedCharacterList)
        {
            PlayerPrefs.SetInt("characterUnlocked_" + characterType, 1);
        }

        // Forces the pending PlayerPrefs writes to storage now instead of at application quit.
        PlayerPrefs.Save();
    }
}
