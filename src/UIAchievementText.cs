/*
 * Holds references to an achievement text label and its close button.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAchievementText : MonoBehaviour
{
    public Text text;
    public Button closeBtn;
}
