/*
 * Drives one enemy fighter. Start caches the game controller, the cut-in object, the player and
 * the audio script, which every later call relies on. The remaining methods play attack, defense,
 * barrier and hit clips, and run two timed special moves. Move A pauses both fighters for a
 * cut-in, then addExplosionSpecialMoveA repeats on a timer, spawning splashes that alternate
 * between a low and a high row until a counter passes its limit, then damages the opponent. Move B
 * schedules four summon/release pairs: summonHadokenB fills bulletholder with frozen projectiles
 * in one of four patterns, and crotHadokenB releases them and ends the move after the fourth
 * release.
 */
using UnityEngine;

public class enemyAScript : enemyBasic {

	/// <summary>
	/// Position of the latest splash in move A. Each step moves it 60 units further left, and it is
	/// set back to the enemy's position at the start and end of the move.
	/// </summary>
	private Vector2 explodepos;
	/// <summary>
	/// Step counter for move A. Its parity picks the low or high row and the shoot animation, and
	/// it starts at 0 or 1.
	/// </summary>
	int explodecnt;

	public Transform watersplash;
	public Transform projectileSpecial2;
	public Transform particleNgeden;
    public Transform parImpact;
    public Transform particleImpactSoft;

	/// <summary>
	/// Projectiles spawned by the latest summonHadokenB, waiting for crotHadokenB to release them.
	/// The six slots match the widest pattern, and pattern 1 fills only slots 0 to 2.
	/// </summary>
	GameObject[] bulletholder = new GameObject[6];

    private GameObject player;

    /// <summary>
    /// Start value of explodecnt for the current move A. Ending when explodecnt passes 7 +
    /// initrandom gives eight splashes whether the start is 0 or 1.
    /// </summary>
    private int initrandom;
	private GameObject cutin;
	int special2cnt;
	/// <summary>
	/// Pattern id for each summon of move B, indexed by special2cnt. Indices 0 to 3 are read
	/// because special2cnt wraps at 4.
	/// </summary>
	int[] special2seq = new int[5];
	/// <summary>
	/// Height passed to the opponent in damageOpponent: the last splash's y in move A, or this
	/// enemy's y in move B.
	/// </summary>
	private float lasthadokholder;
	float delayngeden = 0.5f;
    float delayawalngeden = 0.35f;

    /// <summary>
    /// Interval between move A splashes. It is only read when InvokeRepeating is set up, so a
    /// change takes effect from the next move.
    /// </summary>
    float delayiceattack = 0.5f;

    biuAudioScript audioscript;

	// Use this for initialization
	void Start () {
		explodepos = transform.position;
		// The integer overload of Random.Range excludes its maximum, so this yields 0 or 1.
		explodecnt = Random.Range(0,2);
		special2cnt = 0;
		// The integer Random.Range gives 1 to 19, so attackrate falls between 1.1 and 2.9, for
		// example 5 gives 1.5.
		attackrate = (Random.Range (1, 20)) / 10f + 1f;
		
		anim = GetComponent<tk2dSpriteAnimator> ();
        gamecontroller = GameObject.FindGameObjectWithTag("GameController");
		cutin = GameObject.FindGameObjectWithTag ("cutin2");
		player = GameObject.FindGameObjectWithTag ("Player");

        audioscript = GetComponent<biuAudioScript>();

		setEnemyName("biu");
	}
    
	protected override void changeToAttackSprite()
	{
		// Cancels any pending doIdle so it cannot replace the attack clip. HitCompleteDelegate
		// brings the enemy back to idle once the clip ends.
		CancelInvoke ("doIdle");
		anim.Play ("biu_atk");
        anim.AnimationCompleted = HitCompleteDelegate;
        state = "attack";
	}
	//Iceattack terus makin cepat selama doompmode


	public override void resetProgressionVar(){
		delayiceattack = 0.4f;
	}

	//Reason: zoom in/out makin cepet gara gara summoning, ini delay nya juga berkurang
	public override void doomMode(){
		delayiceattack = 0.3f;
	}
    /// <summary>
    /// Shared completion callback. Assigning it replaces any earlier callback, and it returns the
    /// sprite to the idle clip and state.
    /// </summary>
    void HitCompleteDelegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip)
    {
        anim.Play("biu_idle");
        state = "idle";
    }

	private void addParticleNgeden(){
		Instantiate (particleNgeden, transform.position, Quaternion.identity);
	}

    public void addImpact()
    {
        // Impacts appear 15 units left of the enemy, at the inherited lasthadoky height.
        Vector2 tempv2 = new Vector2(transform.position.x - 15f, lasthadoky);
        Instantiate(parImpact, tempv2, Quaternion.identity);
    }

    public void addImpactSoft()
    {
        Vector2 tempv2 = new Vector2(transform.position.x - 15f, lasthadoky);
        Instantiate(particleImpactSoft, tempv2, Quaternion.identity);
    }

    public void InitSpecialMoveA(){
        audioscript.playSound("ngeden");

		anim.Play ("biu_ngeden");
		explodecnt = Random.Range (0, 2);
		explodepos = transform.position;
        // Keeps the starting parity so that addExplosionSpecialMoveA can stop after exactly eight
        // steps.
        initrandom = explodecnt;
        
        // With the default delays, the first splash comes at 0.7 + 0.5 + 0.35 = 1.55 s, then every
        // delayiceattack seconds, for example 0.5.
        InvokeRepeating ("addExplosionSpecialMoveA", 0.7f + delayngeden + delayawalngeden, delayiceattack);
        gamecontroller.GetComponent<GameControllerScript> ().zoomCamera (1.4f);
		gamecontroller.GetComponent<GameControllerScript> ().lerpCamera (90);
		gamecontroller.GetComponent<GameControllerScript> ().darkenBG ();
		
		Invoke ("pauseAnim", delayawalngeden);
		
		// The cut-in slides to x 240 in 0.25 s, then drifts to 235 over 10 s. The first splash or
		// summon stops the tweens and moves it back to x 450.
		iTween.MoveTo (cutin, iTween.Hash ("x", 240, "y", 20, "delay", delayawalngeden, "time", 0.25f));
		iTween.MoveTo (cutin, iTween.Hash ("x", 235, "y", 20, "delay", delayawalngeden+0.25f, "time", 10f));
	}

    public void doDefense()
    {
        anim.Play("biu_def");
        addImpact();
    }

    public void defenseSFX() {
        audioscript.playSound("defend");
    }

    public void doBarrier()
    {
        audioscript.playSound("defend");
        anim.Play("biu_barrier");
        addImpact();
    }

    public void doBarrierMental() {
        audioscript.playSound("barriermental");
        anim.Play("biu_barriermental");
        anim.AnimationCompleted = HitCompleteDelegate;
    }

    private void doIdle()
    {   
		// Resumes first in case pauseAnim left the animator paused.
		anim.Resume (); 
        anim.Play("biu_idle");
        state = "idle";
    }

	/// <summary>
	/// Freezes both fighters for the cut-in. addExplosionSpecialMoveA or summonHadokenB resumes
	/// them.
	/// </summary>
	private void pauseAnim(){
        audioscript.playSound("cutin");
        anim.Pause ();
		addParticleNgeden ();
		player.GetComponent <playerScript> ().pauseAnim ();
	}


    
    void addExplosionSpecialMoveA(){
        // This block undoes the cut-in state (resume, cut-in position, camera) and runs again on
        // every repeat, not only the first.
        gamecontroller.GetComponent<GameControllerScript>().setSupernow(true);
		audioscript.playSound("zigzag");
        anim.Resume ();
		player.GetComponent <playerScript> ().resumeAnim ();
		iTween.Stop();
		cutin.transform.position = new Vector2 (450f, 20f);
		gamecontroller.GetComponent<GameControllerScript>().zoomCamera(1f);
		gamecontroller.GetComponent<GameControllerScript>().lerpCamera(0);

		if(explodecnt%2==0){
            anim.Play("biu_shootDown");
		}else{
            anim.Play("biu_shootUp");
		}

		// The low row is 15 below the enemy and the high row 40 above it. Example: an enemy at
		// (100, 40) with explodecnt 0 gives a splash at (40, 25), and the next step gives (-20,
		// 80).
		explodepos = new Vector2 (explodepos.x - 60, (transform.position.y-15+(explodecnt%2)*55));
		lasthadokholder = explodepos.y;
        Transform trans = Instantiate(watersplash,explodepos, Quaternion.identity);
        GameObject go = trans.gameObject;

		if(gamecontroller.GetComponent<GameControllerScript>().getMuteSFX()){
			go.GetComponent<AudioSource>().volume = 0;
		}

		explodecnt++;
		// Example: with initrandom 1, explodecnt runs 1 to 9 and the eighth call ends the move.
		// The opponent takes one hit at the last splash's height.
		if(explodecnt> 7 + initrandom){
            damageOpponent();
            CancelInvoke("addExplosionSpecialMoveA");
			explodecnt = Random.Range (0, 2);
			explodepos = transform.position;
			gamecontroller.GetComponent<GameControllerScript>().setSupernow(false);
			gamecontroller.GetComponent<GameControllerScript>().specialMoveComplete();
			if(!player.GetComponent<playerScript>().isDeath()){
				gamecontroller.GetComponent<GameControllerScript>().addSPDodgeCnt("biusp1");
			}
			// Each finished move A shortens the next interval, for example from 0.5 to 0.475, down
			// to a floor of 0.25.
			delayiceattack-=0.025f;
			if(delayiceattack <= 0.25f) delayiceattack = 0.25f;
		}
	}

	public void InitSpecialMoveB(){
        audioscript.playSound("ngeden");

		anim.Play ("biu_ngeden");
        gamecontroller.GetComponent<GameControllerScript> ().zoomCamera (1.4f);
        gamecontroller.GetComponent<GameControllerScript>().lerpCamera(90);
        gamecontroller.GetComponent<GameControllerScript> ().darkenBG ();

		special2cnt = 0;
		special2seq[0] = 1;
		special2seq[1] = 2;
		special2seq[2] = 3;
		special2seq[3] = 4;

		// With the default delays of 0.85 s, summons fire at 1.85, 2.85, 3.85 and 4.85 s, and each
		// release follows 0.6 s later. Each summon reads special2seq[special2cnt] and each release
		// increments it, so the pairs must interleave in this order.
		Invoke ("summonHadokenB", 1f+delayngeden+delayawalngeden);
		Invoke ("crotHadokenB", 1.6f + delayngeden+delayawalngeden);
		Invoke ("summonHadokenB", 2f+delayngeden+delayawalngeden);
		Invoke ("crotHadokenB", 2.6f + delayngeden+delayawalngeden);
		Invoke ("summonHadokenB", 3f+delayngeden+delayawalngeden);
		Invoke ("crotHadokenB", 3.6f + delayngeden+delayawalngeden);
		Invoke ("summonHadokenB", 4f+delayngeden+delayawalngeden);
		Invoke ("crotHadokenB", 4.6f + delayngeden+delayawalngeden);

        Invoke ("pauseAnim", delayawalngeden);

		iTween.MoveTo (cutin, iTween.Hash ("x", 240, "y", 20, "delay", delayawalngeden, "time", 0.25f));
		iTween.MoveTo (cutin, iTween.Hash ("x", 235, "y", 20, "delay", delayawalngeden+0.25f, "time", 10f));
	}

	void resetCam(){
		gamecontroller.GetComponent<GameControllerScript>().zoomCamera(1f);
        gamecontroller.GetComponent<GameControllerScript>().lerpCamera(0);
    }

	void summonHadokenB(){
        gamecontroller.GetComponent<GameControllerScript>().setSupernow(true);
		anim.Resume ();
		player.GetComponent <playerScript> ().resumeAnim ();
		iTween.Stop();
		cutin.transform.position = new Vector2 (450f, 20f);
		resetCam ();

		anim.Play ("biu_special2");
        audioscript.playSound("nejiSummon");

        // ID buat bullet nya 3 buat yang berisiko, 2 buat yang gak berisiko
        int projectiletypeholder=0;

		// Rows are 60 units left of the enemy and 20 apart, starting 50 below it. For an enemy y
		// of 40, the rows sit at -10, 10, 30, 50, 70 and 90.
		lasthadokholder = transform.position.y;

		// Pattern 1 uses rows 0 to 2, all type 3. Pattern 2 uses rows 0 and 1 as type 3 and rows 2
		// to 5 as type 2. Pattern 3 uses rows 0 to 3 as type 3 and rows 4 and 5 as type 2. Pattern
		// 4 uses rows 2 to 4 as type 2 and the other rows as type 3.
		if(special2seq[special2cnt] == 1){
			for(int c = 0; c<3; c++){
				Vector2 tempv2 = new Vector2 (transform.position.x - 60f, transform.position.y-50f+c*20);
                Transform trans = Instantiate(projectileSpecial2, tempv2, Quaternion.identity);
                GameObject go = trans.gameObject;

                go.GetComponent<projectileScript>().freeze();

                go.GetComponent<projectileScript>().setProjectileType(3);

				// Only projectileSpecial2 instances are muted when SFX is off. The projectileSoft
				// instances keep their volume.
				if(gamecontroller.GetComponent<GameControllerScript>().getMuteSFX()){
					go.GetComponent<AudioSource>().volume = 0;
				}
				bulletholder[c] = go;
			}
		}
		if(special2seq[special2cnt] == 2){
            for(int c = 0; c<6; c++){
                Vector2 tempv2 = new Vector2 (transform.position.x - 60f, transform.position.y-50f+c*20);
				if(c<2){
					projectiletypeholder = 3;
					Transform trans = Instantiate(projectileSpecial2, tempv2, Quaternion.identity);
                    GameObject go = trans.gameObject;
                    go.GetComponent<projectileScript>().freeze();

					if(projectiletypeholder == 3 && gamecontroller.GetComponent<GameControllerScript>().getMuteSFX()){
						go.GetComponent<AudioSource>().volume = 0;
					}

					if(c<2)go.GetComponent<projectileScript>().setProjectileType(projectiletypeholder);

					bulletholder[c] = go;
				}else{
					projectiletypeholder = 2;

					Transform trans = Instantiate(projectileSoft, tempv2, Quaternion.identity);
                    GameObject go = trans.gameObject;
                    go.GetComponent<projectileScript>().freeze();

					if(c>=2)go.GetComponent<projectileScript>().setProjectileType(projectiletypeholder);
					bulletholder[c] = go;
				}
			}
		}
		if(special2seq[special2cnt] == 3){
			for(int c = 0; c<6; c++){
                Vector2 tempv2 = new Vector2(transform.position.x - 60f, transform.position.y - 50f + c * 20);
                if (c < 4){
					projectiletypeholder = 3;
					Transform trans = Instantiate(projectileSpecial2, tempv2, Quaternion.identity);
                    GameObject go = trans.gameObject;
                    go.GetComponent<projectileScript>().freeze();

					if(projectiletypeholder == 3 && gamecontroller.GetComponent<GameControllerScript>().getMuteSFX()){
						go.GetComponent<AudioSource>().volume = 0;
					}

					if(c<4)go.GetComponent<projectileScript>().setProjectileType(projectiletypeholder);

					bulletholder[c] = go;
				}else{
					projectiletypeholder = 2;

					Transform trans = Instantiate(projectileSoft, tempv2, Quaternion.identity);
                    GameObject go = trans.gameObject;
                    go.GetComponent<projectileScript>().freeze();

					if(c>=4)go.GetComponent<projectileScript>().setProjectileType(projectiletypeholder);
					bulletholder[c] = go;
				}
			}
		}
		if(special2seq[special2cnt] == 4){
			for(int c = 0; c<6; c++){
                Vector2 tempv2 = new Vector2(transform.position.x - 60f, transform.position.y - 50f + c * 20);
                if (c == 2 || c == 3 || c == 4){
					Transform trans = Instantiate(projectileSoft, tempv2, Quaternion.identity);
					projectiletypeholder = 2;
                    GameObject go = trans.gameObject;

                    go.GetComponent<projectileScript>().freeze();

					if(c==2 || c==3 || c==4) go.GetComponent<projectileScript>().setProjectileType(projectiletypeholder);

					bulletholder[c] = go;
				}else{

					Transform trans = Instantiate(projectileSpecial2, tempv2, Quaternion.identity);
					projectiletypeholder = 3;
                    GameObject go = trans.gameObject;
                    go.GetComponent<projectileScript>().freeze();

					if(projectiletypeholder == 3 && gamecontroller.GetComponent<GameControllerScript>().getMuteSFX()){
						go.GetComponent<AudioSource>().volume = 0;
					}
					
					go.GetComponent<projectileScript>().setProjectileType(projectiletypeholder);

					bulletholder[c] = go;
				}
			}
		}
	}

    private void damageOpponent()
    {
        // Looks up the enemy on the left through the game controller. The name "mea" selects
        // enemyBScript and any other name selects enemyCScript, and either one receives the height
        // and then takes damage.
        if (gamecontroller.GetComponent<GameControllerScript>().getEnemyLeft().GetComponent<enemyBasic>().getEnemyName() == "mea") {
            gamecontroller.GetComponent<GameControllerScript>().getEnemyLeft().GetComponent<enemyBScript>().setLastHadokY(lasthadokholder);
            gamecontroller.GetComponent<GameControllerScript>().getEnemyLeft().GetComponent<enemyBScript>().damaged();
        } else {
            gamecontroller.GetComponent<GameControllerScript>().getEnemyLeft().GetComponent<enemyCScript>().setLastHadokY(lasthadokholder);
            gamecontroller.GetComponent<GameControllerScript>().getEnemyLeft().GetComponent<enemyCScript>().damaged();
        }
    }

    public void damaged()
    {
        audioscript.playSound("damaged");
        // Starts the hit clip from frame 1 rather than frame 0.
        anim.PlayFromFrame("biu_hit", 1);
        anim.AnimationCompleted = HitCompleteDelegate;
        addImpact();
    }

	void crotHadokenB(){
        // Damage lands 0.15 s after the release sound.
        Invoke ("damageOpponent", 0.15f);

        audioscript.playSound("nejiPunch");

        anim.AnimationCompleted = HitCompleteDelegate;
        // The null check skips slots left empty, as pattern 1 fills only three of them.
        for(int c = 0; c<bulletholder.Length; c++){
            if (bulletholder[c] != null)
            {
                bulletholder[c].GetComponent<projectileScript>().unleashSpecialBiu2();
            }
		}
		//reset atau clear array
		System.Array.Clear(bulletholder,0,bulletholder.Length);
		// After the fourth release the count wraps to 0, the background is restored, and
		// completion is reported 0.3 s later.
		special2cnt ++;
		if(special2cnt>=4){
            special2cnt = 0;
			gamecontroller.GetComponent<GameControllerScript>().setSupernow(false);
			gamecontroller.GetComponent<GameControllerScript>().resetBG();
			Invoke ("checkAchivCrotB", 0.3f);
		}
	}

	void checkAchivCrotB(){
		// The dodge is counted only if the player survived. Completion is reported either way.
		if(!player.GetComponent<playerScript>().isDeath()){
			gamecontroller.GetComponent<GameControllerScript>().addSPDodgeCnt("biusp2");
		}
		gamecontroller.GetComponent<GameControllerScript>().specialMoveComplete();
	}

	// Update is called once per frame
	void Update () {
		// Basic fireball firing is skipped while frozen, but swapping is updated every frame.
		if(!freeze){
        	basicFireBallUpdate();
		}
        swappingUpdate();
	}
}
