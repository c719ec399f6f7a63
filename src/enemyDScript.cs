/*
 * Runs a second enemy, "cebol", which uses the same idle, attack, defend and hit animation pattern
 * and the same camera and cutin intro for its specials. Special move A shows three random cues,
 * top or bottom, stores them in cues, then fires one fireball per cue in the same order. Special
 * move B fires shootlimit trick shots, each at a random height. Both moves are chains of Invoke
 * and InvokeRepeating calls. Each ends by reporting a dodge count and calling specialMoveComplete
 * through specialDone.
 */
using UnityEngine;

public class enemyDScript : enemyBasic {
	private GameObject player;

	public Transform parImpact;
	public Transform particleImpactSoft;

	public Transform projectileSP1;
	public Transform particleNgeden;
	public Transform projectileSP2;

	/// <summary>
	/// Holds one entry per cue, 0 for top and 1 for bottom. cuecnt writes into it and shootcnt
	/// reads it back.
	/// </summary>
	private int[] cues = new int[3];

	private int shootcnt;
	private int cuecnt;
	private int rotatecnt;
	private int shootlimit = 5;

	private float delayngeden = 0.5f;
	private float delayawalngeden = 0.5f;
	private GameObject cutin;
	private GameObject projSP2;
	private int specialid;
	private duoAudioScript audioscript;

	// Use this for initialization
	void Start () {
		print ("cebol selected");
		anim = GetComponent<tk2dSpriteAnimator>();
		gamecontroller = GameObject.FindGameObjectWithTag("GameController");
		player = GameObject.FindGameObjectWithTag("Player");
		cutin = GameObject.FindGameObjectWithTag("cutin2");
		audioscript = GetComponent<duoAudioScript>();
		setEnemyName ("cebol");
	}

	/// <summary>
	/// This enemy has no progression values to reset, and doomMode below likewise changes nothing.
	/// </summary>
	public override void resetProgressionVar () {
		
	}

	void doIdle() {
		anim.Resume();
		anim.Play("duo_idle");
		state = "idle";
	}

	protected override void changeToAttackSprite() {
		CancelInvoke("doIdle");
		anim.Play("duo_atk");
		anim.AnimationCompleted = HitCompleteDelegate; 
		state = "attack";
	}

	/// <summary>
	/// Unlike the other enemy's handler, this one returns to idle after every clip with no
	/// exceptions.
	/// </summary>
	void HitCompleteDelegate( tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip )
	{
		anim.Play("duo_idle");
		state = "idle";
	}

	public void doDefense() {
		anim.Play("duo_def");
		anim.AnimationCompleted = HitCompleteDelegate;
		addImpact ();
		audioscript.playSound ("defend");
	}

	public void damaged() {
		// Starts duo_hit from frame 1 rather than from its first frame.
		anim.PlayFromFrame ("duo_hit",1);
		anim.AnimationCompleted = HitCompleteDelegate;
		addImpact ();

		audioscript.playSound ("damaged");
	}

	public void addImpact() {
		Vector2 temp = new Vector2 (transform.position.x -15 , lasthadoky);
		Instantiate (parImpact, temp, Quaternion.identity);
	}

	public void addImpactSoft() {
		Vector2 temp = new Vector2 (transform.position.x -15 , lasthadoky);
		Instantiate (particleImpactSoft, temp, Quaternion.identity);
	}

	/// <summary>
	/// Mirrors the other enemy's intro on the opposite side: the camera pans to 90 and the cutin
	/// comes in at x 240. Here beginSpecialMoveA fires at 0.75 + 0.5 + 0.5 = 1.75 s.
	/// </summary>
	public void InitSpecialMoveA() {
		audioscript.playSound ("ngeden");
		gamecontroller.GetComponent<GameControllerScript> ().zoomCamera (1.4f);
		gamecontroller.GetComponent<GameControllerScript> ().lerpCamera (90);
		gamecontroller.GetComponent<GameControllerScript> ().darkenBG ();
		specialid = 1;
		anim.Play ("duo_ngeden");
		Invoke ("beginSpecialMoveA", 0.75f + delayawalngeden + delayngeden);
		Invoke ("pauseAnim", delayawalngeden);
		iTween.MoveTo (cutin, iTween.Hash ("x", 240, "y", 20, "delay", delayawalngeden, "time", 0.25f));
		iTween.MoveTo (cutin, iTween.Hash ("x", 235, "y", 20, "delay", delayawalngeden+0.25f, "time", 10f));
	}

	void pauseAnim() {
		anim.Pause ();
		addParticleNgeden ();
		player.GetComponent<playerScript>().pauseAnim();
		audioscript.playSound ("cutin");
	}

	void addParticleNgeden() {
		Instantiate (particleNgeden, transform.position, Quaternion.identity);
	}

	/// <summary>
	/// Counters are reset here so that a sequence cut short earlier cannot index past the
	/// three-entry cues array.
	/// </summary>
	void beginSpecialMoveA() {
		cuecnt = 0;
		shootcnt = 0;
		iTween.Stop ();
		player.GetComponent<playerScript>().resumeAnim();
		cutin.transform.position = new Vector2 (450, 20);
		anim.Resume ();
		anim.Play ("duo_idle");
		gamecontroller.GetComponent<GameControllerScript> ().zoomCamera (1);
		gamecontroller.GetComponent<GameControllerScript> ().lerpCamera (0);
		gamecontroller.GetComponent<GameControllerScript> ().setSupernow (true);
		InvokeRepeating ("cue", 0.5f, 0.5f);
	}

	void cue() {
		// Random.Range with int arguments excludes the maximum, so this gives 0 or 1. This local
		// state shadows the inherited field, so the enemy's state is not changed.
		int state = Random.Range (0, 2);
		if (state == 0) {
			anim.Play ("duo_cuetop");
		} else {
			anim.Play ("duo_cuebot");
		}
		cues [cuecnt] = state;
		Invoke ("clearCue", 0.25f);
		cuecnt++;
		audioscript.playSound ("eye");

		// Example timing: cues at 2.25, 2.75 and 3.25 s, shots at 3.75, 4.25 and 4.75 s, and
		// specialDone at 5.25 s.
		if (cuecnt >= 3) {
			cuecnt = 0;
			CancelInvoke ("cue");
			InvokeRepeating ("shootFireball", 0.5f, 0.5f);
		}
	}

	void clearCue () {
		anim.Play ("duo_idle");
	}

	void shootFireball() {
		audioscript.playSound ("laser");
		Vector2 temp;
		if (cues [shootcnt] == 0) {
			temp = new Vector2 (transform.position.x - 30, transform.position.y + 25);
			anim.Play ("duo_semburtop");
		} else {
			temp = new Vector2 (transform.position.x - 30, transform.position.y - 25);
			anim.Play ("duo_semburbot");
		}
		Transform newFire = Instantiate (projectileSP1, temp, Quaternion.identity);		
		// The projectile's own clip is chosen from the same cue as its spawn height.
		if (cues [shootcnt] == 0) {
			newFire.gameObject.GetComponent<tk2dSpriteAnimator>().Play ("par_duo1bot");
		} else {
			newFire.gameObject.GetComponent<tk2dSpriteAnimator>().Play ("par_duo1top");
		}
					
		shootcnt++;

		// Stops after one shot per stored cue, then resets both counters so the next special move
		// starts clean.
		if (shootcnt >= cues.Length) {
			CancelInvoke ("shootFireball");
			Invoke ("specialDone", 0.5f);
			gamecontroller.GetComponent<GameControllerScript> ().addSPDodgeCnt("duosp1");
			shootcnt = 0;
			cuecnt = 0;
		}
	}

	void specialDone() {
		gamecontroller.GetComponent<GameControllerScript> ().specialMoveComplete ();
	}

	/// <summary>
	/// beginSpecialMoveB runs at 0.5 + 0.5 + 0.5 = 1.5 s. shootcnt is cleared now so that
	/// shootTrickShot counts from zero.
	/// </summary>
	public void InitSpecialMoveB () {
		audioscript.playSound ("ngeden");
		gamecontroller.GetComponent<GameControllerScript> ().zoomCamera (1.4f);
		gamecontroller.GetComponent<GameControllerScript> ().lerpCamera (90);
		gamecontroller.GetComponent<GameControllerScript> ().darkenBG ();
		specialid = 2;

		Invoke ("beginSpecialMoveB", 0.5f + delayawalngeden + delayngeden);
		Invoke ("pauseAnim", delayawalngeden);
		shootcnt = 0;

		anim.Play ("duo_ngeden");
		iTween.MoveTo (cutin, iTween.Hash ("x", 240, "y", 20, "delay", delayawalngeden, "time", 0.25f));
		iTween.MoveTo (cutin, iTween.Hash ("x", 235, "y", 20, "delay", delayawalngeden+0.25f, "time", 10f));
	}
		
	void beginSpecialMoveB () {
		iTween.Stop ();
		player.GetComponent<playerScript>().resumeAnim();
		cutin.transform.position = new Vector2 (450, 20);
		anim.Resume ();
		anim.Play ("duo_idle");
		gamecontroller.GetComponent<GameControllerScript> ().zoomCamera (1);
		gamecontroller.GetComponent<GameControllerScript> ().lerpCamera (0);
		gamecontroller.GetComponent<GameControllerScript> ().setSupernow (true);
		InvokeRepeating ("shootTrickShot", 0.5f, 0.5f);
	}	

	void shootTrickShot() {
		int state = Random.Range (0, 2);
		// The count rises before firing, so with shootlimit 5 exactly five shots go out, 0.5 s
		// apart. The wrap-up then waits 1 s before specialDone.
		shootcnt++;
		audioscript.playSound ("shoot");

		Vector2 temp;
		if (state == 0) {
			temp = new Vector2 (transform.position.x - 20, transform.position.y + 25);
			anim.Play ("duo_semburtop");
			Instantiate (projectileSP2, temp, Quaternion.identity);		
		} else {
			temp = new Vector2 (transform.position.x - 20, transform.position.y - 25);
			anim.Play ("duo_semburbot");
			Instantiate (projectileSP2, temp, Quaternion.identity);		

		}

		if (shootcnt >= shootlimit) {
			shootcnt = 0;
			CancelInvoke ("shootTrickShot");
			gamecontroller.GetComponent<GameControllerScript> ().addSPDodgeCnt("duosp2");
			Invoke ("specialDone", 1);

		}
	}

	public override void doomMode () {
		
	}

	void rotateSPB() {
		if (cues [rotatecnt] == 0) {
			iTween.RotateAdd (projSP2, iTween.Hash ("z", 90, "time", 0.5f));
		} else {
			iTween.RotateAdd (projSP2, iTween.Hash ("z", -90, "time", 0.5f));
		} 
		rotatecnt++;

		if (rotatecnt >= 3) {
			rotatecnt = 0;
			CancelInvoke ("rotateSPB");
			if (!player.GetComponent<playerScript> ().isDeath()) {
				gamecontroller.GetComponent<GameControllerScript> ().addSPDodgeCnt("duosp2");
			}
			specialDone ();

		}
	}


	// Update is called once per frame
	void Update () {
		// Same per-frame split as the other enemy: the fireball update pauses while freeze is set,
		// and swapping always updates.
		if (!freeze) {
			basicFireBallUpdate ();		
		}
		swappingUpdate ();

	}
}
