/*
 * Shop button for one powerup: Init registers the click, loads the library entry and shows its
 * price. InitSprite picks the base sprites from the saved powerup state. SetSelectedOnShop and
 * SetSelectedOnGame then overwrite only the displayed image.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIShopPowerupButtonController : UIShopButtonController
{
    public Text priceText;

    PowerupData data;

    public void Init(PowerupType powerupType)
    {
        base.Init();

        data = Library.powerupLibrary.GetPowerup(powerupType);

        priceText.text = data.price.ToString();
    }

    public void InitSprite()
    {
        PowerupState state = SaveDataManager.data.powerupStateDict[data.powerupType];

        // Starts from the button's current SpriteState, so fields a case does not set keep their
        // earlier values. For example, a pressed sprite set while unlocked stays in place if the
        // state later reads locked.
        SpriteState spriteState = button.spriteState;
        switch (state)
        {
            case PowerupState.locked:
                button.image.sprite = data.lockedSprite;
                spriteState.disabledSprite = data.lockedSprite;
                break;

            case PowerupState.unlocked:
                spriteState.pressedSprite = data.downSprite;

                button.image.sprite = data.inactiveSprite;
                break;

            case PowerupState.bought:
                button.image.sprite = data.activeSprite;

                spriteState.pressedSprite = data.downSprite;
                break;
        }

        button.spriteState = spriteState;
    }

    public void SetSelectedOnShop()
    {
        button.image.sprite = data.activeSprite;
    }

    public void SetSelectedOnGame()
    {
        button.image.sprite = data.usedSprite;
    }

    public PowerupData Data
    {
        get
        {
            return data;
        }
    }
}
