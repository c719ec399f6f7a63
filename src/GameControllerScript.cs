/*
 * Runs the game as a scene singleton. On start it sets up Play Games, audio, ads, the HUD layout,
 * the background, the NPCs and the list of achievements. During play it counts down a timer that
 * freezes both enemies and makes one side attack while the other defends, taking turns between the
 * two sides. Score, coin and dodge counts flow into achievementManager through
 * checkAchievementInGame. prepareGameOver closes a run: it reports the score, saves data and
 * schedules the game-over panel and the achievement check. resetGame then starts either a fresh
 * run or a revive, depending on the reviving flag set beforehand. Other scripts reach it through
 * the static Instance, and the Escape key runs the newest entry of a stack of back actions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using DG.Tweening;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Most fields are read and written through small getters and setters. Init must run before any
/// other member touches cam, scoreui, coinhud, background or achManager, because Init is the only
/// place that assigns them.
/// </summary>
public class GameControllerScript : MonoBehaviour {
	
	/// <summary>
	/// Assigned in Awake. If a scene holds more than one controller, the last one to wake replaces
	/// the earlier ones.
	/// </summary>
	public static GameControllerScript Instance;
	
	public GameObject rewardButton;
	
	[HideInInspector]
	public bool isTitleScreen;
	/// <summary>
	/// From enterFighter and enableChar, the order is: index 0 mea and 2 bertha (left side), index
	/// 1 biu and 3 cebol (right side). Each entry must carry an enemyBasic.
	/// </summary>
	public GameObject[] enemies;
	private GameObject cam;
	public GameObject player;
	public GameObject gameoverholder;
	private BackgroundController background;
	private GameObject langit;
	private GameObject[] awan;
	
	/// <summary>
	/// Point to whichever enemies entry is active on each side. enableChar and enterFighter
	/// reassign them, and every special, freeze and reset call goes through them.
	/// </summary>
	public GameObject charleft;
	public GameObject charright;
	
	protected string charleftname;
	protected string charrightname;
	
	private tk2dCamera camscript;
	/// <summary>
	/// special_time is true from the moment the countdown reaches zero until specialMoveComplete or
	/// resetSP clears it. While it is true, Update does not run the countdown.
	/// </summary>
	private bool special_time = false;
	/// <summary>
	/// Seconds until the next special. It is refilled to 7 when a special fires and on a fresh
	/// resetGame, and to 3 after resetSP.
	/// </summary>
	private float specialtimer = 7.0f;
	
	private bool destroyshieldaftersp;
	
	/// <summary>
	/// camxpos and zoomfactor are only targets; updateCamera eases the camera toward them every
	/// frame once the game has started.
	/// </summary>
	private int camxpos = 0;
	private float zoomfactor = 1.0f;
	
	/// <summary>
	/// Shared by both shake routines, so starting one shake while another is running restarts the
	/// shared step count.
	/// </summary>
	int shakecnt = 0;
	
	/// <summary>
	/// Counts completed specials in the current run and selects the enemy projectile pattern in
	/// updateBasicHadokenVar.
	/// </summary>
	private int segmentcnt = 0;
	
	/// <summary>
	/// gameover is set in prepareGameOver and cleared in resetGame. ingameover is set only when the
	/// panel tween starts in tweenGameOver.
	/// </summary>
	private bool gameover;
	private bool ingameover;
	public int scorenow;
	private int ingameGem;
	
	private int pickrandomchar;
	private bool scoreshaking = false;
	private float scoreshakecnt = 0.0f;
	
	/// <summary>
	/// Exposed through getRandGulali. resetGame rerolls it to 127 or 128, or to 0 when the roll
	/// gives 129.
	/// </summary>
	private int randgulali = 0;
	
	private bool waitsuperrevive = false;
	
	private bool isvoli = false;
	
	private bool reviving;
	
	public bool hasShownGameOverResumePopup;
	
	private Vector2 scorefontpos;
	
	/// <summary>
	/// Number of achievements expected to complete at this game over. checkachievetgt makes sure it
	/// is computed only once per game over, and achieveComplete and reenableStarAchievementBox
	/// count up toward it.
	/// </summary>
	private int achievetgt = 0;
	private bool checkachievetgt = false;
	
	private bool game_start;
	private bool game_pause = false;
	
	/// <summary>
	/// Rerolled in Init to 5, 6 or 7, because the integer Random.Range excludes its upper bound.
	/// </summary>
	public int ADS_DELAY = 1;
	private int REWARD_DELAY = 1;
	
    private bool debugmode = false;
	
	private string specialchosen = ""; //only used if debugmode is true
	private bool islaser = false;
	private bool isBoomerang = false;
	
	private bool supernow = false;
	
	private bool muteBGM = false;
	private bool muteSFX = false;
	
	private int kedipcnt = 0;
	private GameObject nicehud;
	
	private bool oncredits;
	
	public achievementManager achManager;
	
	private GameObject coinhud;
	private GameObject scoreui;
	
	/// <summary>
	/// Null means no powerup is equipped. equipPowerup accepts a new one only while this is null.
	/// </summary>
	private string powerupnow = null;
	
	public int ach_idxholder;
	
	/// <summary>
	/// 0 means the right-side fighter attacks next and 1 means the left side does. It is randomised
	/// in Init and flipped after each special in chooseEnemyToSpecial.
	/// </summary>
	private int specialturnidx = 1;
	
	private int achievecompletecnt = 0;
	
	private  bool ismultiplier = false;
	
	private bool enableachbutton = false;
	
	/// <summary>
	/// Id passed back to enterFighter after a game over. Null means no swap needs undoing.
	/// </summary>
	private string swappedfighter = null;
	
	/// <summary>
	/// Dodge counts for the current run. addSPDodgeCnt increments them, resetSPcounter clears them,
	/// and both achievement checks read them.
	/// </summary>
	private int measp1dodgecnt = 0;
	private int measp2dodgecnt = 0;
	private int biusp1dodgecnt = 0;
	private int biusp2dodgecnt = 0;
	private int berthasp1dodgecnt = 0;
	private int berthasp2dodgecnt = 0;
	private int duosp1dodgecnt = 0;
	private int duosp2dodgecnt = 0;
	
	/// <summary>
	/// Thresholds that setRandSP compares against the level number parsed from the current
	/// achievement ids.
	/// </summary>
	private int measp2unlock = 3;
	private int biusp2unlock = 4;
	private int berthasp2unlock = 8;
	private int duosp2unlock = 9;
	public int wipecnt = 0;
	
	/// <summary>
	/// Queue of up to three achievement indices waiting for an in-game notification. A value of -1
	/// marks an empty slot, and toachieveidx is the read position used by checkNextTweenAchiv.
	/// </summary>
	private int[] toachieve;
	private int toachieveidx;

	public AudioSource audioSourceBGM;
	public AudioClip bgm1;
	public AudioClip bgm2;
	/// <summary>
	/// Records which clip (1 or 2) resetGame last put on the second AudioSource, so it knows when
	/// to switch back.
	/// </summary>
	private int bgmplaying = 1;
	
	/// <summary>
	/// budeg is applied at game over and normal is applied in Init and resetGame, each with a 0.8 s
	/// transition.
	/// </summary>
	public UnityEngine.Audio.AudioMixerSnapshot budeg;
	public UnityEngine.Audio.AudioMixerSnapshot normal;

	public UIManagerScript uiManager;
	public AdsScript adManager;
	
	/// <summary>
	/// Grows by 0.005 after each special up to the 1.4 cap. Starting from 1.0, it reaches the cap
	/// after about 80 specials. A multiplier run starts it at 1.1 instead.
	/// </summary>
	float proj_speed_multiplier_origin = 1.0f;
	public float proj_speed_multiplier = 1.0f;
	float proj_speed_mult_limit = 1.4f;

	#region Monobehaviours

	/// <summary>
	/// Init runs only when Library.CheckInitialized returns true; otherwise nothing in this
	/// controller is set up from here.
	/// </summary>
	void Awake() {
		Instance = this;

		if (Library.CheckInitialized()) {
			Init();
		}
	}

	/// <summary>
	/// The order matters. UpdateBG must come before randomNPC, which reads background.npcs. The
	/// camera must be found before camscript. scoreui and coinhud are found by tag before they are
	/// deactivated, because tag lookups do not return inactive objects.
	/// </summary>
	void Init() {
		StartPlayServices();

		setMuteBGM(SaveDataManager.data.muteBGM);
		setMuteSFX(SaveDataManager.data.muteSFX);
		
		audioSourceBGM.Play();

		adManager = GetComponent<AdsScript>();
		adManager.Init();

		uiManager.Init();

		langit = GameObject.FindGameObjectWithTag("Langit");
		awan = GameObject.FindGameObjectsWithTag("Cloud");
		// Caps rendering at 60 fps. updateCamera's easing speed and the per-frame volume fade both
		// scale with frame time.
		Application.targetFrameRate = 60;
		ADS_DELAY = UnityEngine.Random.Range(5, 8);
		
		// All three notification slots start empty.
		toachieve = new int[]{-1, -1, -1};
		
		cam = GameObject.FindGameObjectWithTag("MainCamera");
		player = GameObject.FindGameObjectWithTag("Player");
		nicehud = GameObject.FindGameObjectWithTag("Finish");

		UpdateBG();
		
		camscript = cam.GetComponent<tk2dCamera>();
		scoreui = GameObject.FindGameObjectWithTag("ScoreUI");
		
		scorefontpos = scoreui.transform.position;
		nicehud.GetComponent<Renderer>().enabled = false;
		
		// Range(0, 3) gives 0 to 2, so the roll is 127 to 129. The two lines below then leave it
		// at 0 for the title screen, and resetGame rolls it again.
		randgulali = 127+UnityEngine.Random.Range(0, 3);
		
		coinhud = GameObject.FindGameObjectWithTag("coinTextHUD");
		coinhud.GetComponent<Text>().text = SaveDataManager.data.coinCounter.ToString();
		
		// Random.Range with ints excludes the maximum, so this is 0 or 1.
		specialturnidx = UnityEngine.Random.Range(0, 2);
	
		initAchievement();
		
		if(randgulali == 129) randgulali = 0;
		randgulali = 0;
		
		GameObject[] buttonhuds = GameObject.FindGameObjectsWithTag("buttonHUD");
		GameObject credbutton = GameObject.FindGameObjectWithTag("CreditsButton");
		

		// Base Y position for the bottom HUD row. Every other button is offset from it in steps of
		// 55.
		float hudyawal = -140f;
		
		// Picks a layout from the screen height modulo 360. For example, 2340 px gives 180, which
		// is above 130, so hudyahead = -140 - min(180, 50) = -190 and the score sits at y 150 + 60
		// = 210. A height of 1920 px gives 120 and takes the else layout.
		if(Camera.main.pixelHeight % 360 > 130) {
			
			float hudyahead = hudyawal - Mathf.Min(Camera.main.pixelHeight % 360, 50);
			buttonhuds[0].transform.position = new Vector2(-285f, hudyahead);
			buttonhuds[1].transform.position = new Vector2(-285f, hudyahead+55f);
			
			// Title buttons are repositioned only after the first play. The tall layout stacks
			// them on the left, and the other layout stacks them on the right.
			if(SaveDataManager.data.playCounter > 0)
			{
				uiManager.titleLeaderboardButton.transform.position = new Vector2(-285f, hudyahead+220f);
				uiManager.titleAchievementButton.transform.position = new Vector2(-285f, hudyahead+165f);
				uiManager.titleMissionButton.transform.position = new Vector2(-285f, hudyahead+110f);
				uiManager.titleShopButton.transform.position = new Vector2(-285f, hudyahead+55f);
			}

			credbutton.transform.position = new Vector2(285f, hudyahead);
			scoreui.transform.position = new Vector2(0f, 150+Mathf.Min(Camera.main.pixelHeight % 360, 60));
			coinhud.transform.position = new Vector2(230f, 150+Mathf.Min(Camera.main.pixelHeight % 360, 60));
		}
		else {
			buttonhuds[0].transform.position = new Vector2(-285f, hudyawal);
			buttonhuds[1].transform.position = new Vector2(-285f, hudyawal+55f);
			
			if(SaveDataManager.data.playCounter > 0)
			{
				uiManager.titleAchievementButton.transform.position = new Vector2(285f, hudyawal+220f);
				uiManager.titleLeaderboardButton.transform.position = new Vector2(285f, hudyawal+165f);
				uiManager.titleMissionButton.transform.position = new Vector2(285f, hudyawal+110f);
				uiManager.titleShopButton.transform.position = new Vector2(285f, hudyawal+55f);
			}
			credbutton.transform.position = new Vector2(285f, hudyawal);
			scoreui.transform.position = new Vector2(0f, 160);
			coinhud.transform.position = new Vector2(230f, 162);
		}
		// Both stay hidden on the title screen until startGameNow or startTutorial activates them.
		scoreui.SetActive(false);
		coinhud.SetActive(false);
		
		randomNPC();
		
		// Captured again after the move so the score shake centres on the new position.
		scorefontpos = scoreui.transform.position;
		isTitleScreen = true;
		
		
		
		// Tries to sign in once per session, and only for players who have finished at least one
		// game. The Library flag stops autoScrollGameover from trying again.
		if(!Social.localUser.authenticated && SaveDataManager.data.playCounter > 0 && !Library.hasTriedToAuthorizePlayer)
		{
			Library.hasTriedToAuthorizePlayer = true;
			authPlayer();
		}
		
		normal.TransitionTo(.8f);
		
		// Each call activates one fighter and fills one side, so the saved left and right
		// selections together fill both sides.
		enableChar(SaveDataManager.data.selectedCharacterLeft);
		enableChar(SaveDataManager.data.selectedCharacterRight);
	}

	/// <summary>
	/// Shows the dark layer while Social authentication runs and hides it in the callback, whether
	/// sign-in succeeds or fails. Both outcomes are only logged.
	/// </summary>
	public void authPlayer()
	{
		uiManager.darkLayer.ShowFade(0.5f);
		Social.localUser.Authenticate((bool success) => {
			uiManager.darkLayer.Hide(DarkLayerController.AnimationType.Fade);
			if(success) {
				Debug.LogError("sign in success " + Social.localUser.userName);
			}
			else {
				Debug.LogError("sign in failed ");
			}
		});
	}



	
	/// <summary>
	/// Puts the saved high score into a share-intent URL and opens it through Application.OpenURL.
	/// </summary>
	public void shareTwitter()
	{
		Application.OpenURL("http://twitter.com/intent/tweet?text="+"My Frontgate Fighters highscore is " + SaveDataManager.data.highScore + "&amp;lang=en");
	}
	
	
	/// <summary>
	/// Builds a default Play Games configuration and activates the platform, so the later
	/// Social.ReportScore, ReportProgress and Authenticate calls go through Play Games.
	/// </summary>
	void StartPlayServices()
	{
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
	
		PlayGamesPlatform.InitializeInstance(config);
	
		PlayGamesPlatform.DebugLogEnabled = true;
		
		PlayGamesPlatform.Activate();
	}

	public void SignInCallback(bool success)
	{
		if(success)
		{
			print(Social.localUser.userName);
		}
	}
	
	#endregion Monobehaviours
	
	/// <summary>
	/// Rebuilds the background only when none exists or the saved type has changed. The old
	/// instance is destroyed first, and the new prefab is parented under this object.
	/// </summary>
	public void UpdateBG()
	{
		if(background == null || background.backgroundType != SaveDataManager.data.SelectedBackground)
		{
			if(background != null)
			{
				Destroy(background.gameObject);
			}
			background = Instantiate(Library.backgroundLibrary.GetBackground(SaveDataManager.data.SelectedBackground).backgroundPrefab, transform).GetComponent<BackgroundController>();
		}
		
	}
	
	#region Achievement
	/// <summary>
	/// Ids have the form slot_level: the first number is one of three slots (0 to 2) and the second
	/// is a level from 0 to 14. setRandSP and setRandSP2 read the current ids per slot. The last
	/// level holds entries tagged none.
	/// </summary>
	private void initAchievement() {
	
		achManager = new achievementManager();
		
		achManager.addAchievement("0_0", "Score 10",  achievementManager.Tag.score,   10);
		achManager.addAchievement("1_0", "Jump 10 times",  achievementManager.Tag.jump,    10);
		achManager.addAchievement("2_0", "Dodge Mea's laser attack",  achievementManager.Tag.mea_sp1, 1);
			
		achManager.addAchievement("0_1", "Finish with odd score",  achievementManager.Tag.score_odd,    1);
		achManager.addAchievement("1_1", "Score 30 or more",  achievementManager.Tag.score,    30);
		achManager.addAchievement("2_1", "Get 20 coins",  achievementManager.Tag.coin,    20);
		
		achManager.addAchievement("0_2", "Deflect objects 2 times",   achievementManager.Tag.deflect, 2);
		achManager.addAchievement("1_2", "Jump 20 times or more",   achievementManager.Tag.jump,    20);	
		achManager.addAchievement("2_2", "Dodge Biu's Ice Attack",   achievementManager.Tag.biu_sp1,    1);	
		
		achManager.addAchievement("0_3", "Dodge Mea's Fireball attack", achievementManager.Tag.mea_sp2,    1);
		achManager.addAchievement("1_3", "Deflect objects 6 times",   achievementManager.Tag.deflect, 6);
		achManager.addAchievement("2_3", "Score 75 or more",    achievementManager.Tag.score,    75);

		achManager.addAchievement("0_4", "Dodge Mea's Fireball attack 2 times",  achievementManager.Tag.mea_sp2, 2);
		achManager.addAchievement("1_4", "Dodge Biu's Triple Attack",  achievementManager.Tag.biu_sp2, 1);
		achManager.addAchievement("2_4", "Score 80",  achievementManager.Tag.score, 80);
		
		achManager.addAchievement("0_5", "Dodge Mea's Laser 3 times",  achievementManager.Tag.mea_sp1, 3);
		achManager.addAchievement("1_5", "Dodge Biu's Triple Attack 2 times",  achievementManager.Tag.biu_sp2, 2);
		achManager.addAchievement("2_5", "Score 90 or more",  achievementManager.Tag.score, 90);	
		
		achManager.addAchievement("0_6", "Dodge Mea's Fireball attack 3 times",  achievementManager.Tag.mea_sp2, 3);
		achManager.addAchievement("1_6", "Dodge Biu's Ice Attack 3 times",  achievementManager.Tag.biu_sp1, 3);	
		achManager.addAchievement("2_6", "Jump 30 times",  achievementManager.Tag.jump, 30);	
			
		achManager.addAchievement("0_7", "Score 40 or more",  achievementManager.Tag.score, 40);
		achManager.addAchievement("1_7", "Dodge Bertha's Tennis Attack",  achievementManager.Tag.bertha_sp1, 1);	
		achManager.addAchievement("2_7", "Score 100 or more",  achievementManager.Tag.score, 100);	
		
		achManager.addAchievement("0_8", "Dodge Bertha's 3 Tennis Attack",  achievementManager.Tag.bertha_sp1, 3);
		achManager.addAchievement("1_8", "Dodge Bertha's Volley Attack",  achievementManager.Tag.bertha_sp2, 1);	
		achManager.addAchievement("2_8", "Deflect 20 objects or more",  achievementManager.Tag.deflect, 20);	
		
		achManager.addAchievement("0_9", "Dodge Duo's Trick Shot",  achievementManager.Tag.duo_sp1, 1);
		achManager.addAchievement("1_9", "Dodge Duo's Reverse Shot",  achievementManager.Tag.duo_sp2, 1);	
		achManager.addAchievement("2_9", "Dodge Biu's Ice Attack 5 times",  achievementManager.Tag.biu_sp1, 5);	
		
		achManager.addAchievement("0_10", "Score 55 or more",  achievementManager.Tag.score, 55);
		achManager.addAchievement("1_10", "Dodge Duo's Trick Shot 2 times",  achievementManager.Tag.duo_sp1, 2);	
		achManager.addAchievement("2_10", "Dodge Mea's Laser 5 times",  achievementManager.Tag.mea_sp1, 5);	
		
		achManager.addAchievement("0_11", "Score 80 or more",  achievementManager.Tag.score, 80);
		achManager.addAchievement("1_11", "Dodge Duo's Trick Shot 3 times",  achievementManager.Tag.duo_sp1, 3);	
		achManager.addAchievement("2_11", "Dodge Bertha's Volley Attack 4 times",  achievementManager.Tag.bertha_sp2, 4);	
		
		achManager.addAchievement("0_12", "Jump 50 times",  achievementManager.Tag.jump, 50);
		achManager.addAchievement("1_12", "Dodge Duo's Reverse Shot 3 times",  achievementManager.Tag.duo_sp2, 3);	
		achManager.addAchievement("2_12", "Score 150 or more",  achievementManager.Tag.score, 150);	
		
		achManager.addAchievement("0_13", "Deflect 25 objects",  achievementManager.Tag.deflect, 25);
		achManager.addAchievement("1_13", "Dodge Duo's Trick Shot 5 times",  achievementManager.Tag.duo_sp1, 5);	
		achManager.addAchievement("2_13", "Dodge Mea's Laser 7 times",  achievementManager.Tag.mea_sp1, 7);	
				
		achManager.addAchievement("0_14", "No Achievement",  achievementManager.Tag.none, 1);
		achManager.addAchievement("1_14", "No Achievement",  achievementManager.Tag.none, 1);	
		achManager.addAchievement("2_14", "No Achievement",  achievementManager.Tag.none, 1);	
		
	}
	#endregion Achievement
	
	#region Fighter or Backgrounds
	
	/// <summary>
	/// Hides every NPC and then shows four distinct ones picked at random, removing each pick from
	/// the candidate list. background.npcs needs at least four entries, or the loop indexes an
	/// empty list.
	/// </summary>
	private void randomNPC() {
		List<GameObject> actives = new List<GameObject>();
		foreach (GameObject npc in background.npcs) {
			npc.SetActive(false);
			actives.Add(npc);
		}
		
		for (int i = 0; i < 4; i++) {
			var index = UnityEngine.Random.Range(0, actives.Count);
			actives[index].SetActive(true);
			actives.RemoveAt(index);
		}
	}

	#endregion Fighter or Backgrounds
	
	#region Powerup
	
	/// <summary>
	/// Puts the value in the first empty slot. If all three slots are full, the value is dropped.
	/// </summary>
	public void addToAchieve(int val)
	{
		for(int i = 0; i < 3; i++)
		{
			if(toachieve[i] == -1)
			{
				toachieve[i] = val;
				break;
			}
		}
	}
	
	public float getProjMultiplier()
	{
		return proj_speed_multiplier;
	}
	
	/// <summary>
	/// Called once per completed special from specialMoveComplete, so projectile speed rises with
	/// the number of specials survived.
	/// </summary>
	public void addProjMultiplier()
	{
		proj_speed_multiplier += 0.005f;
		if(proj_speed_multiplier >= proj_speed_mult_limit)
		{
			proj_speed_multiplier = proj_speed_mult_limit;
		}
	}
	
	/// <summary>
	/// Only the names shield and multiplier trigger an effect: a player barrier, or the multiplier
	/// flag that resetGame and prepareGameOver read. Any other name is only stored, but it still
	/// blocks further equips until nullPowerup.
	/// </summary>
	public void equipPowerup(string what)
	{
		if(powerupnow == null)
		{
			powerupnow = what;
			print("you now have " + powerupnow);
			
			if(what == "shield")
			{
				player.GetComponent<playerScript>().enableBarrier();
			}
			if(what == "multiplier")
			{
				ismultiplier = true;
			}
		}
		else
		{
			print("you already have a powerup equipped");
		}
	}
	
	/// <summary>
	/// Only forgets the name. The barrier and ismultiplier are cleared by their own callers.
	/// </summary>
	public void nullPowerup()
	{
		powerupnow = null;
	}
	
	public string getCurentPowerup()
	{
		return powerupnow;
	}

	#endregion Powerup
	

	public int getRandGulali()
	{
	return randgulali;
	}

	#region Debug
	private void debugSpecialMove(string specialidx)
	{
	specialchosen = specialidx;
	}

	#endregion Debug

	public void setSupernow(bool to)
	{
		supernow = to;
		print("SUPER NOW ::");
		print(to);
	}
	
	#region OptionScript
	public void setMuteBGM(bool to)
	{
		muteBGM = to;
	}
	
	public bool getMuteBGM()
	{
		return muteBGM;
	}
	
	public void setMuteSFX(bool to)
	{
		muteSFX = to;
	}
	
	public bool getMuteSFX()
	{
		return muteSFX;
	}
	#endregion OptionScript
	
	/// <summary>
	/// Becomes true in startGameNow, which enables the special countdown and camera easing in
	/// Update.
	/// </summary>
	public bool getStartGame() {
		return game_start;
	}
	
	public void setLaser(bool to)
	{
		islaser = to;
	}
	
	public bool isLaser()
	{
		return islaser;
	}
	
	public void setVoli(bool to)
	{
		isvoli = to;
	}
	
	public bool isVoli()
	{
		return isvoli;
	}
	public void setBoomerang(bool to)
	{
		isBoomerang = to;
	}
	
	public void setWaitSuperRevive(bool to)
	{
		waitsuperrevive = to;
	}
	
	public bool isCallBoomerang()
	{
		return isBoomerang;
	}
	
	public void setOnCredits(bool to)
	{
		oncredits = to;
	}
	
	public GameObject getGameover()
	{
		return gameoverholder;
	}

	#region Public Method
	public int getRank()
	{
		return SaveDataManager.data.rank;
	}

	public bool isGameover() {
		return gameover;
	}
	#endregion Public Method

	/// <summary>
	/// Slides the credits off to x 700, clears the credits flag and pops the back action that was
	/// pushed for the credits.
	/// </summary>
	public void hideCredits()
	{
		GameObject creds = GameObject.FindGameObjectWithTag("Credits");
		iTween.MoveTo(creds, iTween.Hash("x", 700 , "time", 1.0f, "EaseType", "easeOutQuad"));
		setOnCredits(false);
		RemoveLastBackKeyAction();
	}
	
	/// <summary>
	/// Scrolls the sky, clouds and this object into play while the title UI slides away.
	/// PrepareNewGame runs at once, before the tweens finish.
	/// </summary>
	public void startGame()
	{
		GameObject[] buttonhuds = GameObject.FindGameObjectsWithTag("buttonHUD");
		GameObject credbutton = GameObject.FindGameObjectWithTag("CreditsButton");
		iTween.MoveTo (langit, iTween.Hash("y", 0, "delay", 0.1f, "time", 2.0f, "EaseType", "easeOutQuad"));
		// awan needs at least two cloud objects.
		iTween.MoveTo (awan[0], iTween.Hash("y", -30 ,"delay", 0.1f, "time", 2.0f, "EaseType", "easeOutQuad"));
		iTween.MoveTo (awan[1], iTween.Hash("y", -30 ,"delay", 0.1f, "time", 2.0f, "EaseType", "easeOutQuad"));
		string startmethod;
		if(SaveDataManager.data.playCounter > 0)
		{
			startmethod = "startGameNow";
		}
		else
		{
			startmethod = "startTutorial";
		}
		// When this object's tween finishes, iTween calls startGameNow for returning players or
		// startTutorial on the first play, by name. The method names must stay in step with these
		// strings.
		iTween.MoveTo(gameObject, iTween.Hash("y", 0 ,"delay", 0.1f, "time", 2.0f, "oncomplete", startmethod, "oncompletetarget", gameObject, "EaseType", "easeOutQuad"));
		uiManager.titleScreen.DOAnchorPosY(500, 2.0f).SetDelay(0.1f).SetEase(DG.Tweening.Ease.OutQuad);

		
		iTween.MoveTo(buttonhuds[0],   iTween.Hash("x", -400, "delay", 0.0f, "time", 1.0f, "EaseType", "easeOutQuad"));
		iTween.MoveTo(buttonhuds[1],   iTween.Hash("x", -400, "delay", 0.0f, "time", 1.0f, "EaseType", "easeOutQuad"));
		iTween.MoveTo(uiManager.titleMissionButton.gameObject,   iTween.Hash("x", 400, "delay", 0.0f, "time", 1.0f, "EaseType", "easeOutQuad"));
		iTween.MoveTo(uiManager.titleShopButton.gameObject,   iTween.Hash("x", 400, "delay", 0.0f, "time", 1.0f, "EaseType", "easeOutQuad"));
		iTween.MoveTo(credbutton, iTween.Hash("x", 400, "delay", 0.0f, "time", 1.0f, "EaseType", "easeOutQuad"));
		
		iTween.MoveTo(uiManager.titleAchievementButton.gameObject,   iTween.Hash("x", 400, "delay", 0.0f, "time", 1.0f, "EaseType", "easeOutQuad"));
		iTween.MoveTo(uiManager.titleLeaderboardButton.gameObject,   iTween.Hash("x", 400, "delay", 0.0f, "time", 1.0f, "EaseType", "easeOutQuad"));
		
		isTitleScreen = false;
		PrepareNewGame();
	}
	
	/// <summary>
	/// Moves the two buttonHUD objects to their in-game positions on the right.
	/// </summary>
	void HUDButtonsIn()
	{
		GameObject[] buttonhuds = GameObject.FindGameObjectsWithTag("buttonHUD");
		buttonhuds[0].transform.position = new Vector2(450f, 100f);
		buttonhuds[1].transform.position = new Vector2(450f, 150f);	
	}
	
	/// <summary>
	/// Equips the saved powerup by its enum name, so a selected shield or multiplier takes effect.
	/// Resets the run's gem count and parks both cut-ins off screen at x ±450.
	/// </summary>
	public void PrepareNewGame()
	{
		if(SaveDataManager.data.CheckIfPowerupSelected())
			equipPowerup(((PowerupType)SaveDataManager.data.selectedPowerup).ToString());
		
		ingameGem = 0;
		
		uiManager.cutinleft.transform.localPosition = new Vector3(-450f, 20f);
		uiManager.cutinright.transform.localPosition = new Vector3(450f, 20f);
		
		Debug.Log("Start");
		
	}
	
	/// <summary>
	/// Shows the HUD, then gives each enemy getAllRef before init. It starts the player, resets
	/// projectile speed and applies the segment 0 pattern. Setting game_start last lets the special
	/// countdown begin on the next Update.
	/// </summary>
	public void startGameNow()
	{
		scoreui.SetActive(true);
		coinhud.SetActive(true);
		updateCoin();
		for(int i = 0; i < enemies.Length; i++) //get basic init
		{
			enemies[i].GetComponent<enemyBasic>().getAllRef();
			enemies[i].GetComponent<enemyBasic>().init();
		}
		player.GetComponent<playerScript>().mulainow();
		
		proj_speed_multiplier = proj_speed_multiplier_origin;
		
		segmentcnt = 0;
		updateBasicHadokenVar();
		
		game_start = true;
		HUDButtonsIn();
		tutorialon = false;

	}



	private bool tutorialon = false;
	
	/// <summary>
	/// Shows the tutorial and lets Update pass each tap to nextTutor. game_start is not set here,
	/// so the special countdown stays idle until startGameNow runs.
	/// </summary>
	public void startTutorial()
	{
		scoreui.SetActive(true);
		coinhud.SetActive(true);

		updateCoin();
		tutorialon = true;
		GameObject uimanager = GameObject.FindGameObjectWithTag("UImanager");
		UIManagerScript uijs = uimanager.GetComponent<UIManagerScript>();
		uijs.showTutorial();
	}
		//nonmenu starts here
	public GameObject getMea() {
		return enemies[0];
	}

	public GameObject getBiu() {
		return enemies[1];
	}
	
	public GameObject getEnemyLeft() {
		return charleft;
	}

	public GameObject getEnemyRight() {
		return charright;
	}

	/// <summary>
	/// Stops both current fighters while a special is being chosen; unfreezeEnemies resumes them.
	/// </summary>
	private void freezeEnemies() {
		charright.GetComponent<enemyBasic>().stop();
		charleft.GetComponent<enemyBasic>().stop();
	}
	
	#region Score or Gem
	/// <summary>
	/// Ignored while the player is dead. Otherwise it updates the score text, turns it gold and
	/// shakes it for 0.125 s. Gains above 3, such as the 5 from specialMoveComplete, also make
	/// nicehud blink, restarting any blink already running.
	/// </summary>
	public void addScore(int qty)
	{
		if (!player.GetComponent<playerScript>().isDeath()) {
			scorenow += qty;
			GameObject scoreui = GameObject.FindGameObjectWithTag("ScoreUI");
			Text scoree = scoreui.GetComponent<Text>();
			scoree.text = scorenow.ToString();
			// Gold tint: red 1.0, green 0.8, blue 0.1.
			scoree.color = new Color(255/255f, 204/255f, 0.1f);
			scoreshaking = true;
			scoreshakecnt = 0.125f;
			
			checkAchievementInGame();
			if(qty > 3)
			{
				nicehud.GetComponent<Renderer>().enabled = true;
				if(kedipcnt > 0) {
					CancelInvoke ("kedipniceHUD");
					kedipcnt = 0;
				}
			
				// First blink after 0.05 s, then every 0.13 s until kedipniceHUD cancels itself.
				InvokeRepeating("kedipniceHUD", 0.05f, 0.13f);
			}
		}
	}
	
	/// <summary>
	/// Writes the saved coin total into every active coinTextHUD text.
	/// </summary>
	public void updateCoin()
	{
		GameObject[] coinTexts = GameObject.FindGameObjectsWithTag("coinTextHUD");
		for(int i=0;i<coinTexts.Length;i++)
			coinTexts[i].GetComponent<Text>().text = SaveDataManager.data.coinCounter.ToString();
	}
	
	/// <summary>
	/// Adds to the run's gem count and the saved coin total, saves right away, then refreshes every
	/// coin text.
	/// </summary>
	public void addCoin(int qty)
	{
		ingameGem += qty;
		SaveDataManager.data.coinCounter += qty;
		SaveDataManager.Save();
		
		GameObject[] coinTexts = GameObject.FindGameObjectsWithTag("coinTextHUD");
		for(int i=0;i<coinTexts.Length;i++)
			coinTexts[i].GetComponent<Text>().text = SaveDataManager.data.coinCounter.ToString();

	}
	
	public int getCoin()
	{
		return SaveDataManager.data.coinCounter;
	}
	
	/// <summary>
	/// Unknown names change no counter but still trigger the in-game achievement check.
	/// </summary>
	public void addSPDodgeCnt(string what)
	{
		if(what == "measp1") measp1dodgecnt ++;
		if(what == "measp2") measp2dodgecnt ++;
		if(what == "biusp1") biusp1dodgecnt ++;
		if(what == "biusp2") biusp2dodgecnt ++;
		if(what == "berthasp1") berthasp1dodgecnt ++;
		if(what == "berthasp2") berthasp2dodgecnt ++;
		if(what == "duosp1") duosp1dodgecnt ++;
		if(what == "duosp2") duosp2dodgecnt ++;
		
		checkAchievementInGame();
	}
	#endregion Score

	#region ScoreHUD
	/// <summary>
	/// The renderer shows on odd counts and hides on even ones. At the tenth tick, about 0.05 + 9 ×
	/// 0.13 ≈ 1.22 s after starting, it hides, cancels the repeat and resets the count.
	/// </summary>
	private void kedipniceHUD()
	{
		kedipcnt++;
		
		if(kedipcnt % 2 == 0)
			nicehud.GetComponent<Renderer>().enabled = false;
		
		else
			nicehud.GetComponent<Renderer>().enabled = true;
		if(kedipcnt > 9) {
			nicehud.GetComponent<Renderer>().enabled = false;
			CancelInvoke ("kedipniceHUD");
			kedipcnt = 0;
		}
	}
	
	/// <summary>
	/// Restores white colour and the stored position at the end of a shake.
	/// </summary>
	private void resetScoreTxtFormat()
	{
		GameObject scoreui = GameObject.FindGameObjectWithTag("ScoreUI");
		Text scoree = scoreui.GetComponent<Text>();
		scoree.color = Color.white;
		scoree.transform.position = new Vector2(scorefontpos.x, scorefontpos.y);
	}
	
	/// <summary>
	/// Integer Range(0, 10) gives 0 to 9, so each axis is offset by between -7 and +2 pixels.
	/// </summary>
	private void shakeScoreTxt()
	{
		GameObject scoreui = GameObject.FindGameObjectWithTag("ScoreUI");
		Text scoree = scoreui.GetComponent<Text>();
		scoree.transform.position = new Vector2(scorefontpos.x+UnityEngine.Random.Range(0, 10)-7f, 
												scorefontpos.y-7f+UnityEngine.Random.Range(0, 10));
	}
	#endregion
	
	
	/// <summary>
	/// Writes the final score into the game-over text tagged Score. It reports progress 100 for one
	/// achievement at 20 or more and another at 100 or more, and sends the score to a leaderboard
	/// on every call.
	/// </summary>
	private void setScore()
	{
		GameObject scoreui = GameObject.FindGameObjectWithTag("Score");
		Text scoree = scoreui.GetComponent<Text>();
		scoree.text = scorenow.ToString();
		
		if(scorenow >= 20)
			Social.ReportProgress("YOUR_ACHIEVEMENT_ID_1", 100.0f, (bool success) => {
				if(success) {
					print("BRIGHT NOVICEE");
				}
			});
		if(scorenow >= 100)
			Social.ReportProgress("YOUR_ACHIEVEMENT_ID_2", 100.0f, (bool success) => {
				if(success) {
					print("JUMPMAN");
				}
			});
		
		Social.ReportScore(scorenow, "YOUR_LEADERBOARD_ID_1", (bool success) => {});
	}
	
	/// <summary>
	/// Makes the next resetGame take the revive path, which keeps the score and projectile speed.
	/// </summary>
	public void setReviving()
	{
		reviving = true;
	}
	
	private void resetScore()
	{
		scorenow = 0;
		GameObject scoreui = GameObject.FindGameObjectWithTag("ScoreUI");
		Text scoree = scoreui.GetComponent<Text>();
		scoree.text = scorenow.ToString();
	}

	public void setSwappedFighter(string who)
	{
		swappedfighter = who;
	}
	
	/// <summary>
	/// Swaps a fighter in mid-run. The new fighter appears at x ±350, y -25 and slides to ±240, -52
	/// in 0.2 s; the other fighter on that side is deactivated and the side's cut-in sprite id
	/// changes. An unknown id does nothing.
	/// </summary>
	public void enterFighter(string id)
	{
		GameObject cutin = GameObject.FindGameObjectWithTag("cutin");
		GameObject cutin2 = GameObject.FindGameObjectWithTag("cutin2");
		
		if(id == "cebol")
		{
			enemies[3].transform.position = new Vector2(350, -25f);
			enemies[3].SetActive(true);
			enemies[1].SetActive(false);
			
			charright = enemies[3];
			
			cutin2.GetComponent<tk2dSprite>().spriteId = 303;
			
			iTween.MoveTo(charright, iTween.Hash("x", 240 , "y", -52 , "easetype", "linear", "time", 0.2f));
			
		}
		if(id == "biu")
		{
			enemies[1].transform.position = new Vector2(350, -25f);
			enemies[1].SetActive(true);
			enemies[3].SetActive(false);
			
			charright = enemies[1];
			
			cutin2.GetComponent<tk2dSprite>().spriteId = 108;
			
			iTween.MoveTo(charright, iTween.Hash("x", 240 , "y", -52 , "easetype", "linear", "time", 0.2f));
		}
		if(id == "mea")
		{
			enemies[0].transform.position = new Vector2(-350, -25f);
			enemies[0].SetActive(true);
			enemies[2].SetActive(false);
			
			charleft = enemies[0];
			cutin.GetComponent<tk2dSprite>().spriteId = 97;
			
			iTween.MoveTo(charleft, iTween.Hash("x", -240 , "y", -52, "easetype", "linear", "time", 0.2f));
		}
		if(id == "bertha")
		{
			enemies[2].transform.position = new Vector2(-350, -25f);
			enemies[2].SetActive(true);
			enemies[0].SetActive(false);
			
			charleft = enemies[2];
			cutin.GetComponent<tk2dSprite>().spriteId = 304;
			
			iTween.MoveTo(charleft, iTween.Hash("x", -240 , "y", -52,  "easetype", "linear", "time", 0.2f));
		}
		
	}
	
	/// <summary>
	/// Activates one fighter, deactivates its partner on the same side and sets that side's cut-in
	/// sprite. It returns the side it changed. An unknown id changes nothing and returns the
	/// current right fighter.
	/// </summary>
	public GameObject enableChar(string id)
	{
		bool isleft = false; //else right
		
		if(id == "mea")
		{
			enemies[2].SetActive(false);
			enemies[0].SetActive(true);
			charleft = enemies[0];
			
			isleft = true;
			GameObject cutin = GameObject.FindGameObjectWithTag("cutin");
			cutin.GetComponent<tk2dSprite>().spriteId = 97;
		}
		else if(id == "bertha")
		{
			enemies[2].SetActive(true);
			enemies[0].SetActive(false);
			charleft = enemies[2];
			isleft = true;
			GameObject cutin = GameObject.FindGameObjectWithTag("cutin");
			cutin.GetComponent<tk2dSprite>().spriteId = 304;
		}
		else if(id == "biu")
		{
			enemies[1].SetActive(true);
			enemies[3].SetActive(false);
			charright = enemies[1];
			isleft = false;
			GameObject cutin = GameObject.FindGameObjectWithTag("cutin2");
			cutin.GetComponent<tk2dSprite>().spriteId = 108;
		}
		else if(id == "cebol")
		{
			enemies[3].SetActive(true);
			enemies[1].SetActive(false);
			charright = enemies[3];
			isleft = false;
			GameObject cutin = GameObject.FindGameObjectWithTag("cutin2");
			cutin.GetComponent<tk2dSprite>().spriteId = 303;
		}
		
		if(isleft)
			return charleft;
		else
			return charright;
	}
	
	/// <summary>
	/// Tints every background sprite, the sky and the clouds to 0.3 grey; resetBG sets them back to
	/// white.
	/// </summary>
	public void darkenBG()
	{
		Color colourchanger = new Color(0.3f, 0.3f, 0.3f);

		var components = background.GetComponentsInChildren<tk2dSprite>();
		foreach (var component in components) {
			component.color = colourchanger;
		}

		langit.GetComponent<tk2dSprite>().color = colourchanger;

		foreach (var cloud in awan) {
			cloud.GetComponent<tk2dSprite>().color = colourchanger;
		}
	}
	
	public void resetBG()
	{
		Color colourchanger = new Color(1.0f, 1.0f, 1.0f, 255f);

		var components = background.GetComponentsInChildren<tk2dSprite>();
		foreach (var component in components) {
			component.color = colourchanger;
		}

		langit.GetComponent<tk2dSprite>().color = colourchanger;

		foreach (var cloud in awan) {
			cloud.GetComponent<tk2dSprite>().color = colourchanger;
		}
	}
	
	/// <summary>
	/// The branch is chosen by the field specialturnidx, not by turnidx; chooseEnemyToSpecial
	/// passes that same field. If a current achievement needs a dodge of a move the attacking side
	/// can use, that move is returned (0 is A, 1 is B). Otherwise the right side picks B with a
	/// 1-in-8 chance and the left side picks evenly.
	/// </summary>
	private int setRandSP2(int turnidx)
	{
		int special_to_use = 0;
		
		string ach1 = achManager.getAchIdx(0);
		string ach2 = achManager.getAchIdx(1);
		string ach3 = achManager.getAchIdx(2);
		
		string varach1 = achManager.getAchievementScript(ach1).getAchievementVar();
		string varach2 = achManager.getAchievementScript(ach2).getAchievementVar();
		string varach3 = achManager.getAchievementScript(ach3).getAchievementVar();
		
		if(specialturnidx == 0)
		{
			if( (varach1 == "biu_sp1"|| varach2 == "biu_sp1" || varach3 == "biu_sp1") && charright.GetComponent<enemyBasic>().getEnemyName() == "biu")
				special_to_use = 0;	

			else if( (varach1 == "biu_sp2"|| varach2 == "biu_sp2" || varach3 == "biu_sp2") && charright.GetComponent<enemyBasic>().getEnemyName() == "biu")
				special_to_use = 1;	

			else if(varach1 == "duo_sp1"|| varach2 == "duo_sp1" || varach3 == "duo_sp1")
				special_to_use = 0;

			else if(varach1 == "duo_sp2"|| varach2 == "duo_sp2" || varach3 == "duo_sp2")
				special_to_use = 1;
			
			else {
				// Range(0, 8) gives 0 to 7, and only 3 maps to move B.
				special_to_use = UnityEngine.Random.Range(0, 8);
				if (special_to_use == 3) {
					special_to_use = 1;
				} else {
					special_to_use = 0;
				}
			}

		}
		else //mea special
		{
			if( (varach1 == "mea_sp1"|| varach2 == "mea_sp1" || varach3 == "mea_sp1") && charleft.GetComponent<enemyBasic>().getEnemyName() == "mea")
				special_to_use = 0;	

			else if( (varach1 == "mea_sp2"|| varach2 == "mea_sp2" || varach3 == "mea_sp2") && charleft.GetComponent<enemyBasic>().getEnemyName() == "mea")
				special_to_use = 1;	

			else if(varach1 == "bertha_sp1"|| varach2 == "bertha_sp1" || varach3 == "bertha_sp1")
				special_to_use = 0;

			else if(varach1 == "bertha_sp2"|| varach2 == "bertha_sp2" || varach3 == "bertha_sp2")
				special_to_use = 1;
						
			else
				special_to_use = UnityEngine.Random.Range(0, 2);
		}
		
		print(special_to_use);
		return special_to_use;
	}
	
	/// <summary>
	/// Takes the level part of each slot's id, for example "1_10" gives "10" and "0_3" gives "3".
	/// Each fighter then uses move A below its unlock level, move B exactly at it, and a random
	/// move above it. For example, mea at level 3 returns 1.
	/// </summary>
	private int setRandSP(int turnidx)
	{
		int special_to_use = 0;
		
		string ach1 = achManager.getAchIdx(0);
		string ach2 = achManager.getAchIdx(1);
		string ach3 = achManager.getAchIdx(2);
		
		if(ach1.Length > 3) ach1 = ach1.Substring(2, 2);
		else ach1 = ach1.Substring(2, 1);
		if(ach2.Length > 3) ach2 = ach2.Substring(2, 2);
		else ach2 = ach2.Substring(2, 1);
		if(ach3.Length > 3) ach3 = ach3.Substring(2, 2);
		else ach3 = ach3.Substring(2, 1);
		
		if(turnidx == 0)
		{
			if(charright.GetComponent<enemyBasic>().getEnemyName() == "biu")
			{
				if(int.Parse(ach2) < biusp2unlock)
					special_to_use = 0;
				else if(int.Parse(ach2) == biusp2unlock)
					special_to_use = 1;
				else
					special_to_use = UnityEngine.Random.Range(0, 2);
			}
			else //duo
			{
				if(int.Parse(ach2) < duosp2unlock)
					special_to_use = 0;
				else if(int.Parse(ach2) == duosp2unlock)
					special_to_use = 1;
				else
					special_to_use = UnityEngine.Random.Range(0, 2);
			}
		}
		else
		{
			if(charleft.GetComponent<enemyBasic>().getEnemyName() == "mea")
			{
				if(int.Parse(ach1) < measp2unlock)
					special_to_use = 0;
				else if(int.Parse(ach1) == measp2unlock)
					special_to_use = 1;
				else
					special_to_use = UnityEngine.Random.Range(0, 2);
			}
			else //bertha
			{
				if(int.Parse(ach2) < berthasp2unlock)
					special_to_use = 0;
				else if(int.Parse(ach2) == berthasp2unlock)
					special_to_use = 1;
				else
					special_to_use = UnityEngine.Random.Range(0, 2);
			}
		}
		
		return special_to_use;
	}
	
	/// <summary>
	/// Invoked 1.5 s after the countdown fires. The attacking side starts move A or B and the other
	/// side defends, then the turn flips. A left-side mea always goes through enemyBScript and
	/// bertha through enemyCScript; a right-side biu uses enemyAScript and any other right fighter
	/// uses enemyDScript.
	/// </summary>
	private void chooseEnemyToSpecial()
	{
		if(!debugmode && !game_pause)
		{
			int special_to_use = setRandSP2(specialturnidx);
			
			if(specialturnidx == 0)
			{
				if(charright.GetComponent<enemyBasic>().getEnemyName() == "biu")
				{
					if(special_to_use == 0) //special A
						charright.GetComponent<enemyAScript>().InitSpecialMoveA();
						
					if(special_to_use == 1)	//special B
						charright.GetComponent<enemyAScript>().InitSpecialMoveB();
				}
				else
				{
					if(special_to_use == 0) //special A
						charright.GetComponent<enemyDScript>().InitSpecialMoveA();
						
					if(special_to_use == 1)	//special B
						charright.GetComponent<enemyDScript>().InitSpecialMoveB();
				}
				
				if(charleft.GetComponent<enemyBasic>().getEnemyName() == "mea")
					charleft.GetComponent<enemyBScript>().doDefense();
				
				if(charleft.GetComponent<enemyBasic>().getEnemyName() == "bertha")
					charleft.GetComponent<enemyCScript>().doDefense();
			}
			else
			{
				if(charleft.GetComponent<enemyBasic>().getEnemyName() == "mea")
				{
					if(charright.GetComponent<enemyBasic>().getEnemyName() == "biu")
					{
						if(special_to_use == 0) //special A
							charleft.GetComponent<enemyBScript>().InitSpecialMoveA();
							
						if(special_to_use == 1)	//special B
							charleft.GetComponent<enemyBScript>().InitSpecialMoveB();
					}
					else
					{
						if(special_to_use == 0) //special A
							charleft.GetComponent<enemyBScript>().InitSpecialMoveA();
							
						if(special_to_use == 1)	//special B
							charleft.GetComponent<enemyBScript>().InitSpecialMoveB();
					}
						
				}
				else
				{
					if(special_to_use == 0) //special A
						charleft.GetComponent<enemyCScript>().InitSpecialMoveA();
						
					if(special_to_use == 1)	//special B
						charleft.GetComponent<enemyCScript>().InitSpecialMoveB();
				}
				
				if(charright.GetComponent<enemyBasic>().getEnemyName() == "biu")
					charright.GetComponent<enemyAScript>().doDefense();
				else
					charright.GetComponent<enemyDScript>().doDefense();
			}
			 
			 
			 // Flipped only in this branch, so the next special comes from the other side.
			 if(specialturnidx == 0) specialturnidx = 1;
				else specialturnidx = 0;
		}
			
		else
		{
			// Runs when paused as well as in debug mode. It only starts a move if specialchosen
			// names one of the four moves, which only debugSpecialMove sets.
			if(specialchosen == "zigzag") {
				enemies[0].GetComponent<enemyAScript>().InitSpecialMoveA();
				enemies[1].GetComponent<enemyBScript>().doDefense();
			}
			if(specialchosen == "neji") {
				enemies[0].GetComponent<enemyAScript>().InitSpecialMoveB();
				enemies[1].GetComponent<enemyBScript>().doDefense();
			}
			if(specialchosen == "laser") {
				enemies[1].GetComponent<enemyBScript>().InitSpecialMoveA();
				enemies[0].GetComponent<enemyAScript>().doDefense();
			}
			if(specialchosen == "boomerang") {
				enemies[1].GetComponent<enemyBScript>().InitSpecialMoveB();
				enemies[0].GetComponent<enemyAScript>().doDefense();
			}
		}
	}
	
	private void initResetCameraTimer()
	{
		 Invoke("specialTimeDone", 0.75f);
	}
	
	private void specialTimeDone()
	{
	}
	
	/// <summary>
	/// Adds stars, saves them and asks UIManagerScript to show the gain at the given index. The
	/// one-argument overload only adds and saves.
	/// </summary>
	public void addStar(int qty, int idx)
	{
		SaveDataManager.data.starCounter += qty;
		SaveDataManager.Save();
		
		GameObject uihook = GameObject.FindGameObjectWithTag("UImanager");
		UIManagerScript uimanager = uihook.GetComponent<UIManagerScript>();
		uimanager.showStar(qty, idx);

	}
	

	
	public void unfreezeEnemies() {
		charleft.GetComponent<enemyBasic>().resume();
		charright.GetComponent<enemyBasic>().resume();
	}
	
	public bool isMultiplier()
	{
		return ismultiplier;
	}
	
	public void resetSPcounter()
	{
		measp1dodgecnt = 0;
		measp2dodgecnt = 0;
		biusp1dodgecnt = 0;
		biusp2dodgecnt = 0;
		berthasp1dodgecnt = 0;
		berthasp2dodgecnt = 0;
		duosp1dodgecnt = 0;
		duosp2dodgecnt = 0;
	}
	
	/// <summary>
	/// Besides resetting both fighters, CancelInvoke cancels every pending Invoke on this
	/// component, including a scheduled chooseEnemyToSpecial, blinks and shakes. The camera returns
	/// to centre, and the next special comes after 3 s instead of 7.
	/// </summary>
	public void resetSP() //call when getting hit
	{
		charleft.GetComponent<enemyBasic>().reset(true);
		charright.GetComponent<enemyBasic>().reset(true);
		CancelInvoke();
		
		zoomCamera(1.0f);
		lerpCamera(0);
		
		special_time = false;
		specialtimer = 3.0f;
	}

	/// <summary>
	/// Closes a run. It dims the audio, shows the panel, resets the fighters to idle and cancels
	/// invokes. It then reports the score and analytics, updates the high score, and clears the
	/// multiplier and the selected powerup. It schedules the panel tween and finally increments
	/// playCounter and saves, so the new high score is saved in the same call.
	/// </summary>
	public void prepareGameOver()
	{
		budeg.TransitionTo(.8f);
	
		gameoverholder.SetActive(true);
		updateCoin();
		charleft.GetComponent<enemyBasic>().reset(false);
		charright.GetComponent<enemyBasic>().reset(false);
		
		// Any left fighter other than mea is given bertha's idle animation; any right fighter
		// other than biu gets duo's.
		if(charleft.GetComponent<enemyBasic>().getEnemyName() == "mea")
			charleft.GetComponent<enemyBasic>().goToAnim("mea_idle");
		else
			charleft.GetComponent<enemyBasic>().goToAnim("bertha_idle");
		
		if(charright.GetComponent<enemyBasic>().getEnemyName() == "biu")
			charright.GetComponent<enemyBasic>().goToAnim("biu_idle");
		else
			charright.GetComponent<enemyBasic>().goToAnim("duo_idle");
		
		CancelInvoke();
		
		gameover = true;
		setScore();

//		Analytics
		string powerupUsed = SaveDataManager.data.CheckIfPowerupSelected() ? ((PowerupType)SaveDataManager.data.selectedPowerup).ToString() : "none";
		// Built before the powerup is unselected below, so the event records this run's powerup
		// and the playCounter from before the increment.
		string key = "gameover";
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add("score", scorenow);
		dict.Add("gem", ingameGem);
		dict.Add("powerup", powerupUsed);
		dict.Add("enemyLeft", SaveDataManager.data.selectedCharacterLeft);
		dict.Add("enemyRight", SaveDataManager.data.selectedCharacterRight);
		dict.Add("playcounter", SaveDataManager.data.playCounter);
		UnityEngine.Analytics.Analytics.CustomEvent(key, dict);
		
		nicehud.GetComponent<Renderer>().enabled = false;
		
		GameObject BestScoreTxt = GameObject.FindGameObjectWithTag("BestScoreTxt");
		Text BestScoreText = BestScoreTxt.GetComponent<Text>();

		
		// A tie keeps the old record and hides the new-high-score image.
		if(scorenow > SaveDataManager.data.highScore)
		{
			BestScoreText.text = scorenow.ToString();
			SaveDataManager.data.highScore = scorenow;

			uiManager.gameOverNewHighscoreImage.gameObject.SetActive(true);

			submitToLeaderboard(scorenow);
		}
		else
		{
			BestScoreText.text = SaveDataManager.data.highScore.ToString();
			uiManager.gameOverNewHighscoreImage.gameObject.SetActive(false);
		}
		
		resetBG();
		zoomCamera(1.0f);
		lerpCamera(0);
		
		
		// A multiplier run ends here: the flag, scanline and equipped name are cleared so the next
		// run starts plain unless a new one is equipped.
		if(ismultiplier)
		{
			ismultiplier = false;
			GameObject uihook = GameObject.FindGameObjectWithTag("UImanager");
			uihook.GetComponent<UIManagerScript>().setScanline(false);
			nullPowerup();
		}
		
		// A selected powerup is used up by one run: its state goes back to unlocked and the
		// selection is cleared.
		if (SaveDataManager.data.CheckIfPowerupSelected())
		{
			SaveDataManager.data.powerupStateDict[(PowerupType)SaveDataManager.data.selectedPowerup] = PowerupState.unlocked;
			SaveDataManager.data.UnSelectPowerup();
		}
		
		// The panel tween starts after 0.5 s, and the achievement texts with their skip buttons
		// update now.
		Invoke("tweenGameOver", 0.5f);
		updateAchievementText(0, true);
		
		SaveDataManager.data.playCounter++;
		SaveDataManager.Save();
	}

	bool adsCounter()
	{
		return adManager.ShowAd();
	}

	#region Achievements
	/// <summary>
	/// Reports only when signed in, unlike setScore, which reports on every call.
	/// </summary>
	private void submitToLeaderboard(int score)
	{
		if(Social.localUser.authenticated)
		Social.ReportScore(score, "YOUR_LEADERBOARD_ID_2", (bool success) => {});
	}
	
	
	/// <summary>
	/// Each call runs a check without the auto-scroll and counts one completion. When the count
	/// reaches achievetgt (for example, on the second call when 2 are expected), achManager.wipe
	/// runs.
	/// </summary>
	public void achieveComplete() //dari scriptnya achievement
	{
		checkAchievement(false);
		achievecompletecnt++;
		if(achievecompletecnt >= achievetgt)
		{
			print("wipe");
			achManager.wipe();
		}
	}
	
	public void wipeComplete()
	{
		wipecnt++;
	}
	
	public int getStarQty()
	{
		return SaveDataManager.data.starCounter;
	}
	
	public void addStar(int qty)
	{
		SaveDataManager.data.starCounter += qty;
		SaveDataManager.Save();
	}
	
	/// <summary>
	/// Overwrites the saved star total with the remainder and saves it.
	/// </summary>
	public void resetStarCntToRemainder(int remainder)
	{
		SaveDataManager.data.starCounter = remainder;
		SaveDataManager.Save();
	}
	
	/// <summary>
	/// True once every expected achievement box has been processed, or straight away when none were
	/// expected.
	/// </summary>
	public bool isAchieveProcessDone()
	{
		return enableachbutton;
	}
	
	/// <summary>
	/// Level 0 re-shows star box 0, level 1 boxes 1 and 2, and level 2 boxes 3, 4 and 5, so
	/// achievement_star2 needs six entries. Each call counts one box, and when the count reaches
	/// achievetgt the counter resets and the achievement button is enabled.
	/// </summary>
	public void reenableStarAchievementBox(int level)
	{
		GameObject uimanager = GameObject.FindGameObjectWithTag("UImanager");
		UIManagerScript uijs = uimanager.GetComponent<UIManagerScript>();
		
		if(level == 0)
		{
			uijs.achievement_star2[level].SetActive(true);
			uijs.achievement_star2[level].GetComponent<Image>().color = Color.white;
		}
		if(level == 1)
		{
			uijs.achievement_star2[level].SetActive(true);
			uijs.achievement_star2[level+1].SetActive(true);
			uijs.achievement_star2[level].GetComponent<Image>().color = Color.white;
			uijs.achievement_star2[level+1].GetComponent<Image>().color = Color.white;
		}
		if(level == 2)
		{
			uijs.achievement_star2[level+1].SetActive(true);
			uijs.achievement_star2[level+2].SetActive(true);
			uijs.achievement_star2[level+3].SetActive(true);
			uijs.achievement_star2[level+1].GetComponent<Image>().color = Color.white;
			uijs.achievement_star2[level+2].GetComponent<Image>().color = Color.white;
			uijs.achievement_star2[level+3].GetComponent<Image>().color = Color.white;
		}

		wipecnt++;
		if(wipecnt >= achievetgt) {
			wipecnt = 0;
			enableachbutton = true;
		}
	}

	/// <summary>
	/// Closes the achievement panel, opens the daily bonus if it can be claimed, makes one sign-in
	/// attempt if none was made yet this session, and clears the player's achievement counters.
	/// </summary>
	private void autoScrollGameover()
	{
		uiManager.autoCloseAchievement();

		if (uiManager.uiDailyBonusManager.CheckCanGetReward())
		{
			uiManager.uiDailyBonusManager.Open();
		}

		
		if(!Library.hasTriedToAuthorizePlayer)
		{
			Library.hasTriedToAuthorizePlayer = true;
			authPlayer();
		}
		
		player.GetComponent<playerScript>().resetCounterAch();
		
	}
	
	/// <summary>
	/// Records the level for getAchievementIdxHolder and hides all four star animations.
	/// </summary>
	public void disableStarAnim(int level)
	{
		GameObject uimanager = GameObject.FindGameObjectWithTag("UImanager");
		UIManagerScript uijs = uimanager.GetComponent<UIManagerScript>();
		
		ach_idxholder = level;
		for(int i = 0; i < 4; i++)
		{
			uijs.achievement_staranim[i].SetActive(false);
		}
	}
	
	public void updateAchievementText(int level)
	{
		updateAchievementText(level, false);
	}
	
	/// <summary>
	/// Fills one text per entry of achievement_list with the text of that slot's current id, so
	/// uiManager's text array needs at least that many entries. If the given level's achievement is
	/// not yet achieved, its check icon resets to check_img[0] and its yellow box hides.
	/// </summary>
	public void updateAchievementText(int level, bool updateAchievementSkipButton)
	{
		{
			GameObject[] texts = uiManager.getAchievementTxt();
			
			for(int i = achManager.achievement_list.Count - 1; i >= 0; i--)
			{
				texts[i].GetComponent<Text>().text = achManager.getAchievementText( achManager.getAchIdx(i) );
			}

			if(updateAchievementSkipButton)
			{
				if (achManager.CheckIfNotAllAchievementCompleted(level))
				{
					uiManager.SetAchievementSkipButtonVisibility(level, true);
				}
				else
				{
					uiManager.SetAchievementSkipButtonVisibility(level, false);
				}
			}

			if(!achManager.getAchievementScript( achManager.getAchIdx(level) ).getAchieved())
			{
				uiManager.achievement_check[level].GetComponent<Image>().sprite = uiManager.check_img[0];
				uiManager.achievement_box_yellow[level].SetActive(false);
			}
		}
	}

	/// <summary>
	/// Shows each skip button only when its level still has an achievement left incomplete.
	/// </summary>
	public void UpdateAllAchievementSkipButtonVisibility()
	{
		for (int i = uiManager.achievement_skipBtn.Length - 1; i >= 0; i--)
		{
			if (Instance.achManager.CheckIfNotAllAchievementCompleted(i))
			{
				Instance.uiManager.SetAchievementSkipButtonVisibility(i, true);
			}
			else
			{
				Instance.uiManager.SetAchievementSkipButtonVisibility(i, false);
			}
		}
	}
	
	public int getAchievementIdxHolder()
	{
		return ach_idxholder;
	}
	
	public achievementManager getachManager()
	{
		return achManager;
	}
	#endregion Achievements
	
	/// <summary>
	/// Three chained tweens drop the panel to y 300 over 0.7 s, bounce it to 320, then settle it at
	/// 300 by 0.9 s. The achievement check and any fighter swap-back are invoked at 1.1 s, after
	/// the bounce ends.
	/// </summary>
	public void tweenGameOver()
	{
		iTween.MoveTo(gameoverholder, iTween.Hash("y", 300 ,"time", 0.7f, "easetype", "linear"));
		iTween.MoveTo(gameoverholder, iTween.Hash("y", 320 ,"time", 0.1f, "delay", 0.7f, "easetype", "linear"));
		iTween.MoveTo(gameoverholder, iTween.Hash("y", 300 ,"time", 0.1f, "delay", 0.8f, "easetype", "linear"));
		
		ingameover = true;
		Invoke("checkAchievement", 1.1f);
	
		if(swappedfighter != null)
			Invoke("revertSwappedFighter", 1.1f);
		
		GameObject uimanager = GameObject.FindGameObjectWithTag("UImanager");
		UIManagerScript uijs = uimanager.GetComponent<UIManagerScript>();
		uijs.updateRankTxt();
	}
	
	/// <summary>
	/// Puts the pre-swap fighter back, then clears the id so it is restored only once.
	/// </summary>
	private void revertSwappedFighter()
	{
		enterFighter(swappedfighter);
		swappedfighter = null;
	}
	
	public bool isInGameover() {
		return ingameover;
	}
	
	private bool achieving = false;
	public bool getAchieving()
	{
		return achieving;
	}
	
	/// <summary>
	/// Shows the next queued notification while a filled slot remains. When none is left, it clears
	/// achieving, rewinds the read position and empties all three slots.
	/// </summary>
	public void checkNextTweenAchiv()
	{
		if(toachieveidx < toachieve.Length && toachieve[toachieveidx] >= 0)
		{
			GameObject uimanager = GameObject.FindGameObjectWithTag("UImanager");
			UIManagerScript uijs = uimanager.GetComponent<UIManagerScript>();
			
			achieving = true;
			uijs.achievement_ingame_text.GetComponent<Text>().text = achManager.getAchievementText( toachieve[toachieveidx] );
			uijs.tweenAchievementIngame();
			toachieveidx++;
		}
		else
		{
			achieving = false;
			toachieveidx = 0;
			toachieve[0] = -1;
			toachieve[1] = -1;
			toachieve[2] = -1;
		}
	}
	
	
	/// <summary>
	/// Shows the notification at once if none is playing; otherwise it queues the index in
	/// toachieve, which holds at most three.
	/// </summary>
	public void showAchNotification(int idx)
	{
		GameObject uimanager = GameObject.FindGameObjectWithTag("UImanager");
		
		if(!achieving)
		{
			achieving = true;
			
			uimanager.GetComponent<UIManagerScript>()
				.achievement_ingame_text.GetComponent<Text>().text = achManager.getAchievementText(idx);
			
			uimanager.GetComponent<UIManagerScript>().tweenAchievementIngame();
		}
		else
		{
			addToAchieve(idx);
		}
	}
	
	/// <summary>
	/// Sends the live counts to achieveIngame. addScore and addSPDodgeCnt call it on every change.
	/// </summary>
	public void checkAchievementInGame()
	{
		int jumpcnt = player.GetComponent<playerScript>().getJumpCount();
		int spincnt = player.GetComponent<playerScript>().getSpinKickCount();
		int deflectcnt = player.GetComponent<playerScript>().getDeflectCount();
		
		achManager.achieveIngame(jumpcnt, scorenow, 
								 measp1dodgecnt, measp2dodgecnt,
								 biusp1dodgecnt, biusp2dodgecnt,
								 berthasp1dodgecnt, berthasp2dodgecnt,
								 duosp1dodgecnt , duosp2dodgecnt,
								 spincnt, SaveDataManager.data.coinCounter, deflectcnt);
	}
	
	/// <summary>
	/// Parameterless overload so that Invoke from tweenGameOver can reach it by name, with
	/// auto-scroll on.
	/// </summary>
	private void checkAchievement() { checkAchievement(true); }

	/// <summary>
	/// On the first call after a game over it computes achievetgt once. With none expected, the
	/// button is enabled and, if autoScroll is set, the panel auto-scrolls after 0.5 s; otherwise
	/// the skip buttons hide. check then runs on every call, including those from achieveComplete
	/// with autoScroll off.
	/// </summary>
	private void checkAchievement(bool autoScroll) //after achievecomplete, star stats auto-scroll
	{
		int jumpcnt = player.GetComponent<playerScript>().getJumpCount();
		int spincnt = player.GetComponent<playerScript>().getSpinKickCount();
		int deflectcnt = player.GetComponent<playerScript>().getDeflectCount();
		
		if(!checkachievetgt)
		{
			checkachievetgt = true;
			achievetgt = achManager.howManyAchieved(jumpcnt, scorenow, 
								 measp1dodgecnt, measp2dodgecnt,
								 biusp1dodgecnt, biusp2dodgecnt,
								 berthasp1dodgecnt, berthasp2dodgecnt,
								 duosp1dodgecnt , duosp2dodgecnt,
								 spincnt, SaveDataManager.data.coinCounter, deflectcnt);

			if(achievetgt <= 0) {
				enableachbutton = true;
				if(autoScroll) {
					Invoke("autoScrollGameover", 0.5f);
				}
			} else {
				uiManager.HideAllAchievementSkipButton();
			}
		}

		achManager.check(jumpcnt, scorenow,
						 measp1dodgecnt, measp2dodgecnt,
						 biusp1dodgecnt, biusp2dodgecnt,
						 berthasp1dodgecnt, berthasp2dodgecnt,
						 duosp1dodgecnt , duosp2dodgecnt,
						 spincnt, SaveDataManager.data.coinCounter, deflectcnt);
	}
	public void zoomCamera(float zoom_arg)
	{
		zoomfactor = zoom_arg;
	}
	
	public void lerpCamera(int x_arg)
	{
		camxpos = x_arg;
	}
	
	public void revivePlayer()
	{
		player.GetComponent<playerScript>().revive();
	}

	/// <summary>
	/// Both paths unpause, reroll randgulali, set the music, unfreeze the fighters, clear
	/// projectiles and reset flags. A fresh run also reapplies the pattern, refills the timer to 7,
	/// revives the player, sends the panel away and zeroes the score. A revive keeps the score and
	/// skips those steps.
	/// </summary>
	public void resetGame()
	{
		UnpauseGame();
		special_time = false;
		normal.TransitionTo(.8f);
		
		GameObject uimanager = GameObject.FindGameObjectWithTag("UImanager");
		// Results are 127, 128 or 0, since a roll of 129 becomes 0.
		randgulali = 127+UnityEngine.Random.Range(0, 3);
		if(randgulali == 129) randgulali = 0;
		
		// Needs at least two AudioSources on this object; the music plays on the second one.
		AudioSource[] audioSources = GetComponents<AudioSource>();
		if(powerupnow == "multiplier")
		{
			audioSources[1].clip = bgm2;
			audioSources[1].Play();
			bgmplaying = 2;
		}else if(bgmplaying == 2)
		{
			audioSources[1].clip = bgm1;
			audioSources[1].Play();
			bgmplaying = 1;
		}

		unfreezeEnemies();
		clearObjects();
		
		enableachbutton = false;
		
		supernow = false;
		gameover = false;
		achievecompletecnt = 0; //reset some counter
		checkachievetgt = false;
		
		islaser = false;
		isBoomerang = false;
		
		segmentcnt = 0;
		
		// A multiplier run starts at speed 1.1 and segment 1, puts both fighters into doom mode
		// and shows the scanline. Otherwise a revive keeps the current projectile speed.
		if (ismultiplier) {
			proj_speed_multiplier = 1.1f;
			segmentcnt = 1;
			
			charleft.GetComponent<enemyBasic>().doomMode();
			charright.GetComponent<enemyBasic>().doomMode();
			
			uimanager.GetComponent<UIManagerScript>().setScanline(true);
		}
		else
		{
			uimanager.GetComponent<UIManagerScript>().setScanline(false);
			if(!reviving)
				proj_speed_multiplier = proj_speed_multiplier_origin;
		}
		
		resetBG();
		randomNPC();
		ingameover = false;
		
		if(reviving)
		{
			reviving = false;
			nullPowerup();
		}
		else
		{
			
			updateBasicHadokenVar();
			
			
			special_time = false;
			specialtimer = 7.0f;

			player.GetComponent<playerScript>().revive();

			// Once the panel has slid off to y -500, resetGameoverPosition parks it at y 1300,
			// ready for the next drop.
			iTween.MoveTo(gameoverholder, iTween.Hash("y", -500 ,"time", 0.35f, "easetype", "linear", "oncomplete", "resetGameoverPosition", "oncompletetarget", gameObject));
			resetScore();
			hasShownGameOverResumePopup = false;
		}
	}
	
	private void resetGameoverPosition() {
		gameoverholder.transform.position = new Vector3(0, 1300, 0);
	}
	
	private void clearObjects()
	{
		GameObject[] projs = GameObject.FindGameObjectsWithTag("Projectile");
		for (int i = 0; i < projs.Length; i++) {
			Destroy(projs[i]);
		}
		
		GameObject[] specialms = GameObject.FindGameObjectsWithTag("Projectile");
		for (int i = 0; i < specialms.Length; i++) {
			Destroy(specialms[i]);
		}
	
	}
	
	/// <summary>
	/// Marks the barrier to be removed when the current special finishes.
	/// </summary>
	public void destroyBarrierAfterThis()
	{
		destroyshieldaftersp = true;
	}
	
	/// <summary>
	/// Unless the run is over or waiting to revive, surviving a special adds 5, which also blinks
	/// nicehud, drops any flagged barrier and unfreezes the fighters. In every case it then speeds
	/// up projectiles, advances the segment and clears special_time so the countdown resumes.
	/// </summary>
	public void specialMoveComplete()
	{
		if(!gameover && !waitsuperrevive)
		{
			addScore(5);

			if (destroyshieldaftersp) {
				destroyshieldaftersp = false;
				player.GetComponent<playerScript>().destroyBarrier();
				nullPowerup();
			}

			unfreezeEnemies();
		}
		resetBG();
		if(waitsuperrevive)
		{
			player.GetComponent<playerScript>().beginReviveSequence();
			nullPowerup();
			waitsuperrevive = false;
		}
		setVoli(false);
		supernow = false;
		addProjMultiplier();
		nextSegment();
		special_time = false;
	}
	
	/// <summary>
	/// Mathf.Lerp clamps its factor to 1. At 60 fps, deltaTime × 25 ≈ 0.42, so each frame covers
	/// about 42% of the remaining gap, and any frame longer than 0.04 s snaps straight to the
	/// target.
	/// </summary>
	private void updateCamera()
	{
		camscript.ZoomFactor = Mathf.Lerp(camscript.ZoomFactor, zoomfactor, Time.deltaTime * 25f);
		cam.transform.position = new Vector3(Mathf.Lerp(cam.transform.position.x, camxpos, Time.deltaTime * 25f), cam.transform.position.y, -10);
	}
	
	public int getRandomChar()
	{
		return pickrandomchar;
	}
	#region Hadoken variant on segmeent
	
	/// <summary>
	/// Segments 0 to 2 use fixed patterns, and segment 2 also rolls pickrandomchar to 0 or 1. From
	/// segment 3 on the pattern cycles by segmentcnt % 3, with a coin flip on remainders 1 and 2;
	/// for example, segment 4 gives remainder 1. The last branch covers every remaining count, so
	/// each segment gets a pattern.
	/// </summary>
	private void updateBasicHadokenVar() {
		if(segmentcnt == 0) {
			charleft.GetComponent<enemyBasic>().changeHadokenVars(0, 10, 1.0f, segmentcnt);
			charright.GetComponent<enemyBasic>().changeHadokenVars(0, 10, 0.8f, segmentcnt);
		}
		else if(segmentcnt == 1) {
			charleft.GetComponent<enemyBasic>().changeHadokenVars(0, 10, 0.8f, segmentcnt);
			charright.GetComponent<enemyBasic>().changeHadokenVars(0, 10, 1.0f, segmentcnt);
		}
		else if(segmentcnt == 2) {
			
			pickrandomchar = UnityEngine.Random.Range(0, 2);
			charleft.GetComponent<enemyBasic>().changeHadokenVars(0, 0, 0.8f, segmentcnt);
			charright.GetComponent<enemyBasic>().changeHadokenVars(0, 0, 0.8f, segmentcnt);
		}
		else if(segmentcnt % 3 == 0) {
			charleft.GetComponent<enemyBasic>().changeHadokenVars(0, 2, 0.8f, segmentcnt);
			charright.GetComponent<enemyBasic>().changeHadokenVars(0, 0, 0.85f, segmentcnt);
		}
		else if(segmentcnt % 3 == 1) {
			int randnumb = UnityEngine.Random.Range(0, 2);
			if(randnumb == 0)
			{
				charleft.GetComponent<enemyBasic>().changeHadokenVars(2, 2, 0.9f, segmentcnt);
				charright.GetComponent<enemyBasic>().changeHadokenVars(0, 0, 0.8f, segmentcnt);
			}
			else
			{
				charleft.GetComponent<enemyBasic>().changeHadokenVars(0, 5, 0.7f, segmentcnt);
				charright.GetComponent<enemyBasic>().changeHadokenVars(1, 3, 0.7f, segmentcnt);
			}
			
		}
		else if(segmentcnt % 3 == 2) {
			int randnumb = UnityEngine.Random.Range(0, 2);
			if(randnumb == 0)
			{
				charleft.GetComponent<enemyBasic>().changeHadokenVars(1, 5, 0.7f, segmentcnt);
				charright.GetComponent<enemyBasic>().changeHadokenVars(0, 0, 0.8f, segmentcnt);
			}
			else
			{
				charleft.GetComponent<enemyBasic>().changeHadokenVars(0, 0, 0.75f, segmentcnt);
				charright.GetComponent<enemyBasic>().changeHadokenVars(0, 0, 0.75f, segmentcnt);
			}
		}
	}
	
	private void nextSegment()
	{
		segmentcnt ++;
		updateBasicHadokenVar();
	}
	
	public int getCurrentSegment()
	{
		return segmentcnt;
	}
	#endregion Hadoken variant on segmeent
	
	public bool isSpecial() {
		return special_time;
	}
	
	
	#region Camera shake
	/// <summary>
	/// The four ticks, 0.1 s apart, set camera y to -24, 0, -8 and 0, and the fourth tick cancels
	/// the repeat. x is forced to 0, and updateCamera then eases it back toward its target.
	/// </summary>
	public void beginShakeVertical()
	{
		shakecnt = 0;
		InvokeRepeating("shakeVertical", 0.02f, 0.1f);
	}
	/// <summary>
	/// The weak version's ticks give y -10, 0, 0 and 0, so only the first tick moves the camera.
	/// </summary>
	public void beginShakeWeak()
	{
		shakecnt = 0;
		InvokeRepeating("shakeVerticalWeak", 0.02f, 0.1f);
	}
	
	public void shakeVerticalWeak()
	{
		if(shakecnt % 2 == 0)
			cam.transform.position = new Vector3(0, -10f+shakecnt*5f, -10);
		else
			cam.transform.position = new Vector3(0, 0, -10);
		
		shakecnt ++;
		if(shakecnt > 3)
			CancelInvoke("shakeVerticalWeak");
	}
	
		public void shakeVertical()
	{
		if(shakecnt % 2 == 0)
			cam.transform.position = new Vector3(0, -24f+shakecnt*8f, -10);
		else
			cam.transform.position = new Vector3(0, 0, -10);
		
		shakecnt ++;
		if(shakecnt > 3)
			CancelInvoke("shakeVertical");
	}
	#endregion Camera shake
	
	public bool isSuperMove()
	{
		return supernow;
	}
	
	#region Pause
	public bool GameIsPaused
	{
		get
		{
			return game_pause;
		}
	}

	/// <summary>
	/// Only sets a flag. It halts the special countdown and keeps chooseEnemyToSpecial from
	/// starting a move; Time.timeScale is not changed.
	/// </summary>
	public void PauseGame() {
		game_pause = true;
	}
	
	public void UnpauseGame() {
		game_pause = false;
	}
	#endregion Pause
	

	void Update() {
		
		// While the tutorial is on, each tap advances it one step.
		if (tutorialon && Input.GetMouseButtonDown(0)) {
			GameObject uimanager = GameObject.FindGameObjectWithTag("UImanager");
			UIManagerScript uijs = uimanager.GetComponent<UIManagerScript>();
			uijs.nextTutor();
		}
		//if game is not over, and the game has started, and player is not death
		if (!gameover && game_start && !player.GetComponent<playerScript>().isDeath() && !game_pause && !special_time) {
			specialtimer -= Time.deltaTime;

			// When the countdown runs out, both fighters freeze and a special is chosen 1.5 s
			// later. The timer is refilled now but stays still until special_time clears.
			if (specialtimer <= 0) {
				special_time = true;
				specialtimer = 7.0f;
				freezeEnemies();
				Invoke("chooseEnemyToSpecial", 1.5f);
				initResetCameraTimer();
			}
		}
		
		if(scoreshaking)
		{
			shakeScoreTxt();
			
			scoreshakecnt -= Time.deltaTime;
			if(scoreshakecnt <= 0)
			{
				scoreshaking = false;
				resetScoreTxtFormat();
			}
		}
		
		if (game_start) {
			updateCamera();
		}

		if(Input.GetMouseButtonDown(0) && oncredits) {
			hideCredits();
		}

		// Runs the newest back action without removing it, so each action must pop itself, as
		// hideCredits does.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			int count = backKeyActionList.Count;
			if(count > 0)
			{
				Action action = backKeyActionList[count - 1];
				action();
			}
		}
	}
	
	private List< Action > backKeyActionList = new List<Action>();

	/// <summary>
	/// Passing reset as true drops every earlier action first, so only this one stays on the stack.
	/// </summary>
	public void AddBackKeyAction(Action action, bool reset = false)
	{
		if(reset)
		{
			ResetBackKeyActionList();
		}
		backKeyActionList.Add(action);
	}

	public void ResetBackKeyActionList()
	{
		backKeyActionList = new List<Action>();
	}

	public void RemoveLastBackKeyAction()
	{
		int count = backKeyActionList.Count;
		if(count > 0)
		{
			backKeyActionList.RemoveAt(count - 1);
		}
	}

	/// <summary>
	/// Unlocked either in the save data or once the rank reaches the Library threshold.
	/// </summary>
	public bool CheckIfCharacterCebolUnlocked()
	{
		return SaveDataManager.data.CheckIfCharacterUnlocked(CharacterType.cebol) || getRank() >= Library.rank_to_unlock_cebol;
	}

	public bool CheckIfCharacterBerthaUnlocked()
	{
		return SaveDataManager.data.CheckIfCharacterUnlocked(CharacterType.bertha) || getRank() >= Library.rank_to_unlock_bertha;
	}

	/// <summary>
	/// The dark layer slides in over 0.3 s and calls ResetScene when it finishes, while the music
	/// fades over the same time.
	/// </summary>
	public void BackToTitleFromInGame()
	{
		float fadeDuration = 0.3f;
		uiManager.darkLayer.ShowSlideY(500, 0, fadeDuration, ResetScene);
		FadeOutBGM(fadeDuration);
	}

	void FadeOutBGM(float fadeDuration)
	{
		StartCoroutine(DoFadeOutBGM(fadeDuration));
	}

	/// <summary>
	/// Each frame removes startVolume × dt / duration. For example, from volume 1 over 0.3 s at 60
	/// fps, that is about 0.056 per frame, reaching 0 in about 18 frames. A source already at 0
	/// skips the loop, and the volume is not restored here.
	/// </summary>
	IEnumerator DoFadeOutBGM(float fadeDuration)
	{
		AudioSource audioSource = GetComponents<AudioSource>()[1];
		float startVolume = audioSource.volume;

		while (audioSource.volume > 0)
		{
			audioSource.volume -= startVolume * Time.deltaTime / fadeDuration;
			yield return null;
		}
	}

	/// <summary>
	/// Sets the Library flag, then reloads the active scene by name, which rebuilds this controller
	/// and its state.
	/// </summary>
	void ResetScene()
	{
		Library.hasResetGame = true;
		UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
	}
}
