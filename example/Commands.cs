// The typed commands that stand in for the touch screen, and the screen shown as text. Only what is on the
// screen can be seen or clicked: active objects within the 640 x 360 view.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static class Commands
    {
        /// <summary>Loads the build's first scene and plays its first frame, which opens the game scene.</summary>
        public static void Start()
        {
            Scenes.Register();
            Host.Start(SceneNameEnum.Initialize.ToString());
            Host.Step();
        }

        /// <summary>Runs one command; answers what it has to say, or null for quit.</summary>
        public static string Run(string line)
        {
            string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            switch (words.Length == 0 ? "" : words[0].ToLowerInvariant())
            {
                case "": return "";
                case "quit": return null;
                case "show": return Show();
                case "wait":
                    if (words.Length < 2 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) || seconds < 0)
                        return "wait how many seconds?";
                    Host.Wait(seconds);
                    return "";
                case "tap":
                    Host.PressMouse();
                    Host.Step();
                    return "";
                case "back":
                    Host.PressKey(KeyCode.Escape);
                    Host.Step();
                    return "";
                case "click":
                    Button button = words.Length < 2 ? null : Seen().Where(o => o.name == words[1].Trim()).Select(o => o.GetComponent<Button>()).FirstOrDefault(b => b != null);
                    if (button == null) return "no button " + (words.Length < 2 ? "" : words[1].Trim()) + " on the screen";
                    button.onClick.Invoke();
                    Host.Step();
                    return "";
                default:
                    return "commands: wait SECONDS, tap, click NAME, back, show, quit";
            }
        }

        // Screens and dialogs that cover what is behind them: the UI made before them, and the world.
        static readonly string[] Panels = { "Credits", "Tutorial", "GameOverPage", "MissionPage", "Shop", "GemShop", "ShopPopup", "ContinueBox", "SharePage", "DailyBonus", "RewardPopup" };

        static IEnumerable<GameObject> Seen()
        {
            List<GameObject> shown = Host.SceneObjects.Where(o => o.activeInHierarchy && !(o.GetComponent<Renderer>() is Renderer r && !r.enabled)
                && Math.Abs(o.transform.position.x) <= 330 && Math.Abs(o.transform.position.y) <= 190).ToList();
            int top = shown.FindLastIndex(o => Panels.Contains(o.name));
            return top < 0 ? shown : shown.Skip(top).Where(o => o.transform is RectTransform);
        }

        /// <summary>The screen as text, in the order things were made: the UI's buttons, texts and pictures, and the
        /// world's actors (what has a clip), the background and the "nice" sign.</summary>
        public static string Show()
        {
            var lines = new List<string> { string.Format(CultureInfo.InvariantCulture, "-- screen at {0:0.00} s --", Time.time) };
            foreach (GameObject o in Seen())
            {
                string text = o.GetComponent<Text>()?.text ?? o.GetComponent<TextMeshProUGUI>()?.text;
                string sprite = o.GetComponent<Image>()?.sprite?.name;
                if (o.GetComponent<Button>() != null) lines.Add("button " + o.name + (sprite == null ? "" : " [" + sprite + "]"));
                else if (!string.IsNullOrEmpty(text)) lines.Add("text   " + o.name + ": " + text);
                else if (sprite != null) lines.Add("image  " + o.name + " [" + sprite + "]");
                else if (o.GetComponent<tk2dSpriteAnimator>() != null || o.GetComponent<BackgroundController>() != null || o.tag == "Finish")
                    lines.Add("world  " + o.name + " " + o.transform.position + (o.GetComponent<tk2dSpriteAnimator>()?.CurrentClip is tk2dSpriteAnimationClip clip ? " " + clip.name : ""));
            }
            return string.Join(Environment.NewLine, lines);
        }
    }
}
