/*
 * Holds one achievement's id, text, tag and goal, and tests it against the counters of a run.
 * Three methods share the same per-tag threshold tests: checkAchieveIngame, which lacks the parity
 * tags, and checkAchieve only report a result, while achieve also marks the achievement once,
 * plays the completion effects and adds stars. slideAchievement moves the level's box off and back
 * on screen with iTween callbacks on the game controller, and through achievementManager it moves
 * the slot to its next uncompleted id.
 */
using UnityEngine;

public class achievementScript {

	private string achievement_id; 	/* ex - "3_8" where it means it's 3rd achievement group,
										it's 8th achievement on the 3rd achievement group*/
	private string achievement_txt;  /* text displayed */ 

	/// <summary>
	/// Set only by achieve and never cleared in this class.
	/// </summary>
	private bool achieved;			/* if yes - true , if no - false */
    /// <summary>
    /// Set by achievementManager.achieveIngame after it notifies, so the in-run notification fires
    /// once per instance.
    /// </summary>
    private bool ingame_achieved;

	private string achieve_tag;		// type of achievement (jump qty, coin pickup, spin kick ...etc)
	private int achieve_value;		// goal value

	/// <summary>
	/// Looked up once by tag in the constructor; achieve gets UIManagerScript from it, so an object
	/// tagged UImanager must exist when the entry is built.
	/// </summary>
	private GameObject uimanager;	// UImanager instance to modify its' UI

	//Constructor
	public achievementScript(string id, string txt, string tag, int value){
		achievement_txt = txt;
		achievement_id = id;
		achieve_tag = tag;
		achieve_value = value;
		uimanager = GameObject.FindGameObjectWithTag("UImanager");
	}

	/******************************************
	* Stat getter functions
	*******************************************/

    public string getAchievementID(){
		return achievement_id;
	}

	public string getText(){
		return achievement_txt;
	}

	public string getAchievementTag(){
		return achieve_tag;
	}
    
    public bool getAchieved(){
		return achieved;
	}
    
    public void setIngameAchieved()
    {
        ingame_achieved = true;
    }
    
    public bool isIngameAchieved()
    {
        return ingame_achieved;
    }

	/// <summary>
	/// Returns the tag, the same value as getAchievementTag.
	/// </summary>
	public string getAchievementVar(){
		return achieve_tag;
	}

	void Start () {
	}


    /// <summary>
    /// Each branch compares one counter with achieve_value using &gt;=; a tag that matches no
    /// branch, such as none, score_odd or score_even, yields false. With tag jump and goal 10, a
    /// jumpcnt of 10 or more succeeds.
    /// </summary>
    public bool checkAchieveIngame(int jumpcnt, int score , int measp1, int measp2, int biusp1, int biusp2, int berthasp1 , 
		int berthasp2,  int duosp1, int duosp2, int spinkick, int coin, int deflect)
    {
        bool achieved = false;
        

		if(achieve_tag == "coin"){
			if(coin >= achieve_value) achieved = true;
		}
		
		if(achieve_tag == "deflect"){
			if(deflect >= achieve_value) achieved = true;
		}

		if(achieve_tag == "jump"){
			if(jumpcnt >= achieve_value) achieved = true;
		}
		
		if(achieve_tag == "spinkick"){
			if(spinkick >= achieve_value) achieved = true;
		}
		
		if(achieve_tag == "score"){
			if(score >= achieve_value) achieved = true;
		}

        if(achieve_tag == "mea_sp1"){
			if(measp1 >= achieve_value) achieved = true;
		}

        if(achieve_tag == "mea_sp2"){
			if(measp2 >= achieve_value) achieved = true;
		}

		if(achieve_tag == "biu_sp1"){
			if(biusp1 >= achieve_value) achieved = true;
		}

		if(achieve_tag == "bertha_sp1"){
			if(berthasp1 >= achieve_value) achieved = true;
		}

		if(achieve_tag == "bertha_sp2"){
			if(berthasp2 >= achieve_value) achieved = true;
		}

		if(achieve_tag == "duo_sp1"){
			if(duosp1 >= achieve_value) achieved = true;
		}

		if(achieve_tag == "duo_sp2"){
			if(duosp2 >= achieve_value) achieved = true;
		}

		if(achieve_tag == "biu_sp2"){
			if(biusp2 >= achieve_value) achieved = true;
		}

        return achieved;
    }


	/// <summary>
	/// Same threshold tests as checkAchieveIngame plus the two parity tags; changes no state.
	/// </summary>
	public bool checkAchieve(int jumpcnt, int score , int measp1, int measp2, int biusp1, int biusp2, int berthasp1 , 
		int berthasp2,  int duosp1, int duosp2, int spinkick, int coin, int deflect){

		bool achieved = false;
		
		if(achieve_tag == "coin"){
			if(coin >= achieve_value) achieved = true;
		}
		
		if(achieve_tag == "deflect"){
			if(deflect >= achieve_value) achieved = true;
		}

		if(achieve_tag == "jump"){
			if(jumpcnt >= achieve_value) achieved = true;
		}
		
		if(achieve_tag == "spinkick"){
			if(spinkick >= achieve_value) achieved = true;
		}
		
		if(achieve_tag == "score"){
			if(score >= achieve_value) achieved = true;
		}

		// score_odd needs score%2 equal to 1, such as 7; score_even needs a non-zero even score,
		// so a score of 0 meets neither. achieve_value is not used by these two tags.
		if(achieve_tag == "score_odd"){
			if(score%2==1) achieved = true;
		}

		if(achieve_tag == "score_even"){
			if(score%2==0 && score!=0) achieved = true;
		}

        if(achieve_tag == "mea_sp1"){
			if(measp1 >= achieve_value) achieved = true;
		}

        if(achieve_tag == "mea_sp2"){
			if(measp2 >= achieve_value) achieved = true;
		}

		if(achieve_tag == "biu_sp1"){
			if(biusp1 >= achieve_value) achieved = true;
		}

		if(achieve_tag == "bertha_sp1"){
			if(berthasp1 >= achieve_value) achieved = true;
		}

		if(achieve_tag == "bertha_sp2"){
			if(berthasp2 >= achieve_value) achieved = true;
		}

		if(achieve_tag == "duo_sp1"){
			if(duosp1 >= achieve_value) achieved = true;
		}

		if(achieve_tag == "duo_sp2"){
			if(duosp2 >= achieve_value) achieved = true;
		}

		if(achieve_tag == "biu_sp2"){
			if(biusp2 >= achieve_value) achieved = true;
		}

		
		return achieved;
 	}

	/// <summary>
	/// Same tests as checkAchieve; the effects below run only on the first success, but the return
	/// value follows the counters on every call, even after the achievement is marked.
	/// </summary>
	public bool achieve(int jumpcnt, int score , int measp1, int measp2, int biusp1, int biusp2, int berthasp1 , 
		int berthasp2,  int duosp1, int duosp2, int spinkick, int coin, int deflect){

		bool achieved = false;
		
		if(achieve_tag == "coin"){
			if(coin >= achieve_value) achieved = true;
		}
		
		if(achieve_tag == "deflect"){
			if(deflect >= achieve_value) achieved = true;
		}

		if(achieve_tag == "jump"){
			if(jumpcnt >= achieve_value) achieved = true;
		}
		
		if(achieve_tag == "spinkick"){
			if(spinkick >= achieve_value) achieved = true;
		}
		
		if(achieve_tag == "score"){
			if(score >= achieve_value) achieved = true;
		}

		if(achieve_tag == "score_odd"){
			if(score%2==1) achieved = true;
		}

		if(achieve_tag == "score_even"){
			if(score%2==0 && score!= 0) achieved = true;
		}

        if(achieve_tag == "mea_sp1"){
			if(measp1 >= achieve_value) achieved = true;
		}

        if(achieve_tag == "mea_sp2"){
			if(measp2 >= achieve_value) achieved = true;
		}

		if(achieve_tag == "biu_sp1"){
			if(biusp1 >= achieve_value) achieved = true;
		}

		if(achieve_tag == "bertha_sp1"){
			if(berthasp1 >= achieve_value) achieved = true;
		}

		if(achieve_tag == "bertha_sp2"){
			if(berthasp2 >= achieve_value) achieved = true;
		}

		if(achieve_tag == "duo_sp1"){
			if(duosp1 >= achieve_value) achieved = true;
		}

		if(achieve_tag == "duo_sp2"){
			if(duosp2 >= achieve_value) achieved = true;
		}

		if(achieve_tag == "biu_sp2"){
			if(biusp2 >= achieve_value) achieved = true;
		}

		// this.achieved makes the UI and star award run once per instance; the id's first
		// character is the level and indexes every UI array used below.
		if(achieved == true && this.achieved == false){
			this.achieved = true;
			
			/******************************************
			 * Star qty increase & display achievements complete
			 *******************************************/
			int level = int.Parse(achievement_id.Substring(0,1));
			GameObject gamecontroller = GameObject.FindGameObjectWithTag("GameController");

            UIManagerScript uiManager = uimanager.GetComponent<UIManagerScript>();

            /* Change ui checkbox to complete */
			uiManager.achievement_check[int.Parse(achievement_id.Substring(0, 1))].GetComponent<UnityEngine.UI.Image>().sprite = uiManager.check_img[1];
			
            // Marks the completed slot on screen: its check icon has just changed to check_img[1],
            // and now its yellow box shows and begins flashing.
            uiManager.achievement_box_yellow[int.Parse(achievement_id.Substring(0,1))].SetActive(true);

            uiManager.beginAchievementFlashing(int.Parse(achievement_id.Substring(0,1)));

			for(int i=0; i<4; ++i){
				uiManager.achievement_staranim[i].SetActive(true);
				
			}


			// Each star starts at the slot's check icon and moves 40 units left, right, down or up
			// over 0.35 seconds, then calls disableStarAnim on the game controller with the level.
			for(int i=0; i<4; ++i){
				uiManager.achievement_staranim[i].GetComponent<RectTransform>().transform.position = uiManager.achievement_check[int.Parse(achievement_id.Substring(0,1))].GetComponent<RectTransform>().transform.position;
				if(i == 0)
					iTween.MoveBy(uiManager.achievement_staranim[i],iTween.Hash("x",-40,"time",.35f,"easetype","linear",
						"oncomplete","disableStarAnim","oncompletetarget",gamecontroller,"oncompleteparams",level));
				if(i == 1)
					iTween.MoveBy(uiManager.achievement_staranim[i],iTween.Hash("x",40,"time",.35f,"easetype","linear",
						"oncomplete","disableStarAnim","oncompletetarget",gamecontroller,"oncompleteparams",level));
				if(i == 2)
					iTween.MoveBy(uiManager.achievement_staranim[i],iTween.Hash("y",-40,"time",.35f,"easetype","linear",
						"oncomplete","disableStarAnim","oncompletetarget",gamecontroller,"oncompleteparams",level));
				if(i == 3)
					iTween.MoveBy(uiManager.achievement_staranim[i],iTween.Hash("y",40,"time",.35f,"easetype","linear",
						"oncomplete","disableStarAnim","oncompletetarget",gamecontroller,"oncompleteparams",level));
			}

			// Stars awarded are the level plus one: a level 0 achievement gives 1 star, a level 2
			// achievement gives 3.
			int achLevelInt = int.Parse(achievement_id.Substring(0,1))+1;
			gamecontroller.GetComponent<GameControllerScript>().addStar(achLevelInt);
            gamecontroller.GetComponent<GameControllerScript>().getStarQty();
		}

		return achieved;
	}

    public void slideAchievement()
    {
        UIManagerScript uiManager = GameControllerScript.Instance.uiManager;
        
        achievementManager achManager = GameControllerScript.Instance.getachManager();
        int achievementLevel, achievementIndex;
        // Only the level is used here, to pick the box, the delays and the slot.
        achManager.getAchievementLevelAndIndex(achievement_id, out achievementLevel, out achievementIndex);
        // The box moves to x -600 after 0.2 + 0.1×level seconds and calls updateAchievementText
        // when done, then returns to x 0 after 1.2 + 0.1×level seconds; for level 2 that is 0.4 s
        // and 1.4 s.
        iTween.MoveTo(uiManager.achievement_box[achievementLevel], iTween.Hash("x", -600f, "time", 0.3f, "delay", 0.2f + achievementLevel * 0.1f, "easetype", "linear", "oncomplete", "updateAchievementText", "oncompletetarget", GameControllerScript.Instance.gameObject, "oncompleteparams", achievementLevel));
        iTween.MoveTo(uiManager.achievement_box[achievementLevel], iTween.Hash("x", 0f, "time", 0.3f, "delay", 1.2f + achievementLevel * 0.1f, "easetype", "linear", "onstart", "reenableStarAchievementBox", "onstarttarget", GameControllerScript.Instance.gameObject, "onstartparams", achievementLevel, "oncomplete", "UpdateAllAchievementSkipButtonVisibility", "oncompletetarget", GameControllerScript.Instance.gameObject));

        string newId;
        // When every other entry is completed or tagged none, the slot falls back to the level's
        // last entry, such as "1_5" for a level of 6.
        int newIndex = achManager.FindNextAchievementNotCompleted(achievementLevel);
        if(newIndex >= 0)
        {
            newId = achievementLevel + "_" + newIndex;
        }
        else
        {
            newId = achievementLevel + "_" + (achManager.achievement_list[achievementLevel].Count - 1);
        }


        // The saved id changes now, before the tweens play; all skip buttons are then hidden,
        // overriding the one updateAchCurrentIdx set, until the return tween calls
        // UpdateAllAchievementSkipButtonVisibility.
        achManager.updateAchCurrentIdx(achievementLevel, newId);
        uiManager.HideAllAchievementSkipButton();
    }
}
