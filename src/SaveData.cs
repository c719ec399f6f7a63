/*
 * Holds the player's progress and settings in memory. Field initializers and the constructor give
 * a new player's defaults, which SaveDataManager then overwrites from PlayerPrefs. The constructor
 * adds a locked entry for every powerup and background, so dictionary lookups by any enum member
 * find a key. IncreaseRank raises the rank and unlocks every powerup, background and character
 * whose rankToUnlock the new rank reaches, reading the Library assets.
 */
using System.Collections.Generic;

[System.Serializable]
public class SaveData
{
    public int coinCounter;
    public int rank = 1;
    public int starCounter;
    public int rankStarIndex;
    public int highScore;
    public int playCounter;
    public int playCounterUntilADS;
    public bool muteBGM;
    public bool muteSFX;
    public bool hasBoughtAnIAP;
    public string selectedCharacterLeft = Library.charNameMea;
    public string selectedCharacterRight = Library.charNameBiu;
    /// <summary>
    /// -1 means none, and CheckIfPowerupSelected counts any value of 0 or more as selected.
    /// </summary>
    public int selectedPowerup = -1;
    public string lastDailyBonusDate = string.Empty;
    public List<string> achievementIndexList = new List<string> { "0_0", "1_0", "2_0" };
    public List<CharacterType> unlockedCharacterList = new List<CharacterType> { CharacterType.mea, CharacterType.biu };
    public Dictionary<PowerupType, PowerupState> powerupStateDict = new Dictionary<PowerupType, PowerupState>();
    public Dictionary<BackgroundType, BackgroundAvaibilityState> backgroundAvaibilityDict = new Dictionary<BackgroundType, BackgroundAvaibilityState>();

    /// <summary>
    /// Defaults to bg1, the enum's zero value. SetSelectedBackground replaces it without checking
    /// whether it is unlocked.
    /// </summary>
    BackgroundType selectedBackground;

    public SaveData()
    {
        foreach (PowerupType powerupType in System.Enum.GetValues(typeof(PowerupType)))
        {
            powerupStateDict[powerupType] = PowerupState.locked;
        }
        foreach (BackgroundType backgroundType in System.Enum.GetValues(typeof(BackgroundType)))
        {
            backgroundAvaibilityDict[backgroundType] = BackgroundAvaibilityState.locked;
        }
        // Must follow the loop, or the lock would overwrite it, so a new player starts with bg1
        // unlocked.
        backgroundAvaibilityDict[selectedBackground] = BackgroundAvaibilityState.unlocked;
    }

    public BackgroundType SelectedBackground
    {
        get
        {
            return selectedBackground;
        }
    }

    public void SetSelectedBackground(BackgroundType backgroundType)
    {
        selectedBackground = backgroundType;
    }

    public bool CheckIfPowerupSelected()
    {
        return selectedPowerup >= 0;
    }

    public void UnSelectPowerup()
    {
        selectedPowerup = -1;
    }

    public bool CheckIfBackgroundUnlocked(BackgroundType backgroundType)
    {
        return backgroundAvaibilityDict[backgroundType] == BackgroundAvaibilityState.unlocked;
    }

    public bool CheckIfCharacterUnlocked(CharacterType characterType)
    {
        return unlockedCharacterList.Contains(characterType);
    }

    public void UnlockCharacter(CharacterType characterType)
    {
        if (!CheckIfCharacterUnlocked(characterType))
        {
            unlockedCharacterList.Add(characterType);
        }
    }

    public void IncreaseRank()
    {
        rank++;

        foreach (PowerupData powerupData in Library.powerupLibrary.powerupDataList)
        {
            // Only locked entries change, so a bought powerup stays bought. For example,
            // rankToUnlock 3 unlocks it when the rank goes from 2 to 3.
            if (powerupData.rankToUnlock <= rank && powerupStateDict[powerupData.powerupType] == PowerupState.locked)
            {
                powerupStateDict[powerupData.powerupType] = PowerupState.unlocked;
            }
        }
        foreach (BackgroundData backgroundData in Library.backgroundLibrary.backgroundDataList)
        {
            // Backgrounds have only two states, so every reached one is simply set unlocked again
            // on each rank.
            if (backgroundData.rankToUnlock <= rank)
            {
                backgroundAvaibilityDict[backgroundData.backgroundType] = BackgroundAvaibilityState.unlocked;
            }
        }
        foreach (CharacterData characterData in Library.characterLibrary.characterDataList)
        {
            if (characterData.rankToUnlock <= rank)
            {
                // UnlockCharacter skips characters already listed, so repeats add nothing.
                UnlockCharacter(characterData.characterType);
            }
        }
    }
}
