/*
 * Runs the shop screen, switching between a powerup/background page and a character page and
 * tracking which one is shown in a private state. Init sets up both sub-managers before linking
 * the buttons. Open always resets to the powerup page, refreshes the coin display and registers
 * CloseButtonDown as the back-key action, and CloseButtonDown removes it again. The VS button
 * closes the shop, then starts a game from the title screen or otherwise retries.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIShopManager : MonoBehaviour
{
    private State state;

    public UIShopPowerupAndBackgroundManager uiShopPowerupAndBackgroundManager;
    public UIShopCharacterManager uiShopCharacterManager;

    public Button vsButton;
    public Button closeButton;
    public Button characterShopButton;
    /// <summary>
    /// Only one of these two page buttons is visible at a time: the one that leads to the page not
    /// being shown.
    /// </summary>
    public Button backgroundAndPowerupShopButton;

    UnityAction closeAction;

    private enum State
    {
        powerup,
        character
    }

    public void Init(UnityAction closeAction)
    {
        uiShopPowerupAndBackgroundManager.Init();
        uiShopCharacterManager.Init();

        UpdateState(State.powerup);

        // Both page buttons share one handler that toggles on the current state, so it doesn't
        // matter which of them fired.
        characterShopButton.onClick.AddListener(ChangeShopButtonDown);
        backgroundAndPowerupShopButton.onClick.AddListener(ChangeShopButtonDown);
        vsButton.onClick.AddListener(VSButtonDown);
        closeButton.onClick.AddListener(CloseButtonDown);

        // Close calls the stored action, so Init must run before Close is first used.
        this.closeAction = closeAction;
    }

    public void Open()
    {
        gameObject.SetActive(true);
        UpdateState(State.powerup);
        GameControllerScript.Instance.updateCoin();

        GameControllerScript.Instance.AddBackKeyAction(CloseButtonDown);
    }

    public void Close()
    {
        // Close does not touch the back-key list. CloseButtonDown pairs it with removing the
        // action that Open added.
        gameObject.SetActive(false);
        closeAction();
    }

    void UpdateState(State state)
    {
        this.state = state;
        switch (state)
        {
            case State.powerup:
                uiShopPowerupAndBackgroundManager.Show();
                uiShopCharacterManager.Close();
                characterShopButton.gameObject.SetActive(true);
                backgroundAndPowerupShopButton.gameObject.SetActive(false);
                break;

            // The default case falls into the character case, so any state other than powerup
            // shows the character page.
            default:
            case State.character:
                uiShopPowerupAndBackgroundManager.Close();
                uiShopCharacterManager.Show();
                characterShopButton.gameObject.SetActive(false);
                backgroundAndPowerupShopButton.gameObject.SetActive(true);
                break;
        }
    }

    public void ChangeShopButtonDown()
    {
        if (state == State.powerup)
        {
            UpdateState(State.character);
        }
        else
        {
            UpdateState(State.powerup);
        }

        GameControllerScript.Instance.uiManager.PlaySound("click");
    }

    public void VSButtonDown()
    {
        // The shop closes, and its back-key action is removed, before a game is started or
        // retried.
        CloseButtonDown();
        if (GameControllerScript.Instance.isTitleScreen)
        {
            GameControllerScript.Instance.uiManager.StartGameButtonDown();
        }
        else
        {
            GameControllerScript.Instance.uiManager.RetryGameButtonDown();
        }
    }

    public void CloseButtonDown()
    {
        Close();

        GameControllerScript.Instance.RemoveLastBackKeyAction();
    }
}
