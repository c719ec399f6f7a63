/*
 * Opens the gem shop through the game controller's UI manager when the plus button, if assigned,
 * is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICointController : MonoBehaviour
{
    public Button plusButton;

    public void Awake()
    {
        if (plusButton != null)
        {
            plusButton.onClick.AddListener(OnPointerClick);
        }
    }

    public void OnPointerClick()
    {
        GameControllerScript.Instance.uiManager.OpenShopGem();
    }
}
