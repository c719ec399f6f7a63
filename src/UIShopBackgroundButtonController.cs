/*
 * Shows one background in the shop as a button whose sprites depend on its unlock state. Init
 * looks up the background's data from the library, and InitSprite picks the resting and pressed
 * sprites from whether the save data marks it unlocked. After that, SetSelected, SetNotSelected
 * and SetLocked swap the resting sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIShopBackgroundButtonController : UIShopButtonController
{
    BackgroundData data;

    public void Init(BackgroundType backgroundType)
    {
        // The button is assigned before base.Init() runs, and InitSprite and every Set method
        // below use it.
        button = GetComponent<Button>();

        base.Init();

        data = Library.backgroundLibrary.GetBackground(backgroundType);

        InitSprite();
    }

    public void InitSprite()
    {
        // SpriteState is a struct, so the edited copy has to be written back to the button, which
        // happens after the branch.
        SpriteState spriteState = button.spriteState;
        if (SaveDataManager.data.CheckIfBackgroundUnlocked(data.backgroundType))
        {
            spriteState.pressedSprite = data.downSprite;

            button.image.sprite = data.inactiveSprite;
        }
        else
        {
            // A locked background gets no pressed sprite. It shows the locked sprite both at rest
            // and when disabled.
            button.image.sprite = data.lockedSprite;
            spriteState.disabledSprite = data.lockedSprite;
        }

        button.spriteState = spriteState;
    }

    public BackgroundData Data
    {
        get
        {
            return data;
        }
    }

    public void SetSelected()
    {
        SetButtonSprite(data.activeSprite, data.downSprite);
    }

    public void SetNotSelected()
    {
        SetButtonSprite(data.inactiveSprite, data.downSprite);
    }

    public void SetLocked()
    {
        SetButtonSprite(data.lockedSprite, null);
    }

    void SetButtonSprite(Sprite unfocus, Sprite down)
    {
        button.image.sprite = unfocus;
        // This starts from a fresh SpriteState rather than the button's own, so any disabled
        // sprite set by InitSprite is cleared. SetLocked passes null, so pressing a locked button
        // shows no pressed sprite.
        SpriteState spriteState = new SpriteState();
        spriteState.pressedSprite = down;
        button.spriteState = spriteState;
    }
}
