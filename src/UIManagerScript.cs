/*
 * Drives the game's Unity UI: the title buttons, the shop confirmation popup, the mission
 * (achievement) panel with its star and rank-up animations, the mute toggles, the tutorial pages
 * and screenshot sharing. Init must run first, because it looks up the tagged scene objects and
 * the GameControllerScript that almost every other method calls into. Mission completion runs as a
 * timed chain built on Invoke and InvokeRepeating: the box flashes, stars fill, an optional
 * rank-up blink plays, a reward popup shows, and finally GameControllerScript.achieveComplete
 * moves on. Popups and panels push a close action onto the controller's back-key list when opened
 * and remove it when closed, so opens and closes must stay paired. Purchases check and deduct
 * coins through the controller and are persisted through SaveDataManager.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using DG.Tweening;
using UnityEngine.Analytics;

public class UIManagerScript : MonoBehaviour {
	public Sprite sfxon, sfxoff, bgmon, bgmoff;
	public GameObject rewardButtonHolder;

	GameObject gamecontroller;
	GameControllerScript gamecontrollerScript;
	GameObject scoreui;
	GameObject[] buttonshud;
	GameObject credits;
	public GameObject scanline;
	public Sprite [] cutinsprite;
	public GameObject bg1, bg2;

    public GameObject blackscreen;
    public GameObject achievement_window;
    public Button achievement_backBtn;

    public GameObject[] achievement_text_current;
    public GameObject[] achievement_check;
    public GameObject[] achievement_box;
    public GameObject[] achievement_box_yellow;
    public GameObject[] achievement_star;
    public GameObject[] achievement_staranim;
    public GameObject[] achievement_star2;

    public Button[] achievement_skipBtn;

    public GameObject rankText;
    public GameObject[] achievement_headerobj;
    public Sprite[] check_img;
	/// <summary>
	/// Holds which view the game-over holder shows: "achievement" (mission list at y 300) or
	/// "gameover" (holder at y 0). closeAchievement toggles it and picks achievement_back_img[0] or
	/// [1] to match.
	/// </summary>
	string gameover_state="achievement";
    public Sprite [] achievement_back_img;
    public UIShopPopup shopPopup;
    public Sprite[] powerup_img;
    public GameObject achievement_ingame;
    public GameObject achievement_ingame_text;

    public GameObject popup;
	public GameObject tutorial;
	public Sprite [] tutorial_img;
	public GameObject cutinleft, cutinright;
	/// <summary>
	/// Index of the tutorial page on screen; nextTutor advances it and starts the game once it
	/// passes 3.
	/// </summary>
	int tutoridx;

	public GameObject achheader;
	public GameObject starheader;
    /// <summary>
    /// boxflashidx is the mission level (0 to 2) being celebrated, and it also sets how many stars
    /// that mission awards (level + 1). boxflashcnt counts flashAchievement ticks.
    /// </summary>
    int boxflashidx, boxflashcnt;
    /// <summary>
    /// Frame counter shared by rankStarAnimation and blinkStarRankUp; each resets it to 0 before
    /// starting its InvokeRepeating.
    /// </summary>
    int rankstaranimcnt;
    string powerup_selected;

    public AudioClip clickSound, buzzerSound, positiveSound, transitionSound, gongSound, rankupSound;
    public GameObject rewardText;
    public Image coinSprite;

    public RectTransform titleScreen;
    public UIGlobalShareScript uiGlobalShare;
    public Button titleShopButton, titleMissionButton, titleAchievementButton, titleLeaderboardButton;
    public UIShopManager shopManager;
    public UIShopGemManager shopGemManager;
    public UIGameOverResumePopUpScript gameOverResumePopup;
    public DarkLayerController darkLayer;
    public UIDailyBonusManager uiDailyBonusManager;

    public Image gameOverNewHighscoreImage;

    /// <summary>
    /// Context stored by ShowShopPopup and read when OK is pressed, so the OK handler knows what is
    /// being bought and at what cost.
    /// </summary>
    UIShopPopupType shopPopupType;
    int shopPopupItemCost;
    string shopPopupItemName;

    /// <summary>
    /// Set while captureScreenshot runs, so shareScreenshot does not start a second capture.
    /// </summary>
    bool isProcessing = false;
    /// <summary>
    /// startX and startY are fractions of the screen size that give the capture rectangle's
    /// lower-left corner. valueX and valueY give its width and height in ten-thousandths of the
    /// screen, so 10000 means full size.
    /// </summary>
    public float startX;
    public float startY;
    public int valueX = 10000;
    public int valueY = 10000;

    /// <summary>
    /// Looks up tagged scene objects and initialises the child managers; call it before any other
    /// method here, since they rely on these references. The daily bonus is only offered once the
    /// save shows at least one play and the bonus manager reports that a reward is due.
    /// </summary>
    public void Init() {
        gamecontroller = GameObject.FindGameObjectWithTag ("GameController");
        gamecontrollerScript = gamecontroller.GetComponent<GameControllerScript>();
        scoreui = GameObject.FindGameObjectWithTag ("ScoreUI");
        buttonshud = GameObject.FindGameObjectsWithTag("buttonHUD");
        credits = GameObject.FindGameObjectWithTag("Credits");        
        cutinleft = GameObject.FindGameObjectWithTag("cutin");
        cutinright = GameObject.FindGameObjectWithTag("cutin2");
        // Copies i into achievementlevel so each of the three skip buttons captures its own level
        // (0, 1, 2); a lambda capturing i directly would share the single loop variable and see 3.
        // The level travels as the popup's item name and is parsed back in shopPopupOkButtonDown,
        // at a cost of 50 coins.
        for(int i=0; i<3; i++) {
            int achievementlevel = i;
            achievement_skipBtn[i].onClick.AddListener(() => {
                PlaySound("click");
                ShowShopPopup(UIShopPopupType.achievement, 50, achievementlevel+"", "Skip achievement?", string.Empty, false, true);
            });
        }
        shopManager.Init(CloseShop);
        shopGemManager.Init();
        uiDailyBonusManager.Init();
        darkLayer.Init();
        if(SaveDataManager.data.playCounter > 0) {
            if(uiDailyBonusManager.CheckCanGetReward()) {
                uiDailyBonusManager.Open();
            }
        }
        UpdateMuteBGMBtn();
        UpdateMuteSFXBtn();
    }

    /// <summary>
    /// Redraws the rank stars already earned (rankStarIndex of them) before starting the run, then
    /// places the mission panel relative to screen height.
    /// </summary>
    public void StartGameButtonDown() {
        for(int i=0; i< SaveDataManager.data.rankStarIndex; i++) {
            achievement_star[i].SetActive(true);
            achievement_star[i].GetComponent<Image>().color= new Color(255,255,255);            
        }
        gamecontrollerScript.startGame ();
        if (!gamecontrollerScript.getMuteSFX())
        {
            AudioSource soundEFX = GetComponent<AudioSource>();
            soundEFX.Play();
        }

        shopManager.gameObject.SetActive(false);
        credits.SetActive(false);
        // The % and / operators bind left to right, so this is -30 - (pixelHeight % 360) / 7 in
        // integer math. For a 1920-pixel-high camera, 1920 % 360 = 120 and 120 / 7 = 17, giving y
        // = -47.
        achievement_window.GetComponent<RectTransform>().localPosition = new Vector2(0,-30 -Camera.main.pixelHeight % 360/7);
	}


	/// <summary>
	/// Putting gameover_state back to "achievement" and the back button to sprite 0 makes the next
	/// game over open on the mission view again. ResetBackKeyActionList drops any back-key actions
	/// left over from the last run.
	/// </summary>
	public void RetryGameButtonDown() {
        PlaySound("gong");
        gameover_state = "achievement";
        gamecontrollerScript.resetGame ();
        achievement_backBtn.GetComponent<Image>().sprite = achievement_back_img[0];
		gamecontrollerScript.PrepareNewGame();
        gamecontrollerScript.ResetBackKeyActionList();
    }

	public void BackToMenuButtonDown() {
        PlaySound("click");
        gamecontrollerScript.BackToTitleFromInGame();
	}




	/// <summary>
	/// When the player is not signed in, this only starts authentication; the leaderboard appears
	/// on a later tap, once Social.localUser.authenticated is true.
	/// </summary>
	public void ClickLeaderboard () {
        if (Social.localUser.authenticated)
        {
            Social.ShowLeaderboardUI();
        }
        else
        {
            gamecontrollerScript.authPlayer();
        }
    }

    /// <summary>
    /// Same sign-in rule as ClickLeaderboard, for the achievements screen.
    /// </summary>
    public void ClickGPlayAchiv()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();
        }
        else
        {
            gamecontrollerScript.authPlayer();
        }
    }
    public void clickRewardAds() {
		gamecontrollerScript.adManager.ShowAd();
	}

    /// <summary>
    /// Slides the in-game mission banner into view, then schedules hideAchievementIngame after 1.5
    /// s. That method slides the banner out and, 0.4 s later, asks the controller for the next
    /// queued banner, so banners play one after another.
    /// </summary>
    public void tweenAchievementIngame()
    {
        int calc;
        // On screens whose height leaves a remainder over 100 when divided by 360, the target sits
        // lower. With pixelHeight 1920: 1920 % 360 = 120 > 100, 1920 / 2 % 180 = 60, max(60, 50) =
        // 60, so calc = -215; otherwise calc stays -155.
        if (Camera.main.pixelHeight % 360 > 100)
        {
            calc = -155 - Mathf.Max(Camera.main.pixelHeight / 2 % 180, 50);
        }
        else
        {
            calc = -155;
        }
        achievement_ingame.transform.DOMoveY(calc, 0.3f);
        Invoke("hideAchievementIngame", 1.5f);
    }

    public void hideAchievementIngame()
    {
        achievement_ingame.transform.DOMoveY(-280, 0.4f);
        // Waits out the 0.4 s slide before asking for the next banner, so two banners never
        // overlap.
        Invoke("checkNextAchivIngame", 0.4f);
    }

    void checkNextAchivIngame()
    {
        gamecontroller.GetComponent<GameControllerScript>().checkNextTweenAchiv();
    }

    /// <summary>
    /// Plays one of the named clips as a one-shot on this object's AudioSource unless SFX is muted;
    /// a name not listed here plays nothing. The rank-up clip uses volume scale 2 and the others
    /// use 1.
    /// </summary>
    public void PlaySound(string what) {
		if (!gamecontrollerScript.getMuteSFX()) {
			AudioSource soundEFX = GetComponent<AudioSource>();
			if(what == "click") {
                Debug.Log("from");
                soundEFX.PlayOneShot (clickSound, 1);

			} else if (what == "positive"){
				soundEFX.PlayOneShot (positiveSound, 1);
			} else if(what == "negative") {
				soundEFX.PlayOneShot (buzzerSound, 1);
			} else if(what == "transition") {
                soundEFX.PlayOneShot(transitionSound,1);
            } else if (what == "gong")
            {
				soundEFX.PlayOneShot (gongSound, 1);
            } else if (what == "rankup")
            {
				soundEFX.PlayOneShot (rankupSound, 2);
            }
		}
	}

    public GameObject[] getAchievementTxt()
    {
        return achievement_text_current;
    }

    /// <summary>
    /// Opens the shared confirmation popup and stores the type, cost and item name in fields for
    /// shopPopupOkButtonDown. When desc2 is empty, the price line shows the cost and the "or" text
    /// is hidden; otherwise desc2 is shown along with the "or" text. hideShopPopUp is pushed as a
    /// back-key action and is removed again by hideShopPopUp itself.
    /// </summary>
    public void ShowShopPopup(UIShopPopupType shopPopupType, int cost = 0, string itemName = "", string desc = "", string desc2 = "", bool showCoinSpriteShop = false, bool showOkButton=false) {
        this.shopPopupType = shopPopupType;
        shopPopupItemCost = cost;
        shopPopupItemName = itemName;
        shopPopup.gameObject.SetActive(true);
        shopPopup.okButton.gameObject.SetActive(showOkButton);
        shopPopup.descText.text = desc;
        if (desc2 == string.Empty) {
            shopPopup.priceText.text = cost.ToString();
            shopPopup.orText.gameObject.SetActive(false);
        }
        else {
            shopPopup.priceText.text = desc2;
            shopPopup.orText.gameObject.SetActive(true);
        }
        // Rebuilds the coin container's layout now, so its size fits the new price text in this
        // frame rather than after the next layout pass.
        LayoutRebuilder.ForceRebuildLayoutImmediate(shopPopup.coinContainer);
        GameControllerScript.Instance.updateCoin();

        gamecontrollerScript.AddBackKeyAction(hideShopPopUp, false);
    }

    /// <summary>
    /// Completes the purchase the popup was opened for. Each branch checks the coin balance against
    /// the stored cost. On success it logs an analytics event, deducts the coins, applies the
    /// unlock, closes the popup and plays the positive sound; otherwise it shows the
    /// not-enough-coins message, which links into the gem shop.
    /// </summary>
    public void shopPopupOkButtonDown() {
        if (shopPopupType == UIShopPopupType.character) {
            if (gamecontrollerScript.getCoin() >= shopPopupItemCost) {                
                Analytics.CustomEvent("useGem", new Dictionary<string, object>
                {
                  { "item", "unlockCharacter_"+shopPopupItemName}
                });
                gamecontrollerScript.addCoin(-shopPopupItemCost);

                if(shopPopupItemName == "bertha") {
                    SaveDataManager.data.UnlockCharacter(CharacterType.bertha);
                } else if(shopPopupItemName == "cebol") {
                    SaveDataManager.data.UnlockCharacter(CharacterType.cebol);
                }
                shopManager.uiShopCharacterManager.UpdateCharacterLeftButtonSprite();
                shopManager.uiShopCharacterManager.UpdateCharacterRightButtonSprite();
                hideShopPopUp();
                PlaySound("positive");
            }
            else {
                shopPopup.ShowCoinNotEnough(shopGemManager.Open);
            }
        } else if(shopPopupType == UIShopPopupType.powerup) {
            // The powerup comes from the shop's current selection, not from shopPopupItemName.
            PowerupType selectedPowerupType = (PowerupType)shopManager.uiShopPowerupAndBackgroundManager.selectedPowerupType;

            // A powerup can only be bought while getCurentPowerup returns null, even when there
            // are enough coins.
            if (gamecontrollerScript.getCoin() >= shopPopupItemCost && gamecontrollerScript.getCurentPowerup() == null) {
                // The event label is decided before the state below is set to bought, so it can
                // still tell a first unlock (locked) from a repeat purchase.
                Analytics.CustomEvent("useGem", new Dictionary<string, object>
                {
                  { "item", (SaveDataManager.data.powerupStateDict[selectedPowerupType] == PowerupState.locked ? "unlockPowerup_"+selectedPowerupType.ToString() : "buyPowerup_"+selectedPowerupType.ToString())}
                });
                gamecontrollerScript.addCoin(-shopPopupItemCost);
                SaveDataManager.data.powerupStateDict[selectedPowerupType] = PowerupState.bought;
                SaveDataManager.data.selectedPowerup = (int)selectedPowerupType;
                hideShopPopUp();
                shopManager.uiShopPowerupAndBackgroundManager.RefreshPowerupButtons();
                PlaySound("positive");
            }
            else {
                shopPopup.ShowCoinNotEnough(shopGemManager.Open);
            }
        } else if(shopPopupType == UIShopPopupType.achievement) {
            if (gamecontrollerScript.getCoin() >= shopPopupItemCost) {
                achievementManager achMngr = gamecontrollerScript.getachManager();
                // shopPopupItemName holds the level set by the skip buttons in Init ("0" to "2").
                // It indexes achievementIndexList to find which mission sits at that level.
                int achLevel = int.Parse(shopPopupItemName);
                achievementScript achScript = achMngr.getAchievementScript(SaveDataManager.data.achievementIndexList[achLevel]);
                
                Analytics.CustomEvent("useGem", new Dictionary<string, object>
                {
                  { "item", "skipMission_"+achScript.getAchievementID() +"_"+achScript.getText()}
                });
                gamecontrollerScript.addCoin(-shopPopupItemCost);
                
                achMngr.SkipAchievement(achLevel);
                hideShopPopUp();
                PlaySound("positive");
            }
            else {
                shopPopup.ShowCoinNotEnough(shopGemManager.Open);
            }
        } else if(shopPopupType == UIShopPopupType.bg) {
            if (gamecontrollerScript.getCoin() >= shopPopupItemCost) {
                Analytics.CustomEvent("useGem", new Dictionary<string, object>
                {
                  { "item", "unlockBG_"+shopManager.uiShopPowerupAndBackgroundManager.selectedBackgroundType}
                });
                gamecontrollerScript.addCoin(-shopPopupItemCost);

                SaveDataManager.data.backgroundAvaibilityDict[shopManager.uiShopPowerupAndBackgroundManager.selectedBackgroundType] = BackgroundAvaibilityState.unlocked;
                shopManager.uiShopPowerupAndBackgroundManager.RefreshBackgroundButtons();
                hideShopPopUp();
                PlaySound("positive");
            }
            else {
                shopPopup.ShowCoinNotEnough(shopGemManager.Open);
            }
        }
        // Saves on every path, including when the purchase was refused.
        SaveDataManager.Save();
    }

    /// <summary>
    /// Moves the game-over holder to y 0 and switches the state to "gameover", without the
    /// achievement-done check that closeAchievement makes.
    /// </summary>
    public void autoCloseAchievement() {
        PlaySound("transition");
        GameObject gameoverholder = GameObject.FindGameObjectWithTag("GameOver");
        iTween.MoveTo(gameoverholder, iTween.Hash("y", 0, "time", 0.5f, "easetype", "linear"));

        gameover_state = "gameover";
        achievement_backBtn.GetComponent<Image>().sprite = achievement_back_img[1];
        gamecontroller.GetComponent<GameControllerScript>().resetSPcounter();
    }
    
    /// <summary>
    /// Handles the mission panel's back button. On the title screen it slides the holder off to y
    /// 810 and pops the back-key action that TitleMissionButtonDown pushed. During a game it does
    /// nothing until the controller reports the achievement process done, then toggles between the
    /// mission view and the game-over view.
    /// </summary>
    public void closeAchievement() { 
		GameObject gameoverholder = GameObject.FindGameObjectWithTag("GameOver");
        PlaySound("click");
        if (gamecontrollerScript.isTitleScreen) {
            iTween.MoveTo(gameoverholder, iTween.Hash("y", 810, "time", 0.2f, "easetype", "linear"));
            gamecontrollerScript.RemoveLastBackKeyAction();
        }
        else {
            if (gamecontrollerScript.isAchieveProcessDone()) {
                PlaySound("transition");
                if (gameover_state == "achievement") {
                    gameover_state = "gameover";
                    achievement_backBtn.image.sprite = achievement_back_img[1];

                    iTween.MoveTo(gameoverholder, iTween.Hash("y", 0, "time", 0.5f, "easetype", "linear"));
                    gamecontrollerScript.RemoveLastBackKeyAction();
                }
                else {
                    // Returning to the mission view pushes this method again as the back-key
                    // action, so the back key leaves the view the same way; the branch above pops
                    // it.
                    gameover_state = "achievement";
                    achievement_backBtn.image.GetComponent<Image>().sprite = achievement_back_img[0];
                    iTween.MoveTo(gameoverholder, iTween.Hash("y", 300, "time", 0.5f, "easetype", "linear"));
                    gamecontrollerScript.AddBackKeyAction(closeAchievement, false);
                }
                gamecontroller.GetComponent<GameControllerScript>().resetSPcounter();
            }
        }
	}   
    
	/// <summary>
	/// Shows the popup with the dark screen behind it. The popup starts at local y 500, slides to 0
	/// in 0.5 s, then bounces to 20 and back over the next 0.1 s. Headers 0 to 2 are shown and
	/// header 3 is hidden, the reverse of what upRank sets.
	/// </summary>
	public void prepareShowPopup() {
        popup.SetActive(true);
        blackscreen.SetActive(true);
		popup.transform.localPosition = new Vector2 (0, 500);
		iTween.MoveTo (popup, iTween.Hash ("y", 0, "time", 0.5f, "easetype", "linear"));
		iTween.MoveTo (popup, iTween.Hash ("y", 20, "time", 0.05f, "delay", 0.5f, "easetype", "linear"));
		iTween.MoveTo (popup, iTween.Hash ("y", 0, "time", 0.05f, "delay", 0.55f, "easetype", "linear"));

		achievement_headerobj [0].SetActive(true);
		achievement_headerobj [1].SetActive(true);
		achievement_headerobj [2].SetActive(true);
		achievement_headerobj [3].SetActive(false);

    }
    
	/// <summary>
	/// Rank-up path: fills in the reward for the new rank, then after 0.5 s slideOutPopup resets
	/// the stars and starts the delayed exit, which ends in closePopup.
	/// </summary>
	public void showPopup() {
        prepareShowPopup();

		giveUpRankReward ();
		Invoke ("slideOutPopup", 0.5f);		
	}
    
    /// <summary>
    /// Uses the same popup for other rewards: it shows the given text, font size and optional coin
    /// icon, then closes without touching the stars or the achievement flow.
    /// </summary>
    public void showPopupNonAchievement(string rewardDesc, int fontSize = 130, bool enabledCoinSprite = true) {
        prepareShowPopup();

        rewardText.GetComponent<Text>().text = rewardDesc;
        rewardText.GetComponent<Text>().fontSize = fontSize;
        coinSprite.gameObject.SetActive(enabledCoinSprite);
        Invoke("slideOutPopupNonAchievement", 0.5f);
    }
    
    /// <summary>
    /// Chooses the reward text by the rank just reached. Even ranks 2 to 12 grant coins (10, 20,
    /// 30, 40, 55, 60) and show the amount at size 130 with the coin icon; the other ranks checked
    /// only show an unlock message at size 75. The checks are separate ifs rather than else-ifs,
    /// and a rank matching none of them leaves the previous text in place.
    /// </summary>
    void giveUpRankReward() {
		int getCurRank = gamecontroller.GetComponent<GameControllerScript>().getRank ();
        rewardText.GetComponent<Text>().fontSize = 75;
        if (getCurRank == 2) {
            rewardText.GetComponent<Text>().text = "10";
            rewardText.GetComponent<Text>().fontSize = 130;
            coinSprite.gameObject.SetActive(true);
            gamecontroller.GetComponent<GameControllerScript>().addCoin(10);
        }

        if (getCurRank == 3)
        {
            rewardText.GetComponent<Text>().text = "Barrier power-up unlocked!";
            coinSprite.gameObject.SetActive(false);
        }
        if (getCurRank == 4)
        {
            rewardText.GetComponent<Text>().text = "20";
            coinSprite.gameObject.SetActive(true);
            rewardText.GetComponent<Text>().fontSize = 130;

            gamecontroller.GetComponent<GameControllerScript>().addCoin(20);
        }
        if (getCurRank == 5)
        {
            rewardText.GetComponent<Text>().text = "Multiplier power-up unlocked!";
            coinSprite.gameObject.SetActive(false);
        }
        if (getCurRank == 6)
        {
            rewardText.GetComponent<Text>().text = "30";
            coinSprite.gameObject.SetActive(true);
            rewardText.GetComponent<Text>().fontSize = 130;            

            gamecontroller.GetComponent<GameControllerScript>().addCoin(30);

        }
        if (getCurRank == Library.rank_to_unlock_bertha)
        {
            rewardText.GetComponent<Text>().text = "New fighter unlocked!";
            coinSprite.gameObject.SetActive(false);
        }
        if (getCurRank == 8)
        {
            rewardText.GetComponent<Text>().text = "40";
            coinSprite.gameObject.SetActive(true);
            rewardText.GetComponent<Text>().fontSize = 130;

            gamecontroller.GetComponent<GameControllerScript>().addCoin(40);
        }
        if (getCurRank == Library.rank_to_unlock_cebol)
        {
            rewardText.GetComponent<Text>().text = "New fighter unlocked!";
            coinSprite.gameObject.SetActive(false);
        }
        if (getCurRank == 10)
        {
            rewardText.GetComponent<Text>().text = "55";
            coinSprite.gameObject.SetActive(true);
            rewardText.GetComponent<Text>().fontSize = 130;            

            gamecontroller.GetComponent<GameControllerScript>().addCoin(55);
        }
        if (getCurRank == Library.rank_to_unlock_bg) {
            rewardText.GetComponent<Text>().text = "New Background Unlocked!";
            coinSprite.gameObject.SetActive(false);
        }
        if (getCurRank == 12)
        {
            rewardText.GetComponent<Text>().text = "60";
            coinSprite.gameObject.SetActive(true);
            rewardText.GetComponent<Text>().fontSize = 130;

            gamecontroller.GetComponent<GameControllerScript>().addCoin(60);
        }
        if (getCurRank == 13)	
        {
            rewardText.GetComponent<Text>().text = "Reviver power-up unlocked!";
            coinSprite.gameObject.SetActive(false);
        }
	}
    
	/// <summary>
	/// Keeps the popup on screen for 2 s, then slides it to y -400 over 0.3 s and calls
	/// closePopupNonAchievement on this object.
	/// </summary>
	void slideOutPopupNonAchievement() {
        iTween.MoveTo(popup, iTween.Hash("y", -400, "time", 0.3f, "delay", 2.0f, "easetype", "linear", "oncomplete", "closePopupNonAchievement", "oncompletetarget", gameObject));
	}
    
	public void closePopupNonAchievement() {
        popup.SetActive(false);
        blackscreen.SetActive(false);
	}

    /// <summary>
    /// Resets the rank stars to the leftover count before the popup leaves, then slides the popup
    /// out after 2 s; closePopup runs when the slide completes.
    /// </summary>
    void slideOutPopup()
    {
        setToRemainderStars();
        iTween.MoveTo(popup, iTween.Hash("y", -400, "time", 0.3f, "delay", 2.0f, "easetype", "linear", "oncomplete", "closePopup", "oncompletetarget", gameObject));
    }

    /// <summary>
    /// Stars carry over past a rank-up. With 7 stars collected, 7 % 5 = 2, so two stars are shown,
    /// rankStarIndex is saved as 2 and the controller's count is set back to 2.
    /// </summary>
    void setToRemainderStars()
    {
        int remainder = gamecontroller.GetComponent<GameControllerScript>().getStarQty() % 5;
        showRemainderStar(remainder);

        SaveDataManager.data.rankStarIndex = remainder;
        SaveDataManager.Save();

        gamecontroller.GetComponent<GameControllerScript>().resetStarCntToRemainder(remainder);
    }

    /// <summary>
    /// Closes the popup and hands control back to the controller so the next mission step can run.
    /// </summary>
    public void closePopup()
    {
        popup.SetActive(false);
        blackscreen.SetActive(false);

        gamecontroller.GetComponent<GameControllerScript>().achieveComplete();
    }

	/// <summary>
	/// Slides the object tagged "Achievement" to y 0 over 1.25 s, using iTween's default easing.
	/// </summary>
	public void clickAchievement() {
		GameObject achievement = GameObject.FindGameObjectWithTag ("Achievement");
		iTween.MoveTo (achievement, iTween.Hash ("y", 0, "time", 1.25f));
	}

    /// <summary>
    /// Plays the click, then shares a fresh screenshot with the given text through
    /// ShareScreenshotWithText.
    /// </summary>
    public void clickShare()
    {
        PlaySound("click");
        ShareScreenshotWithText("https://twitter.com/");
    }

    public void shareScreenshot()
    {
        if (!isProcessing)
        {
            StartCoroutine(captureScreenshot());
        }
    }

    /// <summary>
    /// Captures part of the screen to a timestamped PNG in persistentDataPath. Outside the editor,
    /// it then hands the file to Android's share sheet through an ACTION_SEND intent.
    /// </summary>
    public IEnumerator captureScreenshot()
    {
        isProcessing = true;
        {
            // ReadPixels must run after rendering finishes, so the coroutine waits for the end of
            // the frame first.
            yield return new WaitForEndOfFrame();

            // The size is scaled by valueX and valueY in ten-thousandths: on a 1080-wide screen
            // with valueX 5000, the texture is 1080 * 5000 / 10000 = 540 pixels wide. Multiplying
            // before dividing keeps the integer fraction from being lost.
            Texture2D screenTexture = new Texture2D(Screen.width * valueX / 10000, Screen.height * valueY / 10000, TextureFormat.RGB24, true);
            screenTexture.ReadPixels(new Rect(Screen.width * startX, Screen.height * startY, Screen.width * valueX / 10000, Screen.height * valueY / 10000), 0, 0);
            screenTexture.Apply();

            byte[] dataToSave = screenTexture.EncodeToPNG();
            // The texture is no longer needed once encoded, so it is destroyed right away.
            Destroy(screenTexture);
            string destination = System.IO.Path.Combine(Application.persistentDataPath, System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");
            System.IO.File.WriteAllBytes(destination, dataToSave);

            // The editor has no Android activity to start, so the intent is only built on a
            // device.
            if (!Application.isEditor)
            {
                //block of code to open image and text in another app
                AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
                AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
                intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

                AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
                AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + destination);
                intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
                intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "EXTRA_TEXT Download the game on play store at ");
                intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "EXTRA_SUBJECT");
                intentObject.Call<AndroidJavaObject>("setType", "image/png");

                AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
                currentActivity.Call("startActivity", intentObject);
            }

            // Cleared only after the intent is sent, which allows the next capture.
            isProcessing = false;
            yield return null;
        }
    }

	/// <summary>
	/// Starts the mission-complete sequence for level idx: the yellow box blinks every 0.05 s, then
	/// the stars are added.
	/// </summary>
	public void beginAchievementFlashing(int idx) {
        boxflashidx = idx;  
        boxflashcnt = 0;
        PlaySound("positive");
        InvokeRepeating("flashAchievement", 0, 0.05f);
    }

    /// <summary>
    /// Even ticks hide the yellow box and odd ticks show it. After the eighth tick (cnt 7, box
    /// shown) the counter reaches 8, the repeat is cancelled and star adding starts 0.15 s later,
    /// so the box ends up lit.
    /// </summary>
    void flashAchievement()
    {
        if (boxflashcnt % 2 == 0)
        {
            achievement_box_yellow[boxflashidx].SetActive(false);
        }
        else
        {
            achievement_box_yellow[boxflashidx].SetActive(true);
        }
        boxflashcnt++;
        if (boxflashcnt > 7)
        {
            Invoke("startAddingStar", 0.15f);
            CancelInvoke("flashAchievement");
        }
    }

    void startAddingStar()
    {
        showStar(boxflashidx + 1, boxflashidx);
    }

    /// <summary>
    /// Starts the star animation; how many stars to add is read from boxflashidx inside
    /// rankStarAnimation.
    /// </summary>
    public void showStar(int qty, int idxbegin) {
        animateRankStar();
    }
    void animateRankStar()
    {
        rankstaranimcnt = 0;
        InvokeRepeating("rankStarAnimation", 0, 0.05f);
    }
    /// <summary>
    /// Runs every 0.05 s. Level 0 awards 1 star, level 1 awards 2 and level 2 awards 3. The mission
    /// box's own stars (star2 index 0, 1 to 2, or 3 to 5 by level) go black, orange, then white,
    /// and are then hidden. Meanwhile, the same number of rank stars starting at rankStarIndex
    /// blink black, orange, white twice.
    /// </summary>
    void rankStarAnimation()
    {
        int addStarQty=1;
        if (boxflashidx == 0)
            addStarQty = 1;
        if (boxflashidx == 1)
            addStarQty = 2;
        if (boxflashidx == 2)
            addStarQty = 3;

        if (boxflashidx == 0)
        {
            if (rankstaranimcnt == 0)
            {
                achievement_star2[0].GetComponent<Image>().color = new Color(0, 0, 0);
            }
            if (rankstaranimcnt == 1)
            {
                achievement_star2[0].GetComponent<Image>().color = new Color(245f / 255f, (180f / 255f), 22f / 255f);
            }
            if (rankstaranimcnt == 2)
            {
                achievement_star2[0].GetComponent<Image>().color = new Color(255, 255, 255);
            }
            if(rankstaranimcnt==3)
            {
                achievement_star2[0].SetActive(false);
            }
        }

        if (boxflashidx == 1)
        {
            if (rankstaranimcnt == 0)
            {
                achievement_star2[1].GetComponent<Image>().color = new Color(0, 0, 0);
                achievement_star2[2].GetComponent<Image>().color = new Color(0, 0, 0);
            }
            if (rankstaranimcnt == 1)
            {
                achievement_star2[1].GetComponent<Image>().color = new Color(245f / 255f, (180f / 255f), 22f / 255f);
                achievement_star2[2].GetComponent<Image>().color = new Color(245f / 255f, (180f / 255f), 22f / 255f);
            }
            if (rankstaranimcnt == 2)
            {
                achievement_star2[1].GetComponent<Image>().color = new Color(255, 255, 255);
                achievement_star2[2].GetComponent<Image>().color = new Color(255, 255, 255);
            }
            if (rankstaranimcnt == 3)
            {
                achievement_star2[1].SetActive(false);
                achievement_star2[2].SetActive(false);
            }
        }
        if (boxflashidx == 2)
        {
            if (rankstaranimcnt == 0)
            {
                achievement_star2[3].GetComponent<Image>().color = new Color(0, 0, 0);
                achievement_star2[4].GetComponent<Image>().color = new Color(0, 0, 0);
                achievement_star2[5].GetComponent<Image>().color = new Color(0, 0, 0);
            }
            if (rankstaranimcnt == 1)
            {
                achievement_star2[3].GetComponent<Image>().color = new Color(245f / 255f, (180f / 255f), 22f / 255f);
                achievement_star2[4].GetComponent<Image>().color = new Color(245f / 255f, (180f / 255f), 22f / 255f);
                achievement_star2[5].GetComponent<Image>().color = new Color(245f / 255f, (180f / 255f), 22f / 255f);
            }
            if (rankstaranimcnt == 2)
            {
                achievement_star2[3].GetComponent<Image>().color = new Color(255, 255, 255);
                achievement_star2[4].GetComponent<Image>().color = new Color(255, 255, 255);
                achievement_star2[5].GetComponent<Image>().color = new Color(255, 255, 255);
            }
            if (rankstaranimcnt == 3)
            {
                achievement_star2[3].SetActive(false);
                achievement_star2[4].SetActive(false);
                achievement_star2[5].SetActive(false);
            }

        }
        // The index is capped at 4 because there are five rank stars. With rankStarIndex 3 and 3
        // stars to add, i runs 3, 4, 5 and lights stars 3, 4, 4; the count is settled later by
        // setToRemainderStars after the rank-up.
        int actualidx=0;
        for (int i = SaveDataManager.data.rankStarIndex; i < SaveDataManager.data.rankStarIndex + addStarQty; i++)
        {
            actualidx = i;
            if (i > 4)
                actualidx = 4;
            if (rankstaranimcnt == 0)
            {
                achievement_star[actualidx].SetActive(true);
                achievement_star[actualidx].GetComponent<Image>().color = new Color(0, 0, 0);
            }
            else if (rankstaranimcnt == 1)
            {
                achievement_star[actualidx].GetComponent<Image>().color = new Color(245f / 255f, (180f / 255f), 22f / 255f);
            }
            else if (rankstaranimcnt == 2)
            {
                achievement_star[actualidx].GetComponent<Image>().color = new Color(255, 255, 255);
            }
            else if (rankstaranimcnt == 3)
            {
                achievement_star[actualidx].GetComponent<Image>().color = new Color(0, 0, 0);
            }
            else if (rankstaranimcnt == 4)
            {
                achievement_star[actualidx].GetComponent<Image>().color = new Color(245f / 255f, (180f / 255f), 22f / 255f);
            }
            else if (rankstaranimcnt == 5)
            {
                achievement_star[actualidx].GetComponent<Image>().color = new Color(255, 255, 255);

            }

        }

        // The animation is six ticks long (0 to 5); only then is rankStarIndex advanced and saved.
        rankstaranimcnt++;
        if (rankstaranimcnt > 5)
        {
            rankstaranimcnt = 0;
            CancelInvoke("rankStarAnimation");

            SaveDataManager.data.rankStarIndex += addStarQty;
            SaveDataManager.Save();
            // Five collected stars trigger a rank-up; otherwise the controller is told 0.3 s later
            // to continue with the next mission.
            if (gamecontroller.GetComponent<GameControllerScript>().getStarQty() >= 5)
            {
                upRank();
            }
            else
            {
                print("next achievement");
                Invoke("nextAchievement", 0.3f);
            }
        }
    }
    void nextAchievement()
    {
        gamecontroller.GetComponent<GameControllerScript>().achieveComplete();
    }

    /// <summary>
    /// Plays the rank-up. The header animators switch to their uprank state, the save's rank is
    /// raised and logged, the rank text is refreshed and the header is swapped to the fourth
    /// object. The five stars then blink until showPopup gives the reward.
    /// </summary>
    void upRank() {
        achheader.GetComponent<Animator>().SetBool("uprank",true);
        starheader.GetComponent<Animator>().SetBool("uprank", true);
        SaveDataManager.data.IncreaseRank();

         // Logged after IncreaseRank, so the event carries the new rank.
         Analytics.CustomEvent("levelupRank", new Dictionary<string, object>
  {
    { "rank", SaveDataManager.data.rank},
  });

		updateRankTxt();

		achievement_headerobj [0].SetActive (false);
		achievement_headerobj [1].SetActive (false);
		achievement_headerobj [2].SetActive (false);
		achievement_headerobj [3].SetActive (true);

        PlaySound("rankup");
        beginLoopBlinkingStar();
    }

    void beginLoopBlinkingStar()
    {
        rankstaranimcnt = 0;
        InvokeRepeating("blinkStarRankUp", 0, 0.06f);
    }
    /// <summary>
    /// Hides all five rank stars, then shows the first remainder of them.
    /// </summary>
    void showRemainderStar(int remainder)
    {
        for (int i=0; i < 5; i++)
        {           
            achievement_star[i].SetActive(false);
        }
        for(int i=0; i< (remainder); i++)
        {
            achievement_star[i].SetActive(true);
        }
    }

    /// <summary>
    /// Every 0.06 s, all five stars step through black, orange and white. The 24 ticks (0 to 23)
    /// make eight full cycles, about 1.44 s, after which the header animators are reset and the
    /// reward popup opens.
    /// </summary>
    void blinkStarRankUp() {
        for(int i=0; i< 5; i++)
        {
        if (rankstaranimcnt % 3 == 0)
        {
                achievement_star[i].SetActive(true);
                achievement_star[i].GetComponent<Image>().color = new Color(0, 0, 0);
        }
        else if (rankstaranimcnt % 3 == 1)
        { 
            achievement_star[i].GetComponent<Image>().color = new Color(245f / 255f, (180f / 255f), 22f / 255f);
        }
        else if (rankstaranimcnt % 3 == 2)
        {
            achievement_star[i].GetComponent<Image>().color = new Color(255, 255, 255);
        }
        }

        rankstaranimcnt++;
        if (rankstaranimcnt > 23) {
            rankstaranimcnt = 0;

            achheader.GetComponent<Animator>().SetBool("uprank", false);
            starheader.GetComponent<Animator>().SetBool("uprank", false);
            CancelInvoke("blinkStarRankUp");
            showPopup();
        }
    }

	/// <summary>
	/// Slides the credits in from the side, flags the controller as on credits and pushes
	/// hideCredits as the back-key action.
	/// </summary>
	public void clickCredits(){
        PlaySound("click");
		GameObject credits = GameObject.FindGameObjectWithTag("Credits");
		iTween.MoveTo (credits, iTween.Hash ("x", 0, "time", 0.6f, "easetype", "linear"));
		GameObject gameController = GameObject.FindGameObjectWithTag ("GameController");
		gameController.GetComponent<GameControllerScript> ().setOnCredits (true);
        credits.SetActive(true);
        gamecontrollerScript.AddBackKeyAction(gamecontrollerScript.hideCredits, false);
    }

    /// <summary>
    /// Writes the controller's current rank into the rank label.
    /// </summary>
    public void updateRankTxt() {
        GameObject gameController = GameObject.FindGameObjectWithTag("GameController");
        rankText.GetComponent<Text>().text = gameController.GetComponent<GameControllerScript>().getRank().ToString();
	}

    public void setScanline(bool to) {
        scanline.SetActive(to);
    }

	public void showTutorial() {
		tutorial.SetActive (true);
	}

	/// <summary>
	/// Advances one tutorial page per tap. Pages 1 to 3 of tutorial_img are shown by dropping the
	/// panel to y -10 and tweening it back to 0 over 0.25 s; the tap after page 3 hides the
	/// tutorial and starts the game.
	/// </summary>
	public void nextTutor() {
		tutoridx++;
		if (tutoridx > 3) {
			tutorial.SetActive (false);
			gamecontroller.GetComponent<GameControllerScript> ().startGameNow();
		} else {
			tutorial.transform.position = new Vector3 (0, -10, 0);
			tutorial.transform.DOMoveY (0, 0.25f);
			tutorial.GetComponent<Image> ().sprite = tutorial_img [tutoridx];
		}
	}
    /// <summary>
    /// Closes the shop popup and pops the back-key action that ShowShopPopup pushed.
    /// </summary>
    public void hideShopPopUp() {
        shopPopup.gameObject.SetActive(false);
        PlaySound("click");
        gamecontrollerScript.RemoveLastBackKeyAction();
    }

    /// <summary>
    /// Flips the saved BGM flag based on the controller's current state, applies it, saves, and
    /// refreshes the button and volumes.
    /// </summary>
    public void MuteBGMBtnDown() {
        PlaySound("click");
        SaveDataManager.data.muteBGM = !gamecontrollerScript.getMuteBGM();
        gamecontrollerScript.setMuteBGM(SaveDataManager.data.muteBGM);
        SaveDataManager.Save();
        UpdateMuteBGMBtn();
    }

    /// <summary>
    /// Sets the controller's two AudioSources. When muted, both go to volume 0 and the second
    /// buttonHUD object gets the off sprite; otherwise index 1 goes to 0.57 and index 0 to 0.276,
    /// with the on sprite.
    /// </summary>
    void UpdateMuteBGMBtn() {
        GameObject gameController = GameObject.FindGameObjectWithTag("GameController");
        GameObject[] buttonshud = GameObject.FindGameObjectsWithTag("buttonHUD");
        AudioSource[] soundEFX = gameController.GetComponents<AudioSource>();

        if (gamecontrollerScript.getMuteBGM())
        {
            soundEFX[1].volume = 0;
            soundEFX[0].volume = 0;

            buttonshud[1].GetComponent<Image>().sprite = bgmoff;
        }
        else
        {
            soundEFX[1].volume = 0.57f;
            soundEFX[0].volume = 0.276f;
            buttonshud[1].GetComponent<Image>().sprite = bgmon;
        }
    }
    /// <summary>
    /// The click plays after the new setting is stored, so it is heard when turning SFX on and is
    /// silent when turning it off.
    /// </summary>
    public void MuteSFXBtnDown() {
        GameObject gameController = GameObject.FindGameObjectWithTag("GameController");
        bool mutesfx = gameController.GetComponent<GameControllerScript>().getMuteSFX();
        mutesfx = !mutesfx;
        gameController.GetComponent<GameControllerScript>().setMuteSFX(mutesfx);
        SaveDataManager.data.muteSFX = mutesfx;
        SaveDataManager.Save();
        UpdateMuteSFXBtn();
        PlaySound("click");
    }

    void UpdateMuteSFXBtn() {
        GameObject[] buttonshud = GameObject.FindGameObjectsWithTag("buttonHUD");
        bool mutevar = gamecontrollerScript.getMuteSFX();

        if (mutevar)
        {
            buttonshud[0].GetComponent<Image>().sprite = sfxoff;
        }
        else
        {
            buttonshud[0].GetComponent<Image>().sprite = sfxon;

        }
    }

    /// <summary>
    /// Opens the mission list from the title screen. It slides the game-over holder to y 300 with a
    /// short bounce to 320, fills in the mission texts, and pushes closeAchievement as the back-key
    /// action; closeAchievement's title-screen branch pops it.
    /// </summary>
    public void TitleMissionButtonDown() {
        gamecontrollerScript.gameoverholder.SetActive(true);
        iTween.MoveTo(gamecontrollerScript.gameoverholder, iTween.Hash("y", 300, "time", 0.3f, "easetype", "linear"));
        iTween.MoveTo(gamecontrollerScript.gameoverholder, iTween.Hash("y", 320, "time", 0.1f, "delay", 0.3f, "easetype", "linear"));
        iTween.MoveTo(gamecontrollerScript.gameoverholder, iTween.Hash("y", 300, "time", 0.1f, "delay", 0.4f, "easetype", "linear"));
        gamecontrollerScript.updateAchievementText(1, true);
        GameControllerScript.Instance.uiManager.PlaySound("click");

        gamecontrollerScript.AddBackKeyAction(closeAchievement, false);
    }
    public void TitleShopButtonDown() {
        OpenShop();
    }

    /// <summary>
    /// Opens the shop and refreshes the coin display.
    /// </summary>
    public void OpenShop() {
        PlaySound("click");
        shopManager.Open();
        gamecontrollerScript.updateCoin();
    }

    /// <summary>
    /// Passed to shopManager.Init as its close callback. During a game it restores the HUD buttons,
    /// the game-over panel, the coin count and the score UI; on the title screen it only plays the
    /// click.
    /// </summary>
    public void CloseShop()
    {
        PlaySound("click");
        if (!gamecontrollerScript.isTitleScreen) {
            buttonshud[0].SetActive(true);
            buttonshud[1].SetActive(true);
            gamecontroller.GetComponent<GameControllerScript>().getGameover().SetActive(true);
            gamecontroller.GetComponent<GameControllerScript>().updateCoin();
            scoreui.SetActive(true);
        }
    }

    public void OpenShopGem() {
        PlaySound("click");
        shopGemManager.Open();
    }

    public void CloseShopGem() {
        PlaySound("click");
        shopGemManager.Close();
    }

    /// <summary>
    /// level indexes achievement_skipBtn, using the same 0 to 2 levels wired up in Init.
    /// </summary>
    public void SetAchievementSkipButtonVisibility(int level, bool isVisible) {
        achievement_skipBtn[level].gameObject.SetActive(isVisible);
    }

    public void HideAllAchievementSkipButton() {
        for (int i = achievement_skipBtn.Length - 1; i >= 0; i--) {
            SetAchievementSkipButtonVisibility(i, false);
        }
    }

    /// <summary>
    /// Deletes any old screenshot.png first, because delayedShare waits for that file to exist; a
    /// leftover file would be shared at once instead of the new capture.
    /// </summary>
    public void ShareScreenshotWithText(string text)
    {
        string screenShotName = "screenshot.png";
		string screenShotPath = Application.persistentDataPath + "/" + screenShotName;
		if (System.IO.File.Exists(screenShotPath)) {
			System.IO.File.Delete(screenShotPath);
		}
		Application.CaptureScreenshot(screenShotName);
		StartCoroutine(delayedShare(screenShotPath, text));
	}

	/// <summary>
	/// Polls every 0.05 s until the capture file appears, because CaptureScreenshot writes the file
	/// after the call returns. It then shares the file as image/png with the given text.
	/// </summary>
	IEnumerator delayedShare(string screenShotPath, string text) {
		while (!System.IO.File.Exists(screenShotPath)) {
			yield return new WaitForSeconds(0.05f);
		}
		
		NativeShare.Share(text, screenShotPath, string.Empty, string.Empty, "image/png", true, string.Empty);
	}
}
