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
        public readonly string SaveDir = Path.Combine(Path.GetTempPath(), "hadoken-test-" + Guid.NewGuid().ToString("N"));
        readonly StringWriter log = new StringWriter();

        public Game(int seed = 1)
        {
            Console.SetOut(log);
            Restart(seed);
        }

        /// <summary>What the game and the stand-ins printed.</summary>
        public string Log { get { return log.ToString(); } }

        /// <summary>Starts the program again on the same save, as a second start does.</summary>
        public void Restart(int seed = 1)
        {
            Host.Reset();
            Library.hasInitialized = false;
            Library.hasTriedToAuthorizePlayer = false;
            SceneLoaderManager.lastScene = string.Empty;
            Host.PersistentDataPath = SaveDir;
            UnityEngine.Random.InitState(seed);
            Commands.Start();
        }

        public void Do(params string[] lines)
        {
            foreach (string line in lines) Assert.Equal("", Commands.Run(line));
        }

        public string Screen { get { return Commands.Show(); } }

        /// <summary>Plays as a careful player for a while: jumps what comes low, kicks what would hit him in the air.</summary>
        public void Dodge(float seconds)
        {
            var last = new System.Collections.Generic.Dictionary<GameObject, float>();
            for (int frame = (int)Math.Round(seconds * 60); frame > 0; frame--)
            {
                GameObject player = GameObject.FindGameObjectWithTag("Player");
                Bounds me = player.GetComponent<BoxCollider>().bounds;
                bool grounded = player.GetComponent<CharacterCollision>().collisions.below;
                bool tap = false;
                foreach (GameObject o in Host.SceneObjects.Where(o => o.activeInHierarchy && o.layer == 0 && o.tag != "Enemy").ToList())
                {
                    BoxCollider box = o.GetComponent<BoxCollider>();
                    if (box == null) continue;
                    Bounds b = box.bounds;
                    float x = b.center.x, vx = last.TryGetValue(o, out float before) ? (x - before) * 60 : 0;
                    last[o] = x;
                    float gap = Math.Abs(x - me.center.x) - b.extents.x - me.extents.x;
                    if (vx == 0 || Math.Sign(vx) != Math.Sign(me.center.x - x)) continue;
                    float t = gap / Math.Abs(vx);
                    bool low = b.min.y < me.min.y + 40 && b.max.y > me.min.y;
                    if (grounded && low && t > 0.02f && t < 0.2f) tap = true;
                    if (!grounded && (o.tag == "Projectile" || o.tag == "ProjectileSoft") && t < 0.06f && b.min.y < me.max.y && b.max.y > me.min.y) tap = true;
                }
                if (tap) Host.PressMouse();
                Host.Step();
            }
        }
        public GameControllerScript Controller { get { return GameControllerScript.Instance; } }
        public playerScript Player { get { return GameObject.FindGameObjectWithTag("Player").GetComponent<playerScript>(); } }
        public static GameObject Find(string name) { return Host.SceneObjects.FirstOrDefault(o => o.name == name); }

        public void Dispose()
        {
            Assert.Empty(Host.Errors);
            if (Directory.Exists(SaveDir)) Directory.Delete(SaveDir, true);
        }
    }
}
