// Test helper: starts the game with the example's scenes on the stand-in loop, a save folder of its own and a
// fixed Random seed, and plays it with the player's commands.
using System;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public sealed class Game : IDisposable
    {
        /// <summary>
        /// A folder per Game, so tests never share a save; Dispose deletes it.
        /// </summary>
        public readonly string SaveDir = Path.Combine(Path.GetTempPath(), "hadoken-test-" + Guid.NewGuid().ToString("N"));
        readonly StringWriter log = new StringWriter();

        public Game(int seed = 1)
        {
            // Log holds everything written to the console from here on.
            Console.SetOut(log);
            Restart(seed);
        }

        /// <summary>What the game and the stand-ins printed.</summary>
        public string Log { get { return log.ToString(); } }

        /// <summary>Starts the program again on the same save, as a second start does.</summary>
        public void Restart(int seed = 1)
        {
            // Host.Reset leaves the game's own static fields alone, so they are put back to their
            // start values here.
            Host.Reset();
            Library.hasInitialized = false;
            Library.hasTriedToAuthorizePlayer = false;
            SceneLoaderManager.lastScene = string.Empty;
            // Private statics found by name: renaming either field makes GetField return null and
            // this line throw.
            foreach (string store in new[] { "m_StoreController", "m_StoreExtensionProvider" })
                typeof(IAPManager).GetField(store, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
            Host.PersistentDataPath = SaveDir;
            // Seeded before the game starts, so a seed gives the same play each time.
            UnityEngine.Random.InitState(seed);
            Commands.Start();
        }

        /// <summary>A player who has played before and has taken today's bonus.</summary>
        public static void Returning(SaveData d)
        {
            d.playCounter = 1;
            d.lastDailyBonusDate = DateTime.Now.ToString("yyyy-MM-dd");
        }

        /// <summary>Changes the save, then starts the program again on it.</summary>
        public void Saved(Action<SaveData> change)
        {
            change(SaveDataManager.data);
            // Saved to the save folder before the restart, which starts from that folder; note the
            // restart uses seed 1 whatever seed the Game was made with.
            SaveDataManager.Save();
            Restart();
        }

        /// <summary>Start button, and the tutorial's four pages when it shows.</summary>
        public void StartRound()
        {
            // Waits 2.5 s for the round to come up; the tutorial, when shown, takes four taps to
            // pass.
            Do("click StartButton", "wait 2.5");
            if (Screen.Contains("[tutorial_1]")) Do("tap", "tap", "tap", "tap");
        }

        /// <summary>Stands still until hit, and refuses to continue: the game ends.</summary>
        public void LoseRound()
        {
            Assert.True(Until(() => Player.isDeath()));
            Assert.True(Until(() => Screen.Contains("button NoButton"), 3));
            Do("click NoButton");
        }

        /// <summary>Loses the round and waits for the game-over panel (no mission reached).</summary>
        public void EndRound()
        {
            LoseRound();
            Assert.True(Until(() => Screen.Contains("button RetryButton"), 6));
        }

        public void Do(params string[] lines)
        {
            // A command answers with an empty string when it worked; any other text fails the
            // test.
            foreach (string line in lines) Assert.Equal("", Commands.Run(line));
        }

        public string Screen { get { return Commands.Show(); } }

        /// <summary>Plays as a careful player until the condition holds (false after the time given): jumps what
        /// comes low, kicks what would hit him in the air.</summary>
        public bool Dodge(Func<bool> until, float seconds = 30)
        {
            var last = new System.Collections.Generic.Dictionary<GameObject, float>();
            var age = new System.Collections.Generic.Dictionary<GameObject, int>();
            // Seconds become frames at 60 a second: 30 s gives 1800 steps.
            for (int frame = (int)Math.Round(seconds * 60); frame > 0; frame--)
            {
                if (until()) return true;
                GameObject player = GameObject.FindGameObjectWithTag("Player");
                Bounds me = player.GetComponent<BoxCollider>().bounds;
                bool grounded = player.GetComponent<CharacterCollision>().collisions.below;
                bool tap = false;
                // Only layer-0 objects with a BoxCollider and not tagged Enemy are watched.
                foreach (GameObject o in Host.SceneObjects.Where(o => o.activeInHierarchy && o.layer == 0 && o.tag != "Enemy").ToList())
                {
                    BoxCollider box = o.GetComponent<BoxCollider>();
                    if (box == null) continue;
                    Bounds b = box.bounds;
                    // Speed in units per second from last frame's x; an object seen the first time
                    // gets 0 and is skipped below.
                    float x = b.center.x, vx = last.TryGetValue(o, out float before) ? (x - before) * 60 : 0;
                    last[o] = x;
                    age[o] = age.TryGetValue(o, out int frames) ? frames + 1 : 0;
                    // the ice attack's splashes step in from the side, low and high in turn: a high one beside him
                    // means a low one on him next, so he jumps a moment after it shows
                    if (grounded && o.name == "IceSplash(Clone)" && age[o] == 14 && Math.Abs(x - me.center.x) < 70 && b.min.y > me.max.y) tap = true;
                    float gap = Math.Abs(x - me.center.x) - b.extents.x - me.extents.x;
                    // Skips objects standing still or moving away from the player.
                    if (vx == 0 || Math.Sign(vx) != Math.Sign(me.center.x - x)) continue;
                    // Seconds until contact: a gap of 30 at a speed of 300 gives 0.1 s, inside the
                    // 0.02 to 0.2 s window for a jump.
                    float t = gap / Math.Abs(vx);
                    bool kickable = o.tag == "Projectile" || o.tag == "ProjectileSoft";
                    // Low means it overlaps the band from his feet to 40 above them.
                    bool low = b.min.y < me.min.y + 40 && b.max.y > me.min.y;
                    if (grounded && (low || kickable && b.min.y < me.min.y + 90) && t > 0.02f && t < 0.2f) tap = true;
                    // In the air he kicks only a projectile that overlaps him in height and is
                    // under 0.06 s away.
                    if (!grounded && kickable && t < 0.06f && b.min.y < me.max.y && b.max.y > me.min.y) tap = true;
                }
                // The press lasts this one step; Host clears it at the end of the frame.
                if (tap) Host.PressMouse();
                Host.Step();
            }
            return until();
        }

        /// <summary>Lets the game run, with no tap, until the condition holds (false after the time given).</summary>
        public bool Until(Func<bool> condition, float seconds = 30)
        {
            // The condition is checked before every step, and once more after the time runs out.
            for (int frame = (int)Math.Round(seconds * 60); frame > 0 && !condition(); frame--) Host.Step();
            return condition();
        }
        public GameControllerScript Controller { get { return GameControllerScript.Instance; } }
        public playerScript Player { get { return GameObject.FindGameObjectWithTag("Player").GetComponent<playerScript>(); } }
        public static GameObject Find(string name) { return Host.SceneObjects.FirstOrDefault(o => o.name == name); }

        public void Dispose()
        {
            // Any script exception logged during the test fails it here.
            Assert.Empty(Host.Errors);
            if (Directory.Exists(SaveDir)) Directory.Delete(SaveDir, true);
        }
    }
}
