// The host's part of the game's two scenes: what Unity would load from the scene files, which are not written.
// Every object, tag, component and reference that the scripts look up is built here as objects on the engine
// stand-in, and each button calls what the scene's OnClick would. Art is a blank placeholder: a sprite or a
// clip that has only a name.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Holds the builders for both scenes and the small factories they share (Go, Ui, Actor, Box,
    /// Prefab, Label, Img, Btn, Art). It keeps no state of its own. Everything it makes reaches the
    /// game's scripts through the fields it fills.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// Layer numbers for the collision rules and the player's mask in BuildLoad. The player's
        /// CollisionMask is 1 &lt;&lt; GroundLayer = 1 &lt;&lt; 10 = 1024, so only the ground layer
        /// is in it.
        /// </summary>
        public const int PlayerLayer = 8, CoinLayer = 9, GroundLayer = 10;

        /// <summary>
        /// Commands.Start calls this before Host.Start, so the "Initialize" name it passes already
        /// has a builder. Each builder runs when its scene name is loaded.
        /// </summary>
        public static void Register()
        {
            // Both names come from SceneNameEnum.ToString(), so renaming an enum member renames
            // the scene key as well.
            Host.RegisterScene(SceneNameEnum.Initialize.ToString(), BuildInitialize);
            Host.RegisterScene(SceneNameEnum.Load.ToString(), BuildLoad);
        }

        /// <summary>
        /// Makes one root object carrying Initialize and fills its three libraries from JSON. Each
        /// item in each library gets placeholder sprites, and each background item also gets its
        /// own prefab.
        /// </summary>
        static void BuildInitialize()
        {
            Initialize init = Go("Initialize", null, 0, 0).AddComponent<Initialize>();
            // Reads Data/CharacterLibrary.json, since ReadLibrary names the file after the type.
            init.characterLibrary = ReadLibrary<CharacterLibrary>();
            // Has to run after ReadLibrary. The list and each item's characterType exist only once
            // the JSON is applied, and the sprite names are built from that type.
            foreach (CharacterData c in init.characterLibrary.characterDataList) Pictures(c, c.characterType.ToString());
            init.powerupLibrary = ReadLibrary<PowerupLibrary>();
            foreach (PowerupData p in init.powerupLibrary.powerupDataList) Pictures(p, p.powerupType.ToString());
            init.backgroundLibrary = ReadLibrary<BackgroundLibrary>();
            foreach (BackgroundData b in init.backgroundLibrary.backgroundDataList)
            {
                // Pictures runs before the prefab is attached. It only touches Sprite fields, so
                // the prefab field set on the next line is not affected by it.
                Pictures(b, b.backgroundType.ToString());
                // Builds a separate prefab for every background entry. Two entries with the same
                // backgroundType would get two prefabs with the same name.
                b.backgroundPrefab = BackgroundPrefab(b.backgroundType);
            }
        }

        // blank placeholders for an item's pictures, named after the item and the field: "shield_locked"
        static void Pictures(object item, string name)
        {
            // Reflection walks the item's public fields of type Sprite and skips every other field
            // type. Every "Sprite" in a field name is removed, not only a trailing one. Each call
            // to Art makes a new Sprite, so two items never share one.
            foreach (FieldInfo f in item.GetType().GetFields().Where(f => f.FieldType == typeof(Sprite)))
                f.SetValue(item, Art(name + "_" + f.Name.Replace("Sprite", "")));
        }

        /// <summary>
        /// Loads one library from AppContext.BaseDirectory/Data/&lt;TypeName&gt;.json;
        /// PowerupLibrary, for example, reads Data/PowerupLibrary.json. A missing file makes
        /// File.ReadAllText throw, and the scene build stops there.
        /// </summary>
        static T ReadLibrary<T>() where T : ScriptableObject, new()
        {
            T library = ScriptableObject.CreateInstance<T>();
            // The asset is named after its type before the JSON is applied over the fresh
            // instance.
            library.name = typeof(T).Name;
            JsonUtility.FromJsonOverwrite(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", typeof(T).Name + ".json")), library);
            return library;
        }

        /// <summary>
        /// Builds one background template: a root at the origin with a controller and a sprite,
        /// plus six NPC children. The children sit at x = -200 + i * 80, which gives -200, -120,
        /// -40, 40, 120 and 200, all at y -20.
        /// </summary>
        static GameObject BackgroundPrefab(BackgroundType type)
        {
            GameObject bg = Go("Background_" + type, null, 0, 0, null, typeof(BackgroundController), typeof(tk2dSprite));
            BackgroundController controller = bg.GetComponent<BackgroundController>();
            controller.backgroundType = type;
            // The NPCs are parented to bg, so they belong to that prefab rather than standing
            // alone.
            controller.npcs = Enumerable.Range(0, 6).Select(i => Go("Npc" + (i + 1), bg.transform, -200 + i * 80, -20, null, typeof(tk2dSprite))).ToArray();
            // The root goes to Host.Prefab directly, the same call the Prefab helper wraps.
            Host.Prefab(bg);
            return bg;
        }

        /// <summary>
        /// Builds the game scene in a fixed order: collision rules, coin and player, the
        /// controllers, the world, the thrown and effect prefabs, the four fighters, the whole
        /// canvas, and last the leftover inspector fields. Commands.Seen hides everything listed
        /// before the last visible panel name. So the order UI is made in decides what a panel
        /// covers.
        /// </summary>
        static void BuildLoad()
        {
            // project settings: coins meet only the ground, the player's trigger meets neither
            Physics.IgnoreLayerCollision(PlayerLayer, CoinLayer);
            // Leaves player against ground unset, so CollisionMask is what gives the player its
            // ground contact.
            Physics.IgnoreLayerCollision(PlayerLayer, GroundLayer);
            // Layer 0 is where every object made by Go stays unless set. That covers fighters,
            // projectiles and UI.
            Physics.IgnoreLayerCollision(CoinLayer, 0);
            Physics.IgnoreLayerCollision(CoinLayer, CoinLayer);

            // the player's script runs before the game's: the tap that ends the tutorial starts the round, no jump
            GameObject coin = Prefab(Actor("Coin", 0, 0, "coin_spin", null, typeof(coinScript), typeof(Rigidbody)));
            // The coin prefab gets a solid 10 x 10 box, not a trigger, which makes the ground hit
            // it physically.
            coin.layer = CoinLayer;
            Box(coin, 10, 10, false);
            coin.GetComponent<coinScript>().gravityspd = 10;
            coin.GetComponent<coinScript>().gravitylimit = 300;

            // The player starts at y -69, so its 40-high box spans -89 to -49. The ground's
            // 20-high box centred at -100 spans -110 to -90.
            GameObject player = Actor("Player", 0, -69, "player_idle", "Player", typeof(CharacterCollision), typeof(playerScript));
            player.layer = PlayerLayer;
            Box(player, 24, 40, true);
            // Names GroundLayer explicitly, so moving the ground to another layer also means
            // changing this mask.
            player.GetComponent<CharacterCollision>().CollisionMask = 1 << GroundLayer;
            playerScript ps = player.GetComponent<playerScript>();
            ps.coin = coin.transform;
            // The barrier is a child of the player and starts inactive, so Seen skips it until it
            // is switched on.
            ps.barrier = Go("Barrier", player.transform, 0, 0, null, typeof(tk2dSprite), typeof(tk2dSpriteAnimator));
            ps.barrier.GetComponent<tk2dSpriteAnimator>().defaultClipName = "barrier_idle";
            ps.barrier.SetActive(false);

            // Gets two AudioSources. The second one becomes the music source near the end of
            // BuildLoad. Tags such as "GameController" and "UImanager" must match exactly, case
            // included, for tag lookups to find them.
            GameObject gameController = Go("GameController", null, 0, 0, "GameController", typeof(GameControllerScript), typeof(AdsScript), typeof(AudioSource), typeof(AudioSource));
            GameControllerScript gc = gameController.GetComponent<GameControllerScript>();
            UIManagerScript ui = Go("UIManager", null, 0, 0, "UImanager", typeof(UIManagerScript), typeof(AudioSource)).GetComponent<UIManagerScript>();
            // An object holding IAPManager. The RestoreButton reaches it through
            // IAPManager.Instance.
            Go("IAP", null, 0, 0, null, typeof(IAPManager));

            // world
            Go("Main Camera", null, 0, 0, "MainCamera", typeof(Camera), typeof(tk2dCamera), typeof(CameraScript)).transform.position = new Vector3(0, 0, -10);
            // The tags "Langit", "Cloud", "cutin" and "cutin2" are lookup keys and are kept
            // exactly as written.
            Go("Sky", null, 0, 60, "Langit", typeof(tk2dSprite));
            Go("Cloud1", null, -100, 100, "Cloud", typeof(tk2dSprite), typeof(endlessScrollingScript));
            Go("Cloud2", null, 200, 110, "Cloud", typeof(tk2dSprite), typeof(endlessScrollingScript));
            // At x -450 and 450 the cut-ins lie outside the ±330 window that Commands.Seen uses,
            // so show lists them only after they move in.
            Go("CutinLeft", null, -450, 20, "cutin", typeof(tk2dSprite));
            Go("CutinRight", null, 450, 20, "cutin2", typeof(tk2dSprite));
            // "Nice" carries the "Finish" tag, which Show lists as a world object. It also has a
            // Renderer, so Seen hides it whenever that renderer is disabled.
            Go("Nice", null, 0, 60, "Finish", typeof(Renderer), typeof(tk2dSprite));
            // The ground has both a 2D and a 3D collider, both 1000 wide and 20 high. That spans x
            // -500 to 500, well past the visible window.
            GameObject ground = Go("Ground", null, 0, -100, "Ground", typeof(BoxCollider2D), typeof(BoxCollider));
            ground.layer = GroundLayer;
            ground.GetComponent<BoxCollider2D>().size = new Vector2(1000, 20);
            ground.GetComponent<BoxCollider>().size = new Vector3(1000, 20, 10);

            // what the fighters throw and leave behind
            Transform Projectile(string name, string tag, int speed, string clip, bool touches = true)
            {
                // Every projectile is an Actor, so it gets a sprite and animator on top of its
                // script, particles and sound. With touches false it gets no collider at all.
                GameObject p = Actor(name, 0, 0, clip, tag, typeof(projectileScript), typeof(ParticleSystem), typeof(AudioSource));
                p.GetComponent<projectileScript>().speed = speed;
                if (touches) Box(p, 16, 16, true);
                return Prefab(p).transform;
            }
            Transform Effect(string name, string clip, float life)
            {
                // Effects have no collider. Each one plays for life seconds, and
                // destroyWhenStopped is set so it can remove itself afterwards.
                GameObject e = Actor(name, 0, 0, clip, null, typeof(ParticleSystem), typeof(AudioSource));
                e.GetComponent<ParticleSystem>().duration = life;
                e.GetComponent<ParticleSystem>().destroyWhenStopped = true;
                return Prefab(e).transform;
            }
            Transform Special(string name, int w, int h, params Type[] scripts)
            {
                // A null clip leaves defaultClipName empty. Callers that want an animation set it
                // afterwards, as VolleyBall does.
                GameObject s = Actor(name, 0, 0, null, null, scripts);
                Box(s, w, h, true);
                return Prefab(s).transform;
            }
            Transform hadoken = Projectile("Hadoken", "Projectile", 300, "hadoken_mea");
            Transform fruit = Projectile("Fruit", "ProjectileSoft", 250, "fruit");
            Transform iceHadoken = Projectile("IceHadoken", "Projectile", 300, "hadoken_biu");
            Transform fireball = Projectile("Fireball", "Projectile", 400, "par_duo1top");
            // LaserCue is passed touches false, so it has no box. It also gets its own duration
            // and self-destroy, as an Effect would.
            Transform laserCue = Projectile("LaserCue", "Trail", 800, "par_lasercue", false);
            laserCue.GetComponent<ParticleSystem>().duration = 1.5f;
            laserCue.GetComponent<ParticleSystem>().destroyWhenStopped = true;
            Transform laser = Special("Laser", 32, 14, typeof(laserScript));
            Transform boomerang = Special("Boomerang", 16, 16, typeof(boomerangScript));
            boomerang.GetComponent<boomerangScript>().speed = 400;
            boomerang.GetComponent<boomerangScript>().speedmultiplier = 1;
            Transform volley = Special("VolleyBall", 20, 20, typeof(volleyScript));
            // VolleyBall gets the same "ProjectileSoft" tag as Fruit, which is set by hand because
            // Special takes no tag.
            volley.gameObject.tag = "ProjectileSoft";
            volley.GetComponent<tk2dSpriteAnimator>().defaultClipName = "par_berthatenis";
            Transform tennis = Special("TennisBall", 16, 16, typeof(tennisScript));
            Transform trickShot = Special("TrickShot", 16, 16, typeof(trickShotScript));
            // IceSplash gets particles and sound through the scripts list. That makes it both a 30
            // x 30 trigger and a self-removing effect lasting 0.4 s.
            Transform iceSplash = Special("IceSplash", 30, 30, typeof(ParticleSystem), typeof(AudioSource));
            iceSplash.GetComponent<ParticleSystem>().duration = 0.4f;
            iceSplash.GetComponent<ParticleSystem>().destroyWhenStopped = true;
            Transform spark = Effect("ThrowSpark", "par_throw", 0.3f);
            Transform powerUp = Effect("PowerUp", "par_ngeden", 0.6f);
            Transform impact = Effect("Impact", "par_impact", 0.3f);
            Transform impactMea = Effect("ImpactMea", "par_impactmea", 0.3f);
            Transform impactDuo = Effect("ImpactDuo", "par_impactduo", 0.3f);
            Transform impactSoft = Effect("ImpactSoft", "par_impactsoft", 0.3f);

            GameObject Fighter(string name, string clips, float x, bool active, params Type[] scripts)
            {
                // Fighters stand at y -52 with a 50-high trigger box, so their boxes span -77 to
                // -27. AudioSource is appended after the given scripts.
                GameObject f = Actor(name, x, -52, clips + "_idle", "Enemy", scripts.Append(typeof(AudioSource)).ToArray());
                Box(f, 20, 50, true);
                // GetComponent<enemyBasic>() must find a component on the fighter, or the three
                // assignments below throw NullReferenceException. Those three references are the
                // same for every fighter.
                enemyBasic e = f.GetComponent<enemyBasic>();
                e.projectile = hadoken;
                e.projectileSoft = fruit;
                e.particleLempar = spark;
                f.SetActive(active);
                return f;
            }
            // Mea (x -240) and Biu (x 240) start active. Bertha takes Mea's spot and Cebol takes
            // Biu's, and both of them start inactive. Cebol's clips use the "duo" prefix.
            GameObject mea = Fighter("Mea", "mea", -240, true, typeof(enemyBScript), typeof(meaAudioScript));
            enemyBScript meaScript = mea.GetComponent<enemyBScript>();
            meaScript.laserparticle = laser;
            meaScript.lineholder = laserCue;
            meaScript.boomerang = boomerang;
            meaScript.particleNgeden = powerUp;
            meaScript.parImpact = impact;
            meaScript.parImpactMea = impactMea;
            meaScript.parImpactDuo = impactDuo;
            meaScript.particleImpactSoft = impactSoft;
            GameObject biu = Fighter("Biu", "biu", 240, true, typeof(enemyAScript), typeof(biuAudioScript));
            enemyAScript biuScript = biu.GetComponent<enemyAScript>();
            biuScript.watersplash = iceSplash;
            biuScript.projectileSpecial2 = iceHadoken;
            biuScript.particleNgeden = powerUp;
            biuScript.parImpact = impact;
            biuScript.particleImpactSoft = impactSoft;
            GameObject bertha = Fighter("Bertha", "bertha", -240, false, typeof(enemyCScript), typeof(berthaAudioScript));
            enemyCScript berthaScript = bertha.GetComponent<enemyCScript>();
            berthaScript.parImpact = impact;
            berthaScript.parImpactDuo = impactDuo;
            berthaScript.particleImpactSoft = impactSoft;
            berthaScript.particleNgeden = powerUp;
            berthaScript.proj_volley = volley;
            berthaScript.proj_tennis = tennis;
            GameObject cebol = Fighter("Cebol", "duo", 240, false, typeof(enemyDScript), typeof(duoAudioScript));
            enemyDScript cebolScript = cebol.GetComponent<enemyDScript>();
            cebolScript.parImpact = impact;
            cebolScript.particleImpactSoft = impactSoft;
            cebolScript.projectileSP1 = fireball;
            cebolScript.particleNgeden = powerUp;
            cebolScript.projectileSP2 = trickShot;

            // the canvas
            Transform canvas = Ui("Canvas", null, 0, 0).transform;
            // The title screen's children sit at its origin, so showing or moving the whole title
            // is done through this one RectTransform.
            ui.titleScreen = (RectTransform)Ui("TitleScreen", canvas, 0, 0).transform;
            Label("Title", ui.titleScreen, 0, 110, "Frontgate Fighters");
            Btn("StartButton", ui.titleScreen, 0, -20, ui.StartGameButtonDown);
            // The sound and music buttons hang from the canvas, not the title, and carry the
            // "buttonHUD" tag.
            Btn("SoundButton", canvas, -285, -140, ui.MuteSFXBtnDown).gameObject.tag = "buttonHUD";
            Btn("MusicButton", canvas, -285, -85, ui.MuteBGMBtnDown).gameObject.tag = "buttonHUD";
            // All four title buttons start at x 400. That is outside Seen's ±330 window, so click
            // cannot reach them until they are moved.
            ui.titleMissionButton = Btn("MissionButton", canvas, 400, 0, ui.TitleMissionButtonDown);
            ui.titleShopButton = Btn("ShopButton", canvas, 400, 0, ui.TitleShopButtonDown);
            ui.titleAchievementButton = Btn("AchievementsButton", canvas, 400, 0, ui.ClickGPlayAchiv);
            ui.titleLeaderboardButton = Btn("LeaderboardButton", canvas, 400, 0, ui.ClickLeaderboard);
            Btn("CreditsButton", canvas, 285, -140, ui.clickCredits).gameObject.tag = "CreditsButton";
            // Credits starts at x 700, off screen. Its name is in Commands.Panels, so once it
            // shows, everything made before it drops out of Seen.
            GameObject credits = Ui("Credits", canvas, 700, 0);
            credits.tag = "Credits";
            Label("CreditsText", credits.transform, 0, 0, "Frontgate Fighters: thanks for playing! Tap to close.");

            ui.scanline = Img("Scanline", canvas, 0, 0, "scanline").gameObject;
            ui.scanline.SetActive(false);
            // The notice sits at y -280, below Seen's ±190 window, until it is moved.
            ui.achievement_ingame = Ui("MissionNotice", canvas, 0, -280);
            ui.achievement_ingame_text = Label("MissionNoticeText", ui.achievement_ingame.transform, 0, 0).gameObject;
            // Holds four tutorial frames. The Tutorial image starts on the first frame and starts
            // inactive.
            ui.tutorial_img = Arts("tutorial_1", "tutorial_2", "tutorial_3", "tutorial_4");
            ui.tutorial = Img("Tutorial", canvas, 0, 0, "tutorial_1").gameObject;
            ui.tutorial.SetActive(false);

            // game over and missions, one panel that slides
            gc.gameoverholder = Ui("GameOverHolder", canvas, 0, 810);
            // The holder starts at y 810. GameOverPage sits at its origin and MissionPage 300
            // below it. With the holder at 0 the results are centred; with the holder at 300 the
            // missions are.
            gc.gameoverholder.tag = "GameOver";
            Transform results = Ui("GameOverPage", gc.gameoverholder.transform, 0, 0).transform;
            Label("GameOverTitle", results, 0, 120, "GAME OVER");
            Label("ScoreLabel", results, -60, 70, "Score");
            // The tag "Score" belongs to the results' FinalScore. The HUD label named "Score" is
            // tagged "ScoreUI". Both FinalScore and BestScore start empty, and Show skips empty
            // texts.
            Label("FinalScore", results, 0, 70).gameObject.tag = "Score";
            Label("BestLabel", results, -60, 40, "Best");
            Label("BestScore", results, 0, 40).gameObject.tag = "BestScoreTxt";
            ui.gameOverNewHighscoreImage = Img("NewBest", results, 80, 70, "new_best");
            Btn("RetryButton", results, 0, -30, ui.RetryGameButtonDown);
            Btn("MenuButton", results, -120, -30, ui.BackToMenuButtonDown);
            Btn("GameOverShopButton", results, 120, -30, ui.OpenShop);
            // MissionsButton and MissionCloseButton both call ui.closeAchievement.
            Btn("MissionsButton", results, 0, -80, ui.closeAchievement);
            Btn("ShareButton", results, -240, -80, ui.clickShare);
            Btn("ScreenshotButton", results, 120, -80, ui.shareScreenshot);
            Btn("TwitterButton", results, 240, -80, gc.shareTwitter);
            // One AdButton object is stored in both gc.rewardButton and ui.rewardButtonHolder.
            gc.rewardButton = ui.rewardButtonHolder = Btn("AdButton", results, 240, 40, ui.clickRewardAds).gameObject;

            Transform missions = Ui("MissionPage", gc.gameoverholder.transform, 0, -300).transform;
            missions.gameObject.tag = "Achievement";
            GameObject header = Ui("AchievementHeader", missions, 0, 150, typeof(Animator));
            header.tag = "AchievementHeader";
            ui.achheader = header;
            ui.rankText = Label("Rank", header.transform, 40, 0).gameObject;
            ui.starheader = Ui("StarHeader", missions, 0, 120, typeof(Animator));
            // Five rank stars at x -60, -30, 0, 30 and 60, all hidden at first.
            ui.achievement_star = Enumerable.Range(0, 5).Select(i => Img("RankStar" + (i + 1), ui.starheader.transform, -60 + i * 30, 0, "star").gameObject).ToArray();
            foreach (GameObject star in ui.achievement_star) star.SetActive(false);
            // Index 3 (RankUpTitle) shares the spot at (0, 90) with index 1 (MissionsTitle), and
            // only index 3 starts hidden.
            ui.achievement_headerobj = new[]
            {
                Label("RankLabel", header.transform, -40, 0, "Rank").gameObject,
                Label("MissionsTitle", missions, 0, 90, "MISSIONS").gameObject,
                Label("MissionsHint", missions, 0, -140, "Five stars raise your rank").gameObject,
                Label("RankUpTitle", missions, 0, 90, "RANK UP!").gameObject,
            };
            ui.achievement_headerobj[3].SetActive(false);
            ui.achievement_window = Ui("MissionWindow", missions, 0, -30);
            // Index 0 is the unchecked picture, which is also the one every mission check starts
            // with.
            ui.check_img = Arts("check_off", "check_on");
            ui.achievement_box = new GameObject[3];
            ui.achievement_text_current = new GameObject[3];
            ui.achievement_check = new GameObject[3];
            ui.achievement_box_yellow = new GameObject[3];
            ui.achievement_skipBtn = new Button[3];
            ui.achievement_star2 = new GameObject[6];
            // star counts across all missions: mission i gets i + 1 stars, so 1 + 2 + 3 = 6, which
            // matches achievement_star2's length. Mission1 fills index 0, Mission2 fills 1 and 2,
            // Mission3 fills 3 to 5. The boxes sit at y 70, 30 and -10.
            for (int i = 0, star = 0; i < 3; i++)
            {
                string n = "Mission" + (i + 1);
                Transform box = (ui.achievement_box[i] = Ui(n + "Box", ui.achievement_window.transform, 0, 70 - i * 40)).transform;
                ui.achievement_text_current[i] = Label(n, box, 0, 0).gameObject;
                ui.achievement_check[i] = Img(n + "Check", box, -150, 0, "check_off").gameObject;
                ui.achievement_box_yellow[i] = Img(n + "Done", box, 0, 0, "mission_done").gameObject;
                ui.achievement_box_yellow[i].SetActive(false);
                // The skip buttons are made with no listener and start hidden.
                ui.achievement_skipBtn[i] = Btn(n + "Skip", box, 170, 0);
                ui.achievement_skipBtn[i].gameObject.SetActive(false);
                for (int k = 0; k <= i; k++, star++)
                    ui.achievement_star2[star] = Img(n + "Star" + (k + 1), box, 110 + k * 15, 0, "star").gameObject;
            }
            // Four sparks at the missions origin, hidden at first.
            ui.achievement_staranim = Enumerable.Range(0, 4).Select(i => Img("StarSpark" + (i + 1), missions, 0, 0, "star_spark").gameObject).ToArray();
            foreach (GameObject starSpark in ui.achievement_staranim) starSpark.SetActive(false);
            ui.achievement_back_img = Arts("to_results", "to_missions");
            ui.achievement_backBtn = Btn("MissionCloseButton", missions, 0, -110, ui.closeAchievement);
            // The close button starts on the "to_results" picture, index 0 of
            // achievement_back_img.
            ui.achievement_backBtn.image.sprite = ui.achievement_back_img[0];

            // the HUD, over the game-over panel
            Label("Score", canvas, 0, 160, "0").gameObject.tag = "ScoreUI";
            // Three labels share the "coinTextHUD" tag: this one, ShopGems and GemShopGems. A
            // lookup by that tag can find any of them. The plus button sits 40 to the right, at x
            // 270.
            Text coinHud = Label("CoinHUD", canvas, 230, 162);
            coinHud.gameObject.tag = "coinTextHUD";
            coinHud.gameObject.AddComponent<UICointController>().plusButton = Btn("CoinHUDPlus", coinHud.transform, 40, 0);

            // popups
            ui.blackscreen = Img("BlackScreen", canvas, 0, 0, null).gameObject;
            // BlackScreen has no sprite and no text, so Show never lists it even while it is
            // active.
            ui.blackscreen.SetActive(false);
            // Starts at y 500, off screen, and inactive. Its name is in Commands.Panels.
            ui.popup = Ui("RewardPopup", canvas, 0, 500);
            ui.rewardText = Label("RewardText", ui.popup.transform, 0, 0).gameObject;
            ui.coinSprite = Img("RewardGem", ui.popup.transform, 0, -50, "gem");
            ui.popup.SetActive(false);

            ui.shopManager = Ui("Shop", canvas, 0, 0, typeof(UIShopManager)).GetComponent<UIShopManager>();
            Transform shop = ui.shopManager.transform;
            Text shopGems = Label("ShopGems", shop, 230, 162);
            shopGems.gameObject.tag = "coinTextHUD";
            shopGems.gameObject.AddComponent<UICointController>().plusButton = Btn("ShopGemsPlus", shopGems.transform, 40, 0);
            // These shop buttons get no listener here. Both tab buttons share the spot at (200,
            // -140).
            ui.shopManager.vsButton = Btn("VSButton", shop, 0, -140);
            ui.shopManager.closeButton = Btn("ShopCloseButton", shop, -280, 150);
            ui.shopManager.characterShopButton = Btn("FightersTabButton", shop, 200, -140);
            ui.shopManager.backgroundAndPowerupShopButton = Btn("PowerupsTabButton", shop, 200, -140);

            UIShopPowerupAndBackgroundManager powerups = Ui("PowerupPage", shop, 0, 0, typeof(UIShopPowerupAndBackgroundManager)).GetComponent<UIShopPowerupAndBackgroundManager>();
            ui.shopManager.uiShopPowerupAndBackgroundManager = powerups;
            // One button per PowerupType name, with the first letter uppercased for the object
            // name. Button i sits at x = -150 + i * 150, so -150, 0, 150, and so on.
            powerups.powerupButtonList = Enum.GetNames(typeof(PowerupType)).Select((n, i) =>
            {
                string name = char.ToUpperInvariant(n[0]) + n.Substring(1);
                UIShopPowerupButtonController b = Btn(name + "Button", powerups.transform, -150 + i * 150, 60).gameObject.AddComponent<UIShopPowerupButtonController>();
                b.button = b.GetComponent<Button>();
                b.priceText = Label(name + "Price", b.transform, 0, -25);
                return b;
            }).ToArray();
            powerups.powerupDescText = Label("PowerupDesc", powerups.transform, 0, 10);
            powerups.powerupBuyButton = Btn("BuyButton", powerups.transform, 0, -25);
            // Uses each BackgroundType's integer value. Value 0 gives "Background1Button" at x
            // -80, and value 1 gives "Background2Button" at x 80.
            powerups.backgroundButtonList = Enum.GetValues(typeof(BackgroundType)).Cast<BackgroundType>().Select(t =>
                Btn("Background" + ((int)t + 1) + "Button", powerups.transform, -80 + (int)t * 160, -80).gameObject.AddComponent<UIShopBackgroundButtonController>()).ToArray();

            UIShopCharacterManager fighters = Ui("FighterPage", shop, 0, 0, typeof(UIShopCharacterManager)).GetComponent<UIShopCharacterManager>();
            ui.shopManager.uiShopCharacterManager = fighters;
            // CharacterType.bertha becomes "BerthaButton". The button keeps its type so the page
            // can tell which fighter it stands for.
            UIShopCharacterButtonController FighterButton(CharacterType type, float x)
            {
                string name = type.ToString();
                UIShopCharacterButtonController b = Btn(char.ToUpperInvariant(name[0]) + name.Substring(1) + "Button", fighters.transform, x, 40).gameObject.AddComponent<UIShopCharacterButtonController>();
                b.characterType = type;
                b.button = b.GetComponent<Button>();
                return b;
            }
            fighters.charMeaButton = FighterButton(CharacterType.mea, -250);
            fighters.charBerthaButton = FighterButton(CharacterType.bertha, -170);
            fighters.charBiuButton = FighterButton(CharacterType.biu, 170);
            fighters.charCebolButton = FighterButton(CharacterType.cebol, 250);
            fighters.charLeftAnimated = Ui("ShopLeftFighter", fighters.transform, -100, -40, typeof(tk2dSpriteAnimator)).GetComponent<tk2dSpriteAnimator>();
            fighters.charRightAnimated = Ui("ShopRightFighter", fighters.transform, 100, -40, typeof(tk2dSpriteAnimator)).GetComponent<tk2dSpriteAnimator>();
            fighters.charPortraitLeft = Img("LeftPortrait", fighters.transform, -215, -40, null);
            fighters.charPortraitRight = Img("RightPortrait", fighters.transform, 225, -40, null);
            fighters.charNameLeft = Img("LeftName", fighters.transform, -215, -90, null);
            fighters.charNameRight = Img("RightName", fighters.transform, 225, -90, null);
            // The shop is switched off only after all its children are built, so the whole tree
            // starts hidden.
            ui.shopManager.gameObject.SetActive(false);

            // The popup's texts are TextMeshProUGUI, which Show reads when no UI Text is present.
            ui.shopPopup = Ui("ShopPopup", canvas, 0, 0, typeof(UIShopPopup)).GetComponent<UIShopPopup>();
            Transform popup = ui.shopPopup.transform;
            ui.shopPopup.descText = Ui("PopupText", popup, 0, 40, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
            ui.shopPopup.coinContainer = (RectTransform)Ui("PopupPriceRow", popup, 0, 0).transform;
            ui.shopPopup.orText = Ui("PopupOr", ui.shopPopup.coinContainer, -60, 0, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
            ui.shopPopup.orText.text = "or";
            ui.shopPopup.priceText = Ui("PopupPrice", ui.shopPopup.coinContainer, 0, 0, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
            ui.shopPopup.coin = Img("PopupGem", ui.shopPopup.coinContainer, 40, 0, "gem");
            // coinHUD points at the main HUD's CoinHUD label, not the shop's own gem label.
            ui.shopPopup.coinHUD = (RectTransform)coinHud.transform;
            ui.shopPopup.cancelButton = Btn("PopupCancelButton", popup, -60, -50, ui.hideShopPopUp);
            ui.shopPopup.okButton = Btn("PopupOkButton", popup, 60, -50, ui.shopPopupOkButtonDown);
            ui.shopPopup.gameObject.SetActive(false);

            ui.shopGemManager = Ui("GemShop", canvas, 0, 0, typeof(UIShopGemManager)).GetComponent<UIShopGemManager>();
            ui.shopGemManager.closeButton = Btn("GemShopCloseButton", ui.shopGemManager.transform, -280, 150);
            Label("GemShopGems", ui.shopGemManager.transform, 230, 162).gameObject.tag = "coinTextHUD";
            // Four packs given as (gems, price). Button i sits at x = -225 + i * 150, which gives
            // -225, -75, 75 and 225. productId is the enum value whose number equals i, so the
            // IAPProductIdEnum order must match this list.
            ui.shopGemManager.gemButtonList = new[] { (100, 0.99f), (350, 2.99f), (750, 4.99f), (2000, 9.99f) }.Select((pack, i) =>
            {
                UIShopGemButtonController b = Btn("Gems" + pack.Item1 + "Button", ui.shopGemManager.transform, -225 + i * 150, 20).gameObject.AddComponent<UIShopGemButtonController>();
                b.numGem = pack.Item1;
                b.price = pack.Item2;
                b.productId = (IAPProductIdEnum)i;
                b.numGemText = Label("Gems" + pack.Item1 + "Amount", b.transform, 0, 25);
                b.priceText = Label("Gems" + pack.Item1 + "Price", b.transform, 0, -25);
                return b;
            }).ToArray();
            // The lambda reads IAPManager.Instance when clicked, not while the scene is built.
            Btn("RestoreButton", ui.shopGemManager.transform, 0, -100, () => IAPManager.Instance.RestorePurchases());
            ui.shopGemManager.gameObject.SetActive(false);

            ui.gameOverResumePopup = Ui("ContinuePopup", canvas, 0, 0, typeof(UIGameOverResumePopUpScript)).GetComponent<UIGameOverResumePopUpScript>();
            // The inner box is named ContinueBox, which is the name listed in Commands.Panels; the
            // outer ContinuePopup is not in that list.
            GameObject box2 = Ui("ContinueBox", ui.gameOverResumePopup.transform, 0, 0);
            // The private "container" field is set by reflection. If that field is renamed,
            // GetField returns null and SetValue throws.
            typeof(UIGameOverResumePopUpScript).GetField("container", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(ui.gameOverResumePopup, box2);
            Label("ContinueText", box2.transform, 0, 60, "Continue? Watch an ad to go on.");
            ui.gameOverResumePopup.highScoreText = Label("ContinueBest", box2.transform, 0, 20);
            ui.gameOverResumePopup.noButton = Btn("NoButton", box2.transform, -60, -40);
            ui.gameOverResumePopup.yesButton = Btn("YesButton", box2.transform, 60, -40);
            ui.gameOverResumePopup.gameObject.SetActive(false);

            // The share page starts at y -400, off screen. Its Show is bound as a method group to
            // this instance for SharePageButton.
            ui.uiGlobalShare = Ui("SharePage", canvas, 0, -400, typeof(UIGlobalShareScript)).GetComponent<UIGlobalShareScript>();
            Label("SharePageText", ui.uiGlobalShare.transform, 0, 40, "Share your score with your friends");
            ui.uiGlobalShare.shareButton = Btn("SharePageShareButton", ui.uiGlobalShare.transform, -60, -20);
            ui.uiGlobalShare.closeButton = Btn("SharePageCloseButton", ui.uiGlobalShare.transform, 60, -20);
            Btn("SharePageButton", results, -120, -80, ui.uiGlobalShare.Show);

            // The daily bonus starts hidden, and its two buttons get no listener here.
            ui.uiDailyBonusManager = Ui("DailyBonus", canvas, 0, 0, typeof(UIDailyBonusManager)).GetComponent<UIDailyBonusManager>();
            Label("DailyBonusTitle", ui.uiDailyBonusManager.transform, 0, 60, "Daily bonus! Gems:");
            ui.uiDailyBonusManager.bonusGemText = Label("DailyBonusGems", ui.uiDailyBonusManager.transform, 0, 30);
            ui.uiDailyBonusManager.takeButton = Btn("TakeBonusButton", ui.uiDailyBonusManager.transform, -70, -30);
            ui.uiDailyBonusManager.doubleButton = Btn("DoubleBonusButton", ui.uiDailyBonusManager.transform, 70, -30);
            ui.uiDailyBonusManager.gameObject.SetActive(false);

            ui.darkLayer = Ui("DarkLayer", canvas, 0, 0, typeof(DarkLayerController)).GetComponent<DarkLayerController>();
            ui.darkLayer.layerFade = Img("DarkFade", ui.darkLayer.transform, 0, 0, null);
            // The fade starts fully transparent. The slide waits at y 500, and the whole layer
            // starts inactive.
            ui.darkLayer.layerFade.color = new Color(0, 0, 0, 0);
            ui.darkLayer.layerSlide = Img("DarkSlide", ui.darkLayer.transform, 0, 500, null);
            ui.darkLayer.layerFade.gameObject.SetActive(false);
            ui.darkLayer.layerSlide.gameObject.SetActive(false);
            ui.darkLayer.gameObject.SetActive(false);

            // the rest of the inspector
            ui.sfxon = Art("sfx_on");
            ui.sfxoff = Art("sfx_off");
            ui.bgmon = Art("music_on");
            ui.bgmoff = Art("music_off");
            // The enemies array follows the order mea, biu, bertha, cebol.
            gc.enemies = new[] { mea, biu, bertha, cebol };
            gc.uiManager = ui;
            // GetComponents returns the two AudioSources added with GameController. Index 1
            // becomes the music source with bgm1 as its clip, and index 0 is not assigned here.
            AudioSource[] sources = gameController.GetComponents<AudioSource>();
            gc.audioSourceBGM = sources[1];
            gc.bgm1 = sources[1].clip = new AudioClip { name = "bgm1" };
            gc.bgm2 = new AudioClip { name = "bgm2" };
            gc.budeg = new AudioMixerSnapshot { name = "muffled" };
            gc.normal = new AudioMixerSnapshot { name = "normal" };
        }

        /// <summary>
        /// SetParent with false keeps the given x and y as local values. z is always 0, and a null
        /// tag leaves the default tag in place.
        /// </summary>
        static GameObject Go(string name, Transform parent, float x, float y, string tag = null, params Type[] components)
        {
            var go = new GameObject(name, components);
            go.transform.SetParent(parent, false);
            go.transform.localPosition = new Vector3(x, y, 0);
            if (tag != null) go.tag = tag;
            return go;
        }

        /// <summary>
        /// RectTransform is placed ahead of the other components. Commands.Seen keeps only
        /// RectTransform objects above a panel, so only things made here can show over one.
        /// </summary>
        static GameObject Ui(string name, Transform parent, float x, float y, params Type[] components)
        {
            return Go(name, parent, x, y, null, components.Prepend(typeof(RectTransform)).ToArray());
        }

        /// <summary>
        /// Sprite and animator are added after the given components. The clip may be null, which
        /// leaves defaultClipName empty.
        /// </summary>
        static GameObject Actor(string name, float x, float y, string clip, string tag, params Type[] components)
        {
            GameObject go = Go(name, null, x, y, tag, components.Concat(new[] { typeof(tk2dSprite), typeof(tk2dSpriteAnimator) }).ToArray());
            go.GetComponent<tk2dSpriteAnimator>().defaultClipName = clip;
            return go;
        }

        /// <summary>
        /// A 3D box with a depth of 10. The trigger flag decides whether it blocks or only reports
        /// contact.
        /// </summary>
        static void Box(GameObject go, float width, float height, bool trigger)
        {
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.size = new Vector3(width, height, 10);
            box.isTrigger = trigger;
        }

        /// <summary>
        /// Returns the same object so the calls can be chained in one expression.
        /// </summary>
        static GameObject Prefab(GameObject go)
        {
            Host.Prefab(go);
            return go;
        }

        /// <summary>
        /// The default "" leaves a label out of Show until its text is set.
        /// </summary>
        static Text Label(string name, Transform parent, float x, float y, string text = "")
        {
            Text t = Ui(name, parent, x, y, typeof(Text)).GetComponent<Text>();
            t.text = text;
            return t;
        }

        /// <summary>
        /// A null sprite gives a bare image, which Show does not list.
        /// </summary>
        static Image Img(string name, Transform parent, float x, float y, string sprite)
        {
            Image image = Ui(name, parent, x, y, typeof(Image)).GetComponent<Image>();
            image.sprite = sprite == null ? null : Art(sprite);
            return image;
        }

        /// <summary>
        /// Buttons get an Image and a Button. Show lists them whether or not they have text, and
        /// click finds them by object name.
        /// </summary>
        static Button Btn(string name, Transform parent, float x, float y, UnityAction onClick = null)
        {
            Button button = Ui(name, parent, x, y, typeof(Image), typeof(Button)).GetComponent<Button>();
            if (onClick != null) button.onClick.AddListener(onClick);
            return button;
        }

        /// <summary>
        /// Makes a fresh Sprite on each call, so two calls with one name give two objects.
        /// </summary>
        static Sprite Art(string name) { return new Sprite(name); }
        static Sprite[] Arts(params string[] names) { return names.Select(Art).ToArray(); }
    }
}
