/*
 * Runs the shop tab for powerups and backgrounds. Init binds each button to the enum value equal
 * to its array index, so array order must match the PowerupType and BackgroundType values. Show
 * loads the saved selections and redraws both rows. Taps then open a purchase popup for locked
 * items or change the selection. A chosen powerup that is unlocked but not bought also shows a buy
 * button. selectedPowerupType is the shop-side choice and may differ from the saved in-game
 * powerup.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIShopPowerupAndBackgroundManager : MonoBehaviour
{
    public UIShopPowerupButtonController[] powerupButtonList;

    public Text powerupDescText;
    /// <summary>
    /// Null means no powerup is chosen in the shop; any powerup tap sets it, including a tap on a
    /// locked one.
    /// </summary>
    public PowerupType? selectedPowerupType;
    public BackgroundType selectedBackgroundType;

    public Button powerupBuyButton;
    public UIShopBackgroundButtonController[] backgroundButtonList;

    public void Init()
    {
        for (int i = powerupButtonList.Length - 1; i >=0; i--)
        {
            UIShopPowerupButtonController powerupButton = powerupButtonList[i];
            powerupButton.Init((PowerupType)(i));

            powerupButton.AddButtonFuction(()=> 
            {
                PowerupButtonDown(powerupButton);
            });
        }

        powerupBuyButton.onClick.AddListener(PowerupBuyButtonDown);

        for (int i = backgroundButtonList.Length - 1; i >= 0; i--)
        {
            UIShopBackgroundButtonController backgroundButton = backgroundButtonList[i];
            backgroundButton.Init((BackgroundType)i);

            backgroundButton.AddButtonFuction(()=> 
            {
                BackgroundButtonDown(backgroundButton);
            });
        }
    }

    public void Show()
    {
        if (SaveDataManager.data.CheckIfPowerupSelected())
        {
            selectedPowerupType = (PowerupType)(SaveDataManager.data.selectedPowerup);
            powerupDescText.text = GetSelectedPowerupData().desc;
        }
        else
        {
            selectedPowerupType = null;
            powerupDescText.text = string.Empty;
        }

        selectedBackgroundType = SaveDataManager.data.SelectedBackground;

        RefreshPowerupButtons();
        RefreshBackgroundButtons();
        // Runs after RefreshPowerupButtons, which may have shown the buy button, so the buy button
        // is always hidden right after Show.
        HidePowerupBuyButton();
        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    public void RefreshPowerupButtons()
    {
        UIShopPowerupButtonController button;
        for (int i = powerupButtonList.Length - 1; i >= 0; i--)
        {
            button = powerupButtonList[i];
            // Resets every button to its state sprite first, so the selection markers below are
            // applied over a clean row.
            button.InitSprite();
        }

        // The shop selection gets the active sprite and decides the buy button: shown for
        // unlocked, hidden for bought, left unchanged for locked.
        if (selectedPowerupType != null)
        {
            button = powerupButtonList[(int)(selectedPowerupType)];
            button.SetSelectedOnShop();

            PowerupState state = SaveDataManager.data.powerupStateDict[(PowerupType)selectedPowerupType];

            if (state == PowerupState.bought)
            {
                HidePowerupBuyButton();
            }
            else if (state == PowerupState.unlocked)
            {
                ShowPowerupBuyButton();
            }
        }

        // Applied last, so the in-game used sprite wins over the shop active sprite when both
        // point at the same button.
        if (SaveDataManager.data.CheckIfPowerupSelected())
        {
            powerupButtonList[SaveDataManager.data.selectedPowerup].SetSelectedOnGame();
        }
    }

    public void RefreshBackgroundButtons()
    {
        UIShopBackgroundButtonController button;
        for (int i = backgroundButtonList.Length - 1; i >= 0; i--)
        {
            button = backgroundButtonList[i];
            button.InitSprite();
            // Unlocked backgrounds get the normal sprite and locked ones get the locked sprite.
            if (SaveDataManager.data.CheckIfBackgroundUnlocked(button.Data.backgroundType))
            {
                button.SetNotSelected();
            }
            else
            {
                button.SetLocked();
            }
        }

        // Indexed by the enum value, so the saved background needs a button at that index.
        backgroundButtonList[(int)SaveDataManager.data.SelectedBackground].SetSelected();
    }

    void PowerupButtonDown(UIShopPowerupButtonController powerupButton)
    {
        PowerupState state = SaveDataManager.data.powerupStateDict[powerupButton.Data.powerupType];

        PowerupData targetData = Library.powerupLibrary.GetPowerup(powerupButton.Data.powerupType);

        // Set before the state check, so a locked tap still changes the shop selection even though
        // it returns early with no refresh and no click.
        selectedPowerupType = powerupButton.Data.powerupType;

        if (state == PowerupState.locked)
        {
            // Example: priceToUnlock 500 and rankToUnlock 3 give the lines "Unlocked at rank 3"
            // and "Unlock for 500".
            GameControllerScript.Instance.uiManager.ShowShopPopup(UIShopPopupType.powerup, targetData.priceToUnlock, targetData.powerupType.ToString(), "Unlocked at rank " + targetData.rankToUnlock, "Unlock for " + targetData.priceToUnlock);
            return;
        }
        else if (state == PowerupState.bought)
        {
            // Only a bought powerup becomes the saved in-game choice. An unlocked one is merely
            // selected in the shop, and the refresh below then shows its buy button.
            SaveDataManager.data.selectedPowerup = (int)targetData.powerupType;
        }

        powerupDescText.text = targetData.desc;

        RefreshPowerupButtons();

        GameControllerScript.Instance.uiManager.PlaySound("click");
    }

    public void ShowPowerupBuyButton()
    {
        powerupBuyButton.gameObject.SetActive(true);
    }

    public void HidePowerupBuyButton()
    {
        powerupBuyButton.gameObject.SetActive(false);
    }

    public void PowerupBuyButtonDown()
    {
        // RefreshPowerupButtons shows the buy button only for a selected, unlocked powerup, so
        // that selection is what this reads.
        PowerupData powerupData = GetSelectedPowerupData();

        GameControllerScript.Instance.uiManager.PlaySound("click");
        // Uses price rather than priceToUnlock, and passes an empty price line.
        GameControllerScript.Instance.uiManager.ShowShopPopup(UIShopPopupType.powerup, powerupData.price, powerupData.powerupType.ToString(), powerupData.desc, string.Empty, true, true);
    }

    void BackgroundButtonDown(UIShopBackgroundButtonController backgroundButton)
    {
        BackgroundAvaibilityState state = SaveDataManager.data.backgroundAvaibilityDict[backgroundButton.Data.backgroundType];

        selectedBackgroundType = backgroundButton.Data.backgroundType;

        // Every state other than locked is treated as selectable.
        if (state == BackgroundAvaibilityState.locked)
        {
            string descText = "Unlocked at rank " + backgroundButton.Data.rankToUnlock;
            string priceText = "Unlock for " + backgroundButton.Data.price;
            GameControllerScript.Instance.uiManager.ShowShopPopup(UIShopPopupType.bg, backgroundButton.Data.price, backgroundButton.Data.backgroundType.ToString(), descText, priceText);
        }
        else
        {
            SaveDataManager.data.SetSelectedBackground(backgroundButton.Data.backgroundType);
            GameControllerScript.Instance.UpdateBG();

            RefreshBackgroundButtons();
        }

        // Plays on both branches, unlike powerups, where a locked tap returns before the click.
        GameControllerScript.Instance.uiManager.PlaySound("click");
    }

    public PowerupData GetSelectedPowerupData()
    {
        if (selectedPowerupType == null)
        {
            return null;
        }
        else
        {
            return Library.powerupLibrary.GetPowerup((PowerupType)selectedPowerupType);
        }
    }
}
