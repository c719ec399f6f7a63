/*
 * Runs one enemy, "bertha": it plays sprite clips, spawns impact particles, plays sounds and runs
 * two timed special moves. Each special move asks the game controller to zoom the camera, pan it
 * and darken the background, and slides the cutin object in with iTween. It then pauses its own
 * and the player's animation and, after a fixed delay set with Invoke, resumes both and spawns a
 * projectile. Most animation calls set HitCompleteDelegate as the animator's completion callback,
 * which decides what clip follows.
 */
using UnityEngine;

public class enemyCScript : enemyBasic {

	private GameObject player;
	public Transform parImpact, parImpactDuo; 
	public Transform particleImpactSoft;
	public Transform particleNgeden;
	public Transform proj_volley;
	public Transform proj_tennis;
	/// <summary>
	/// Only declared here; nothing in this file reads or writes it.
	/// </summary>
	private int deflectcnt;

	/// <summary>
	/// delayawalngeden is when the pause and cutin start; delayngeden is extra hold time added to
	/// the delay before the projectile launches.
	/// </summary>
	private float delayngeden = 0.5f;
	private float delayawalngeden = 0.6f;
	private GameObject cutin;
	/// <summary>
	/// Starts at 6 and becomes 8 in doomMode. This class only stores it and hands it out through
	/// getBouncelimit.
	/// </summary>
	private int bouncelimit = 6;

	private berthaAudioScript audioscript;

	// Use this for initialization
	void Start () {
		print ("bertha selected");

		anim = GetComponent<tk2dSpriteAnimator>();
		gamecontroller = GameObject.FindGameObjectWithTag("GameController");
		player = GameObject.FindGameObjectWithTag("Player");
		setEnemyName ("bertha");
		audioscript = GetComponent<berthaAudioScript>();
		cutin = GameObject.FindGameObjectWithTag("cutin");
	}

	public override void resetProgressionVar () {
		bouncelimit = 6;
	}

	public override void doomMode () {
		bouncelimit = 8;
	}

	void doIdle() {
		anim.Resume();
		anim.Play("bertha_idle");
		state = "idle";
	}

	public void toBertha2Idle() {
		anim.Resume ();
		anim.Play ("bertha_idle2");
	}

	void addParticleNgeden() {
		Instantiate (particleNgeden, transform.position, Quaternion.identity);
	}

	protected override void changeToAttackSprite() {
		CancelInvoke("doIdle");
		anim.Play("bertha_atk");
		anim.AnimationCompleted = HitCompleteDelegate; 
		state = "attack";
	}

	public int getBouncelimit() {
		return bouncelimit;
	}

	/// <summary>
	/// After bertha_special1 it switches to bertha_idle2 and leaves state as it was. After
	/// bertha_ngeden or bertha_throwtenis it plays nothing, so the next clip comes from the
	/// special-move timers. After any other clip it plays idle and sets state back to "idle".
	/// </summary>
	void HitCompleteDelegate( tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip )
	{
		if (anim.CurrentClip.name == "bertha_special1") {
			anim.Play ("bertha_idle2");
		} else if (anim.CurrentClip.name != "bertha_ngeden" && anim.CurrentClip.name != "bertha_throwtenis") {
			anim.Play("bertha_idle");
			state = "idle";
		}
	}

	public void doDefense() {
		anim.Play("bertha_def");
		anim.AnimationCompleted = HitCompleteDelegate;
		addImpact ();
		audioscript.playSound ("defend");
	}

	public void damaged() {
		anim.Play ("bertha_hit");
		anim.AnimationCompleted = HitCompleteDelegate;
		addImpact ();
		audioscript.playSound ("damaged");
	}

	public void devolveBertha() {
		anim.Play ("bertha_devolve");
		anim.AnimationCompleted = HitCompleteDelegate;
	}

	/// <summary>
	/// Puts the particle 15 units left of this enemy, at the stored lasthadoky height. It uses the
	/// duo variant when the controller's right-side enemy reports the name "duo".
	/// </summary>
	public void addImpact() {
		Vector2 temp = new Vector2 (transform.position.x -15 , lasthadoky);
		if (gamecontroller.GetComponent<GameControllerScript> ().getEnemyRight ().GetComponent<enemyBasic>().getEnemyName() == "duo") {
			Instantiate (parImpactDuo, temp, Quaternion.identity);	
		} else {
			Instantiate (parImpact, temp, Quaternion.identity);	
		}
	}

	public void addImpactSoft() {
		Vector2 temp = new Vector2 (transform.position.x -15 , lasthadoky);
		Instantiate (particleImpactSoft, temp, Quaternion.identity);
	}

	/// <summary>
	/// Timeline with the default delays: at 0.6 s pauseAnim runs and the cutin slides to x -240
	/// over 0.25 s. It then creeps to -235 over 10 s, and at 0.5 + 0.6 + 0.5 = 1.6 s shootBigBall
	/// ends the sequence.
	/// </summary>
	public void InitSpecialMoveA() {
		audioscript.playSound ("ngeden");
		anim.Play ("bertha_ngeden");
		anim.AnimationCompleted = HitCompleteDelegate;
		gamecontroller.GetComponent<GameControllerScript> ().zoomCamera (1.4f);
		gamecontroller.GetComponent<GameControllerScript> ().lerpCamera (-90);
		gamecontroller.GetComponent<GameControllerScript> ().darkenBG ();
		Invoke ("shootBigBall", 0.5f + delayawalngeden + delayngeden);
		Invoke ("pauseAnim", delayawalngeden);
		iTween.MoveTo (cutin, iTween.Hash ("x", -240, "y", 20, "delay", delayawalngeden, "time", 0.25f));
		iTween.MoveTo (cutin, iTween.Hash ("x", -235, "y", 20, "delay", delayawalngeden+0.25f, "time", 10f));
	}

	void pauseAnim() {
		audioscript.playSound ("cutin");
		anim.Pause ();
		addParticleNgeden ();
		player.GetComponent<playerScript>().pauseAnim();
	}

	/// <summary>
	/// Same setup as special move A, but it also calls setVoli(true). At 0.75 + 0.6 + 0.5 = 1.85 s
	/// it hands off to throwSpritePlay, and the ball appears 0.25 s after that.
	/// </summary>
	public void InitSpecialMoveB() {
		anim.Play("bertha_ngeden");
		audioscript.playSound ("ngeden");
		gamecontroller.GetComponent<GameControllerScript> ().zoomCamera (1.4f);
		gamecontroller.GetComponent<GameControllerScript> ().lerpCamera (-90);
		gamecontroller.GetComponent<GameControllerScript> ().darkenBG ();
		gamecontroller.GetComponent<GameControllerScript> ().setVoli (true);
		Invoke("pauseAnim", delayawalngeden);
		iTween.MoveTo (cutin, iTween.Hash ("x", -240, "y", 20, "delay", delayawalngeden, "time", 0.25f));
		iTween.MoveTo (cutin, iTween.Hash ("x", -235, "y", 20, "delay", delayawalngeden+0.25f, "time", 10f));
		Invoke ("throwSpritePlay", 0.75f+delayawalngeden + delayngeden);
	}

	public void deflectSFX() {
		audioscript.playSound ("volimantul");
	}

	void throwSpritePlay() {
		anim.Resume ();
		// The argument-free iTween.Stop halts every running tween, including the 10 s cutin creep,
		// before the cutin is moved back to (-450, 20).
		iTween.Stop ();
		player.GetComponent<playerScript>().resumeAnim();
		cutin.transform.position = new Vector2 (-450, 20);
		anim.Play ("bertha_throwtenis");
		Invoke ("throwBigBall", 0.25f);
	}

	public void smashSpritePlay() {
		anim.Play ("bertha_smashtenis");
	}

	public void smackSFX() {
		audioscript.playSound ("volismack");
	}

	void throwBigBall() {
		gamecontroller.GetComponent<GameControllerScript> ().zoomCamera (1);
		gamecontroller.GetComponent<GameControllerScript> ().lerpCamera (0);
		gamecontroller.GetComponent<GameControllerScript> ().setSupernow (true);
		// The tennis ball spawns 40 units right of and 30 above this enemy.
		Instantiate (proj_tennis, new Vector2 (transform.position.x+40, transform.position.y+30), Quaternion.identity);	
	}



	void shootBigBall() {
		// Undoes the setup from InitSpecialMoveA in reverse: it stops the tweens, resumes both
		// animators, hides the cutin and resets the camera, then fires the volley projectile 13
		// units above.
		iTween.Stop ();
		player.GetComponent<playerScript>().resumeAnim();
		cutin.transform.position = new Vector2 (-450, 20);
		anim.Resume ();
		gamecontroller.GetComponent<GameControllerScript> ().zoomCamera (1);
		gamecontroller.GetComponent<GameControllerScript> ().lerpCamera (0);
		gamecontroller.GetComponent<GameControllerScript> ().setSupernow (true);
		Instantiate (proj_volley, new Vector2 (transform.position.x, transform.position.y+13), Quaternion.identity);
		anim.Play ("bertha_special1");
		anim.AnimationCompleted = HitCompleteDelegate;
	}


	void OnTriggerEnter(Collider other)
	{
		// Unity names instantiated copies with a "(Clone)" suffix, so this matches spawned
		// volleyballs. Only a ball that reports isDeflected is deflected again and answered with
		// the special1 clip.
		if (other.name == "VolleyBall(Clone)") {
			if (other.GetComponent<volleyScript> ().isDeflected ()) {
				other.GetComponent<volleyScript> ().deflect ();
				anim.Play ("bertha_special1");
				anim.AnimationCompleted = HitCompleteDelegate;
			}
		}
	}

	void Update () {
		// While freeze is set, the fireball update is skipped; swappingUpdate still runs every
		// frame.
		if (!freeze) {
			basicFireBallUpdate ();		
		}
		swappingUpdate ();

	}
}
