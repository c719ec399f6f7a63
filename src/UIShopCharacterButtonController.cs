/*
 * Shop button for one character type, whose sprites come from the library entry loaded in Init.
 * SetSelected, SetNotSelected and SetLocked swap the normal and pressed sprites for each state.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIShopCharacterButtonController : UIShopButtonController
{
    public CharacterType characterType;

    public CharacterData characterData;

    public tk2dSpriteAnimator targetCharacter;

    public override void Init()
    {
        base.Init();

        characterData = Library.characterLibrary.GetCharacter(characterType);

        // Runs after base.Init, which registered its listener on whatever button the field held
        // before this reassignment.
        button = GetComponent<Button>();
    }

    public void SetSelected()
    {
        SetButtonSprite(characterData.activeSprite, characterData.downSprite);
    }

    public void SetNotSelected()
    {
        SetButtonSprite(characterData.inactiveSprite, characterData.downSprite);
    }

    public void SetLocked()
    {
        SetButtonSprite(characterData.lockedSprite, null);
    }

    void SetButtonSprite(Sprite unfocus, Sprite down)
    {
        button.image.sprite = unfocus;
        // A fresh SpriteState replaces every transition sprite, so only the pressed sprite is set;
        // SetLocked leaves it null.
        SpriteState spriteState = new SpriteState();
        spriteState.pressedSprite = down;
        button.spriteState = spriteState;
    }
}
