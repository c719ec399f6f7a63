// Small replacement for TextMeshPro (TMPro): a UI text with its string; nothing is drawn. Not TMPro's code.
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text = "";
    }
}
