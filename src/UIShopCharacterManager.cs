/*
 * Runs the shop's character page, which has two slots: the left slot picks "mea" or "bertha" and
 * the right slot picks "biu" or "cebol". Init sets up the four buttons and links each one to a
 * fixed character id. A tap on a free or unlocked character saves it as that slot's choice,
 * switches the game's cut-in sprite, enables that character in the game controller and plays its
 * default clip on the preview animator. A tap on a locked character opens a purchase popup
 * instead. Every tap ends by rebuilding that slot's button sprites from the save data.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIShopCharacterManager : MonoBehaviour
{
    public tk2dSpriteAnimator charLeftAnimated;
    public tk2dSpriteAnimator charRightAnimated;
    public UIShopCharacterButtonController charMeaButton;
    public UIShopCharacterButtonController charBerthaButton;
    public UIShopCharacterButtonController charBiuButton;
    public UIShopCharacterButtonController charCebolButton;

    public Image charPortraitLeft;
    public Image charPortraitRight;

    public Image charNameLeft;
    public Image charNameRight;

    public void Init()
    {
        charMeaButton.Init();
        charBerthaButton.Init();
        charBiuButton.Init();
        charCebolButton.Init();

        // The ids passed here must match the strings tested in SelectCharLeft/SelectCharRight and
        // in the switches of the Update methods.
        charMeaButton.AddButtonFuction(() => { SelectCharLeft("mea"); }, true);
        charBerthaButton.AddButtonFuction(() => { SelectCharLeft("bertha"); }, true);

        charBiuButton.AddButtonFuction(() => { SelectCharRight("biu"); }, true);
        charCebolButton.AddButtonFuction(() => { SelectCharRight("cebol"); }, true);

        UpdateCharacterLeftButtonSprite();
        UpdateCharacterRightButtonSprite();
    }

    public void Show()
    {
        gameObject.SetActive(true);
        // The portrait slide-in replays each time the page is shown, not only when a selection
        // changes.
        AnimateCharLeft();
        AnimateCharRight();
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    public void UpdateCharacterLeftButtonSprite()
    {
        // Only bertha and cebol are checked for unlock. Mea and biu are always shown as
        // selectable.
        charMeaButton.SetNotSelected();
        if (SaveDataManager.data.CheckIfCharacterUnlocked(CharacterType.bertha))
        {
            charBerthaButton.SetNotSelected();
        }
        else
        {
            charBerthaButton.SetLocked();
        }

        // The saved left selection must be "mea" or "bertha", because targetButton is used
        // straight after the switch.
        UIShopCharacterButtonController targetButton = null;
        switch (SaveDataManager.data.selectedCharacterLeft)
        {
            case "mea":
                targetButton = charMeaButton;
                break;
            case "bertha":
                targetButton = charBerthaButton;
                break;
        }

        // This runs after the not-selected/locked pass, so the chosen button ends up with its
        // active sprite and every other button keeps the sprite set above.
        targetButton.SetSelected();

        charPortraitLeft.sprite = targetButton.characterData.portraitSprite;
        charNameLeft.sprite = targetButton.characterData.nameSprite;
    }

    public void UpdateCharacterRightButtonSprite()
    {
        charBiuButton.SetNotSelected();
        if (SaveDataManager.data.CheckIfCharacterUnlocked(CharacterType.cebol))
        {
            charCebolButton.SetNotSelected();
        }
        else
        {
            charCebolButton.SetLocked();
        }

        UIShopCharacterButtonController targetButton = null;
        switch (SaveDataManager.data.selectedCharacterRight)
        {
            case "biu":
                targetButton = charBiuButton;
                break;
            case "cebol":
                targetButton = charCebolButton;
                break;
        }

        targetButton.SetSelected();

        charPortraitRight.sprite = targetButton.characterData.portraitSprite;
        charNameRight.sprite = targetButton.characterData.nameSprite;
    }

    public void SelectCharLeft(string charid)
    {
        // The flag stays true for a locked character or an unknown id. In that case nothing is
        // saved, no animation or sound plays, and only the button sprites are refreshed.
        bool invalidButtonDown = true;
        if (charid == "mea")
        {
            charPortraitLeft.sprite = charMeaButton.characterData.portraitSprite;
            GameControllerScript.Instance.uiManager.cutinleft.GetComponent<tk2dSprite>().spriteId = 97;
            charNameLeft.sprite = charMeaButton.characterData.nameSprite;
            invalidButtonDown = false;
        }
        else if (charid == "bertha")
        {
            if (SaveDataManager.data.CheckIfCharacterUnlocked(CharacterType.bertha))
            {
                charPortraitLeft.sprite = charBerthaButton.characterData.portraitSprite;
                GameControllerScript.Instance.uiManager.cutinleft.GetComponent<tk2dSprite>().spriteId = 304; //#hardcoded untuk ganti portrait pakai character di cut in
                charNameLeft.sprite = charBerthaButton.characterData.nameSprite;
                invalidButtonDown = false;
            }
            else
            {
                // Both texts come from the character data. For example, rankToUnlock 5 and price
                // 1000 give "Unlocked at rank 5" and "Unlock for 1000". The price is also passed
                // to the popup as a number.
                string descText = "Unlocked at rank " + charBerthaButton.characterData.rankToUnlock;
                string priceText = "Unlock for " + charBerthaButton.characterData.price;
                GameControllerScript.Instance.uiManager.ShowShopPopup(UIShopPopupType.character, charBerthaButton.characterData.price, charid, descText, priceText);
            }
        }

        if (invalidButtonDown == false)
        {
            SaveDataManager.data.selectedCharacterLeft = charid;

            // enableChar returns the in-game character object. Its animator's DefaultClip is
            // played on the shop preview, so the preview shows the same clip as the selected
            // character.
            GameObject targetCharGameObject = GameControllerScript.Instance.enableChar(charid);
            tk2dSpriteAnimator targetCharacterAnimator = targetCharGameObject.GetComponent<tk2dSpriteAnimator>();

            charLeftAnimated.Play(targetCharacterAnimator.DefaultClip);
            AnimateCharLeft();

            GameControllerScript.Instance.uiManager.PlaySound("click");
        }

        UpdateCharacterLeftButtonSprite();
    }

    void AnimateCharLeft()
    {
        // The portrait jumps to x = -250 and then moves linearly to x = -215 over 0.15 seconds, a
        // 35-unit slide to the right. Its y position is kept.
        charPortraitLeft.transform.position = new Vector2(-250, charPortraitLeft.transform.position.y);
        iTween.MoveTo(charPortraitLeft.gameObject, iTween.Hash("x", -215, "time", 0.15f, "easetype", "linear"));
    }

    public void SelectCharRight(string charid)
    {
        bool invalidButtonDown = true;
        if (charid == "biu")
        {
            charPortraitRight.sprite = charBiuButton.characterData.portraitSprite;
            GameControllerScript.Instance.uiManager.cutinright.GetComponent<tk2dSprite>().spriteId = 108;
            charNameRight.sprite = charBiuButton.characterData.nameSprite;
            invalidButtonDown = false;
        }

        // This is a separate if rather than else-if. The result matches the left side because one
        // id can't equal both strings.
        if (charid == "cebol")
        {
            if (SaveDataManager.data.CheckIfCharacterUnlocked(CharacterType.cebol))
            {
                charPortraitRight.sprite = charCebolButton.characterData.portraitSprite;
                GameControllerScript.Instance.uiManager.cutinright.GetComponent<tk2dSprite>().spriteId = 303; //#hardcoded untuk ganti portrait pakai character di cut in
                charNameRight.sprite = charCebolButton.characterData.nameSprite;
                invalidButtonDown = false;
            }
            else
            {
                string descText = "Unlocked at rank " + charCebolButton.characterData.rankToUnlock;
                string priceText = "Unlock for " + charCebolButton.characterData.price;
                GameControllerScript.Instance.uiManager.ShowShopPopup(UIShopPopupType.character, charCebolButton.characterData.price, charid, descText, priceText);
            }
        }

        if (invalidButtonDown == false)
        {
            SaveDataManager.data.selectedCharacterRight = charid;

            // The same chain as the left slot, written in one line: enable the character, take its
            // default clip, play it on the right preview.
            charRightAnimated.Play(GameControllerScript.Instance.enableChar(charid).GetComponent<tk2dSpriteAnimator>().DefaultClip);
            AnimateCharRight();

            GameControllerScript.Instance.uiManager.PlaySound("click");
        }

        UpdateCharacterRightButtonSprite();
    }

    void AnimateCharRight()
    {
        // This mirrors the left slide: the portrait jumps to x = 260 and moves 35 units left to
        // 225 over 0.15 seconds.
        charPortraitRight.transform.position = new Vector2(260, charPortraitRight.transform.position.y);
        iTween.MoveTo(charPortraitRight.gameObject, iTween.Hash("x", 225, "time", 0.15f, "easetype", "linear"));
    }
}
