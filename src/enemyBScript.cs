/*
 * Drives the fighter that names itself "mea". The base class supplies its timed fire-ball attacks
 * and its swap-out arc, and this class adds hit and defense reactions plus two special moves, each
 * run as a chain of Invoke calls. Special A freezes both fighters behind a cut-in, then poses,
 * marks a laser row, draws a 17-segment laser and damages the right-hand opponent on a repeat
 * until laserComplete cancels it. Special B kicks a growing number of boomerangs into
 * boomerangholder, recalls them, and ends once absorbBoomerang has counted as many returns as
 * projectilesp2_qtynow. randomy is set in initLaserTrail and read later by drawLaser.
 */
using UnityEngine;

public class enemyBScript : enemyBasic
{
	Vector2 explodepos;
	public Transform laserparticle;
	public Transform lineholder;
	public Transform boomerang;
	/// <summary>
	/// Starts as 0 or 1 in Start. InitSpecialMoveB resets it to 0, after which it is the next free
	/// slot in boomerangholder, advanced once per kick. addLinearExplosion also uses it as its step
	/// counter.
	/// </summary>
	int explodecnt=0;
	public Transform particleNgeden;
	public Transform parImpact,parImpactMea,parImpactDuo,particleImpactSoft;
	/// <summary>
	/// Set true by InitSpecialMoveB, which makes addImpact use parImpactMea. It is cleared only
	/// when the boomerang count reaches its cap of 14.
	/// </summary>
	bool paglinding;
	int[] boomerangseq = new int[15];
	
	/// <summary>
	/// doBoomerangKick fills this from slot 0. Since projectilesp2_qty never exceeds 14, one move
	/// uses at most slots 0 to 13.
	/// </summary>
	GameObject[] boomerangholder = new GameObject[15];

	/// <summary>
	/// Either 0 or 1, picked once per laser. Row offsets are randomy*35, so the lower row is at
	/// y-15 and the upper row at y+20.
	/// </summary>
	int randomy=0;
	int absorbcnt=0;
	float delayawalngeden=0.5f;//pengulur
	float delayngeden=0.35f;//pengulur
	/// <summary>
	/// Gap between laser stages. laserComplete trims it by 0.015 each time, down to a floor of
	/// 0.45, and doomMode starts it at 0.55.
	/// </summary>
	float delaycuelaser=0.6f;
	/// <summary>
	/// Boomerangs kicked per Special B. projectilesp2_qtynow is how many returns absorbBoomerang
	/// still waits for, and reduceProjectileQty lowers it.
	/// </summary>
	int projectilesp2_qty=3;
	int projectilesp2_qtynow=3;

	GameObject player;
	GameObject cutin;
	/// <summary>
	/// Row y of the current laser. It is handed to the opponent before each damage tick, so its
	/// impact effect lands on that row.
	/// </summary>
	float lasthadokholder;
	meaAudioScript audioscript;
	// Use this for initialization
	void Start ()
	{
		explodepos = transform.position;
		explodecnt = Random.Range(0,2);
		anim = GetComponent <tk2dSpriteAnimator> (); 
		gamecontroller = GameObject.FindGameObjectWithTag("GameController");
		player = GameObject.FindGameObjectWithTag("Player");
		cutin = GameObject.FindGameObjectWithTag("cutin");
		audioscript = GetComponent<meaAudioScript>();
		setEnemyName("mea");
	}
	/// <summary>
	/// Hook called by the base prepareToHadoken. Cancelling doIdle stops a pending idle switch from
	/// replacing the attack clip, and the completion callback returns the fighter to idle.
	/// </summary>
	protected override void changeToAttackSprite()
	{
		CancelInvoke("doIdle");
		anim.Play("mea_atk");
		anim.AnimationCompleted = HitCompleteDelegate;
		state="attack";
	}
	/// <summary>
	/// The base reset calls this when not reviving, undoing the escalation that laserComplete and
	/// absorbBoomerang apply. doomMode sets harder starting values instead.
	/// </summary>
	public override void resetProgressionVar()
	{
		
		
		delaycuelaser = 0.6f;
		projectilesp2_qty = 3;
		projectilesp2_qtynow = 3;
	}
	
	public override void doomMode()
	{
		delaycuelaser = 0.55f;
		projectilesp2_qty = 6;
		projectilesp2_qtynow = 6;
	}
	void HitCompleteDelegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip){
		anim.Play("mea_idle");
		state="idle";
	}
	/// <summary>
	/// Pauses the animator when the pose-begin clip ends, so the pose holds until initLaserTrail
	/// resumes it.
	/// </summary>
	void HitCompleteDelegate2(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip){
		anim.Pause();
	}
	/// <summary>
	/// With the default delays the chain runs pauseAnim at 0.5 s, beginPose at 1.45 s,
	/// initLaserTrail at 2.05 s, drawLaser at 2.65 s and laserComplete at 3.5 s. That gives about
	/// 0.85 s of damage ticks every 0.175 s, roughly five hits.
	/// </summary>
	public void InitSpecialMoveA()
	{
		audioscript.playSound("ngeden");
		anim.Play("mea_ngeden");
		gamecontroller.GetComponent<GameControllerScript>().zoomCamera(1.4f);
		gamecontroller.GetComponent<GameControllerScript>().lerpCamera(-90);
		gamecontroller.GetComponent<GameControllerScript>().darkenBG();
		Invoke("pauseAnim",delayawalngeden);
		// The cut-in slides to x -240 in 0.25 s, then creeps to -235 over 10 s. beginPose stops
		// all tweens and parks it at x -450 well before that ends.
		iTween.MoveTo(cutin,iTween.Hash("x",-240,"y",20,"delay",delayawalngeden,"time",0.25f));
		iTween.MoveTo(cutin,iTween.Hash("x",-235,"y",20,"delay",delayawalngeden+0.25f,"time",10.0f));
		Invoke("beginPose",0.6f+delayngeden+delayawalngeden);
		Invoke("initLaserTrail",0.6f+delaycuelaser+delayngeden+delayawalngeden);
		Invoke("drawLaser",0.6f+delaycuelaser*2f+delayngeden+delayawalngeden);
		Invoke("laserComplete",0.6f+delaycuelaser*3f+0.25f+delayngeden+delayawalngeden);
	}

	void pauseAnim()
	{
		audioscript.playSound("cutin");
		anim.Pause();
		player.GetComponent<playerScript>().pauseAnim();
		addParticleNgeden();
	}

	void addParticleNgeden()
	{
		Instantiate(particleNgeden,transform.position,Quaternion.identity);
	}

	public void doDefense()
	{
		anim.Play("mea_def");
		addImpact();
	}

	public void defenseSFX()
	{
		audioscript.playSound("defend");
	}

	/// <summary>
	/// Spawns a hit effect 15 units right of this fighter at lasthadoky, the y last passed in
	/// through setLastHadokY. The Special B flag is checked before the opponent's name.
	/// </summary>
	public void addImpact()
	{
		Vector2 objpos = new Vector2 (transform.position.x+15f,lasthadoky);
		if(paglinding)
		{
			Instantiate(parImpactMea,objpos,Quaternion.identity);
		}else{
			if(gamecontroller.GetComponent<GameControllerScript>().getEnemyRight().GetComponent<enemyBasic>().getEnemyName()=="duo")
			{
				Instantiate(parImpactDuo,objpos,Quaternion.identity);
			}else{
				Instantiate(parImpact,objpos,Quaternion.identity);
			}
		}
	}

	public void addImpactSoft()
	{
		Vector2 objpos = new Vector2 (transform.position.x+15f,lasthadoky);
		Instantiate(particleImpactSoft,objpos,Quaternion.identity);
	}

	void doIdle()
	{
		anim.Resume();
		anim.Play("mea_idle");
		state="idle";
	}
	public void InitSpecialMoveB()
	{
		paglinding=true;
		anim.Play("mea_ngeden");
		audioscript.playSound("ngeden");
		gamecontroller.GetComponent<GameControllerScript>().zoomCamera(1.4f);
		gamecontroller.GetComponent<GameControllerScript>().lerpCamera(-90);
		gamecontroller.GetComponent<GameControllerScript>().darkenBG();
		iTween.MoveTo(cutin,iTween.Hash("x",-240,"y",20,"delay",delayawalngeden,"time",0.25f));
		iTween.MoveTo(cutin,iTween.Hash("x",-235,"y",20,"delay",delayawalngeden+0.25f,"time",10.0f));
		Invoke("pauseAnim",delayawalngeden);
		explodecnt=0;
		absorbcnt=0;
		for(int i=0;i<projectilesp2_qty;i++)
		{
			// Kicks fall at (i+1)*0.5 s plus 0.85 s. The recall comes at 3.35 s plus 0.4 s for
			// each boomerang beyond three, so 3 boomerangs fly at 1.35, 1.85 and 2.35 s and are
			// recalled at 3.35 s.
			Invoke("prepareBoomerangKick",(i+1)*0.5f+delayngeden+delayawalngeden);
		}
		Invoke("callBoomerangBack",2.5f+delayngeden+delayawalngeden+(projectilesp2_qty-3)*0.4f);
	}

	/// <summary>
	/// Runs once per boomerang. Each run restores the camera, stops tweens and parks the cut-in;
	/// the first run also ends the cut-in freeze. The kick itself follows 0.2 s later.
	/// </summary>
	void prepareBoomerangKick()
	{
		iTween.Stop ();
		anim.Resume();
		gamecontroller.GetComponent<GameControllerScript>().setSupernow(true);
		player.GetComponent<playerScript>().resumeAnim();
		cutin.transform.position=new Vector2(-450f,20f);
		anim.Play("mea_special2");
		gamecontroller.GetComponent<GameControllerScript>().zoomCamera(1f);
		gamecontroller.GetComponent<GameControllerScript>().lerpCamera(0);
		Invoke("doBoomerangKick",0.2f);
	}

	void doBoomerangKick()
	{
		anim.Resume();
		audioscript.playSound("kickBoomerang");
		Vector2 boomerangpos = new Vector2(transform.position.x+30f,transform.position.y-15f);
		Transform boomerangObj = Instantiate(boomerang,boomerangpos,Quaternion.identity);
		GameObject boomerangObjclone = boomerangObj.gameObject;
		boomerangholder[explodecnt]=boomerangObjclone;
		Instantiate(particleLempar,boomerangpos,Quaternion.identity);
		explodecnt++;
	}
	/// <summary>
	/// Each stored boomerang is told its slot index as it comes back. A slot whose object was
	/// destroyed compares equal to null in Unity and is skipped.
	/// </summary>
	void callBoomerangBack()
	{
		anim.Resume();
		gamecontroller.GetComponent<GameControllerScript>().setBoomerang(true);
		anim.Play("mea_idle");
		for(int i=0;i<projectilesp2_qty;i++)
		{
			if(boomerangholder[i]!=null)
			{
				boomerangholder[i].GetComponent<boomerangScript>().prepareComeBack(i);
			}
		}
	}

	public void callBoomerangSFX()
	{
		audioscript.playSound("callBoomerang");
	}

	public void reduceProjectileQty()
	{
		projectilesp2_qtynow--;//qty incoming projectile
	}
	/// <summary>
	/// Each returning boomerang triggers a defense. Once absorbcnt reaches projectilesp2_qtynow the
	/// move ends. For example, with 3 kicked and one lost through reduceProjectileQty, it ends on
	/// the second absorb, and unless the game is over the next Special B kicks 4.
	/// </summary>
	public void absorbBoomerang()
	{
		doDefense();
		defenseSFX();
		absorbcnt++;
		if(absorbcnt>=projectilesp2_qtynow)
		{
			
			absorbcnt=0;
			explodecnt=0;

			gamecontroller.GetComponent<GameControllerScript>().setBoomerang(false);
			gamecontroller.GetComponent<GameControllerScript>().specialMoveComplete();
			gamecontroller.GetComponent<GameControllerScript>().setSupernow(false);

			if(!player.GetComponent<playerScript>().isDeath())
			{
				gamecontroller.GetComponent<GameControllerScript>().addSPDodgeCnt("measp2");
			}


			if(!gamecontroller.GetComponent<GameControllerScript>().isGameover())
			{
				projectilesp2_qty++;
				// At the cap of 14, paglinding is cleared until the next Special B sets it again.
				if(projectilesp2_qty>=14)
				{
					projectilesp2_qty=14;
					paglinding=false;
				}

			}

			projectilesp2_qtynow = projectilesp2_qty;
		}
	}
	/// <summary>
	/// Ends the cut-in freeze and sets the laser flag at the controller. HitCompleteDelegate2
	/// replaces the idle callback, so this clip pauses instead of returning to idle.
	/// </summary>
	void beginPose()
	{
		anim.Resume();
		anim.Play("mea_posebegin");
		audioscript.playSound("poselaser1");
		anim.AnimationCompleted = HitCompleteDelegate2;
		player.GetComponent<playerScript>().resumeAnim();
		gamecontroller.GetComponent<GameControllerScript>().zoomCamera(1f);
		gamecontroller.GetComponent<GameControllerScript>().lerpCamera(0);
		gamecontroller.GetComponent<GameControllerScript>().setSupernow(true);
		iTween.Stop ();
		cutin.transform.position=new Vector2(-450f,20f);
		audioscript.playSound("poselaser");
		gamecontroller.GetComponent<GameControllerScript>().setLaser(true);
	}

	public void damaged()
	{
		audioscript.playSound("damaged");
		anim.Play("mea_hit");
		anim.AnimationCompleted = HitCompleteDelegate;
		addImpact();
	}

	/// <summary>
	/// Stops the repeating damage that drawLaser started, clears the controller flags and gives
	/// dodge credit only if the player is alive.
	/// </summary>
	void laserComplete()
	{
		CancelInvoke("damageOpponent");
		gamecontroller.GetComponent<GameControllerScript>().setLaser(false);
		gamecontroller.GetComponent<GameControllerScript>().setSupernow(false);
		anim.Play("mea_idle");
		anim.AnimationCompleted = HitCompleteDelegate;
		if(!player.GetComponent<playerScript>().isDeath())
		{
			gamecontroller.GetComponent<GameControllerScript>().addSPDodgeCnt("measp1");
		}
		gamecontroller.GetComponent<GameControllerScript>().specialMoveComplete();
		// Starting from 0.6, this reaches the 0.45 floor after about ten lasers.
		delaycuelaser-=0.015f;
		if(delaycuelaser<=0.45f)
		{
			delaycuelaser=0.45f;
		}
	}
	/// <summary>
	/// Picks the row and spawns lineholder 30 units right of this fighter on that row, one
	/// delaycuelaser before drawLaser fires along it.
	/// </summary>
	void initLaserTrail()
	{
		randomy = Random.Range(0,2);
		anim.Resume();
		audioscript.playSound("poselaser2");
		if(randomy==1)
		{
			anim.Play("mea_poseup");
		}
		else
		{
			anim.Play("mea_posedown");
		}
		explodepos = new Vector2 (transform.position.x+30f,transform.position.y-15f+randomy*35);
		Instantiate(lineholder,explodepos,Quaternion.identity);
	}
	void drawLaser()
	{
		audioscript.playSound("laser");
		anim.Resume();
		if(randomy==1)
		{
			anim.Play("mea_shot_up");
		}
		else
		{
			anim.Play("mea_shot_down");
		}
		
		// Each of the 17 segments sits at x+55+32i, minus 12 for the first and 24 for the rest.
		// That places them at offsets 43, 63, 95, 127 and so on, so only the first gap is 20
		// instead of 32.
		for(int i=0;i<17;i++)
		{
			

			lasthadokholder = transform.position.y-15f+randomy*35;
			Vector2 explodepos = new Vector2 (transform.position.x+55f+i*32,transform.position.y-15f+randomy*35);
			if(i>0)
			{
				explodepos.x-=24f;
			}else{
				explodepos.x-=12f;
			}
			Transform nextParticle = Instantiate(laserparticle,explodepos,Quaternion.identity);
			tk2dSpriteAnimator objanimator = nextParticle.gameObject.GetComponent<tk2dSpriteAnimator>();
			if(i==0)
			{
				objanimator.Play("par_lasermeastart");
			}
			else
			{
				objanimator.Play("par_lasermea");
			}
		}

		// Starts damage at once; only laserComplete stops it.
		InvokeRepeating("damageOpponent",0,0.175f);

	}

	/// <summary>
	/// Only opponents named "biu" or "cebol" take damage, each through its own script type. Any
	/// other right-hand fighter is not hit.
	/// </summary>
	void damageOpponent()
	{
		if(gamecontroller.GetComponent<GameControllerScript>().getEnemyRight().GetComponent<enemyBasic>().getEnemyName()=="biu")
		{
			gamecontroller.GetComponent<GameControllerScript>().getEnemyRight().GetComponent<enemyAScript>().setLastHadokY(lasthadokholder);
			gamecontroller.GetComponent<GameControllerScript>().getEnemyRight().GetComponent<enemyAScript>().damaged();
		}
		if(gamecontroller.GetComponent<GameControllerScript>().getEnemyRight().GetComponent<enemyBasic>().getEnemyName()=="cebol")
		{
			gamecontroller.GetComponent<GameControllerScript>().getEnemyRight().GetComponent<enemyDScript>().setLastHadokY(lasthadokholder);
			gamecontroller.GetComponent<GameControllerScript>().getEnemyRight().GetComponent<enemyDScript>().damaged();
		}
	}
	void prepareLinearExplosion()
	{
		// The first explosion comes 0.3 s later, then one every 0.15 s until addLinearExplosion
		// cancels itself.
		InvokeRepeating("addLinearExplosion",0.3f,0.15f);
	}
	void addLinearExplosion()
	{
		gamecontroller.GetComponent<GameControllerScript>().zoomCamera(1f);
		gamecontroller.GetComponent<GameControllerScript>().lerpCamera(0);
		// Each step moves 45 units right along a row offset by randomy*55. Starting from
		// explodecnt 0, the run spawns 16 explosions before the count passes 15, then resets
		// position and counter and reports the move done.
		explodepos = new Vector2 (explodepos.x+45f,transform.position.y-15f+randomy*55);
		Instantiate(laserparticle,explodepos,Quaternion.identity);
		explodecnt++;
		if(explodecnt>15)
		{
			explodecnt=0;
			explodepos = transform.position;
			CancelInvoke("addLinearExplosion");
			gamecontroller.GetComponent<GameControllerScript>().specialMoveComplete();

		}
	}


	// Update is called once per frame
	void Update ()
	{
		// Attack timing pauses while frozen, but a swap-out arc keeps moving.
		if(!freeze)
		{
			basicFireBallUpdate();
		}
		swappingUpdate();

	}
}
