/*
 * Serves as the base for shop buttons. Init hooks the Unity button to ButtonDown, which invokes
 * every handler appended to buttonClickDelegate, in the order they were added.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class UIShopButtonController : MonoBehaviour
{
    public Button button;

    public delegate void OnButtonClickDelegate();
    public OnButtonClickDelegate buttonClickDelegate;

    public virtual void Init()
    {
        button.onClick.AddListener(ButtonDown);
    }

    public void AddButtonFuction(OnButtonClickDelegate buttonAction, bool reset = true)
    {
        // When reset is false, the handler is not added.
        if (reset)
        {
            buttonClickDelegate += buttonAction;
        }
    }

    public void ButtonDown()
    {
        buttonClickDelegate();
    }
}
