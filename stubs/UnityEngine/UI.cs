// Stand-in for Unity UI (UnityEngine.UI, UnityEngine.Events): buttons with their onClick event, images, texts.
// Nothing is drawn; LayoutRebuilder has no layout to do. Not Unity's code.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        // as in Unity, a listener that throws is logged and the others still run
        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToList())
            {
                try { call(); }
                catch (System.Exception e) { Host.Report(e); }
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public struct SpriteState
    {
        public Sprite pressedSprite, disabledSprite;
    }

    public class Selectable : Behaviour
    {
        public SpriteState spriteState;
        public Image image { get { return GetComponent<Image>(); } }
    }

    public class Button : Selectable
    {
        [System.NonSerialized] public Events.UnityEvent onClick = new Events.UnityEvent();
    }

    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }
}
