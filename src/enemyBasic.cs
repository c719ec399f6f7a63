/*
 * Holds the behaviour shared by the enemy fighters the code names "mea", "bertha", "biu" and
 * "cebol". getAllRef caches references and init sets activenow. After that, basicFireBallUpdate,
 * called from a subclass's Update, accumulates time and at each interval calls prepareToHadoken.
 * That method calls the changeToAttackSprite hook and schedules doHadoken or throwFruit 0.25 s
 * later, choosing by segmentnow, hadokencnt and which side of x 0 the fighter stands on. throwAway
 * starts an arc that swappingUpdate animates until the fighter leaves the top, then asks the
 * controller to bring in its partner.
 */
using UnityEngine;

public class enemyBasic : MonoBehaviour
{
	/// <summary>
	/// Seconds until the next attack, recomputed after each one.
	/// </summary>
	protected float attackrate = 0.75f;//0.75 per sec
	protected float attacktimer=0f;
	protected bool freeze=false;
	protected tk2dSpriteAnimator anim;
	public Transform projectile;
	public Transform projectileSoft;
	public Transform particleLempar;
	protected string enemyname;
	protected float lasthadoky;
	protected string state;

	/// <summary>
	/// Attack pattern index set by changeHadokenVars. prepareToHadoken groups it by exact value and
	/// by remainder mod 3.
	/// </summary>
	int segmentnow=1;
	int hadoken_lowrand=1;
	int hadoken_higrand=5;
	/// <summary>
	/// The attack interval is Random.Range(lowrand, highrand)/5 plus this value. The int range
	/// excludes highrand, so 1, 5 and 0.75 give intervals from 0.95 to 1.55 s.
	/// </summary>
	float hadoken_mindelay=0.75f;
	int hadokencnt=0;

	protected GameObject gamecontroller;
	bool activenow = false;

	Vector2 projectilepos;
	Vector2 velocity;

	/// <summary>
	/// Sound players taken from the controller's left fighter (mea, bertha) and right fighter (biu,
	/// duo). They are fetched in getAllRef and again in resume.
	/// </summary>
	meaAudioScript meaaudio;
	biuAudioScript biuaudio;
	berthaAudioScript berthaaudio;
	duoAudioScript duoaudio;

	bool swapping=false;
	// Use this for initialization

	public void init()
	{
		state = "idle";
		hadoken_lowrand=1;
		hadoken_higrand=Random.Range(0,8);
		hadoken_mindelay=1f;
		activenow = true;
		velocity = Vector2.zero;
		attackrate = (Random.Range(hadoken_lowrand,hadoken_higrand)/5f)+hadoken_mindelay;
	}

	public void getAllRef()
	{
		gamecontroller = GameObject.FindGameObjectWithTag("GameController");
		anim = GetComponent <tk2dSpriteAnimator> (); 
		meaaudio = gamecontroller.GetComponent<GameControllerScript>().getEnemyLeft().GetComponent<meaAudioScript>();
		biuaudio = gamecontroller.GetComponent<GameControllerScript>().getEnemyRight().GetComponent<biuAudioScript>();
		berthaaudio = gamecontroller.GetComponent<GameControllerScript>().getEnemyLeft().GetComponent<berthaAudioScript>();
		duoaudio = gamecontroller.GetComponent<GameControllerScript>().getEnemyRight().GetComponent<duoAudioScript>();
	}
	public string getEnemyName()
	{
		return enemyname;
	}
	protected void setEnemyName(string name)
	{
		enemyname = name;
	}
	public void setLastHadokY(float ypos)
	{
		lasthadoky = ypos;
	}
	public virtual void resetProgressionVar()
	{
		//empty
	}
	public void stop()
	{
		freeze=true;
	}
	public void resume()
	{
		// While the controller reports the game paused, the fighter stays frozen.
		if(!GameControllerScript.Instance.GameIsPaused)
		{
			freeze=false;
			meaaudio = gamecontroller.GetComponent<GameControllerScript>().getEnemyLeft().GetComponent<meaAudioScript>();
			biuaudio = gamecontroller.GetComponent<GameControllerScript>().getEnemyRight().GetComponent<biuAudioScript>();
			berthaaudio = gamecontroller.GetComponent<GameControllerScript>().getEnemyLeft().GetComponent<berthaAudioScript>();
			duoaudio = gamecontroller.GetComponent<GameControllerScript>().getEnemyRight().GetComponent<duoAudioScript>();
		}
	}
	public void goToAnim(string label)
	{
		anim.Play(label);
	}
	public string getState()
	{
		return state;
	}
	protected void prepareToHadoken()
	{
		changeToAttackSprite();
		// Branch order matters here. Segment 1 also matches mod 3 == 1, and 2 is caught before the
		// mod-3 branches, so 5, 8 and so on reach the last branch. hadokencnt is already
		// incremented, so under an every-4th rule the first fruit is the fourth attack.
		if(segmentnow==0)
		{
			//0-base
			if(hadokencnt%4==0)
			{
				Invoke("throwFruit",0.25f);
			}
			else{
				Invoke("doHadoken",0.25f);
			}
		}
		else if(segmentnow%3==1 || segmentnow==1)
		{
			//1-lawan sejajar yg depan sendiri
			if(hadokencnt%4==0)
			{
				Invoke("throwFruit",0.25f);
			}
			else{
				Invoke("doHadoken",0.25f);
			}
		}
		else if(segmentnow==2)
		{
			//2-bs miring

			int tataletakposisi = Random.Range(0,2);
			if(transform.position.x<0)//4,5
			{
				if(hadokencnt%2==0)
				{
					Invoke("throwFruit",0.25f);
				}
				else{
					Invoke("doHadoken",0.25f);
				}
			}
			else{
				///satu syg biu dan cebol
				if(hadokencnt%2==0)
				{
					Invoke("throwFruit",0.25f);
				}
				else{
					Invoke("doHadoken",0.25f);
				}

			}
		}
		else if(segmentnow%3==0)
		{
			//3-paling sulit semuanya nge cebol

			if(transform.position.x<0)
			{
				if(hadokencnt%2==0)
				{
					Invoke("throwFruit",0.25f);
				}
				else{
					Invoke("doHadoken",0.25f);
				}
			}
			else{
				if(hadokencnt%4==0)
				{
					Invoke("throwFruit",0.25f);
				}
				else{
					Invoke("doHadoken",0.25f);
				}
			}

		}
		else if(segmentnow%3==2)
		{
			if(transform.position.x<0)
			{
				if(hadokencnt%2==0)
				{
					Invoke("throwFruit",0.25f);
				}
				else{
					Invoke("doHadoken",0.25f);
				}
			}
			else{
				if(hadokencnt%3==0)
				{
					Invoke("throwFruit",0.25f);
				}
				else{
					Invoke("doHadoken",0.25f);
				}
			}
		}
	}
	public void throwAway()
	{
		swapping = true;

		if(transform.position.x<0)
		{
			velocity = new Vector2(-300f,400f);
		}
		else{
			velocity = new Vector2(300f,400f);
		}
	}
	public virtual void doomMode()
	{

	}
	public void reset(bool reviving)
	{
		GameObject cutin = GameObject.FindGameObjectWithTag("cutin");
		// iTween.Stop() with no arguments halts every tween in the scene. CancelInvoke drops every
		// pending Invoke on this component, including special-move chains. When reviving, segment
		// and progression values are kept.
		cutin.transform.position=new Vector2(-450f,15f);
		iTween.Stop ();
		CancelInvoke();
		if(!reviving)
		{
			segmentnow=1;
			hadokencnt=0;
			resetProgressionVar();
		}
		anim.Resume();
		init();
	}
	/// <summary>
	/// Spawns a type-1 projectile. mea and bertha throw from 25 units right. biu and cebol throw
	/// from 35 units left, but only when at x&gt;0, and cebol uses the duo sound.
	/// </summary>
	void doHadoken()
	{
		if(enemyname=="mea")
		{
			projectilepos = new Vector2 (transform.position.x+25f,transform.position.y-15f);
			meaaudio.playSound("hadok");
		}
		if(enemyname=="bertha")
		{
			projectilepos = new Vector2 (transform.position.x+25f,transform.position.y-5f);
			berthaaudio.playSound("hadok");
		}
		
		if(transform.position.x>0)
		{
			if(enemyname=="biu")
			{
				projectilepos = new Vector2 (transform.position.x-35f,transform.position.y-15f);
				biuaudio.playSound("hadok");
			}
			if(enemyname=="cebol")
			{
				projectilepos = new Vector2 (transform.position.x-35f,transform.position.y-5f);
				duoaudio.playSound("hadok");
			}
		}
		
		Transform projectileObj = Instantiate(projectile,projectilepos,Quaternion.identity);
		GameObject projectileObjclone = projectileObj.gameObject;
		projectileObjclone.GetComponent<projectileScript>().setProjectileType(1);
		Instantiate(particleLempar,projectilepos,Quaternion.identity);
	}


	/// <summary>
	/// The fruit is type 2 and starts 35 units above the y-14 base. On segments divisible by 3,
	/// including 0, it gets multiplier 0.85.
	/// </summary>
	void throwFruit()
	{
		
		int randomy = 35;
		if(transform.position.x<0)
		{
			projectilepos = new Vector2 (transform.position.x+25f,transform.position.y-14f+randomy);
			if(enemyname=="mea")
			{
				meaaudio.playSound("throw");
			}else{
				berthaaudio.playSound("throw");
			}
		}
		if(transform.position.x>0)
		{
			projectilepos = new Vector2 (transform.position.x-35f,transform.position.y-14f+randomy);
			if(enemyname=="biu")
			{
				biuaudio.playSound("throw");
			}else{
				duoaudio.playSound("throw");
			}
		}
		
		Transform projectileObj = Instantiate(projectileSoft,projectilepos,Quaternion.identity);
		GameObject projectileObjclone = projectileObj.gameObject;
		projectileObjclone.GetComponent<projectileScript>().setProjectileType(2);
		if(segmentnow%3==0)//kalo bs perempuan kenanya dload
		{
			projectileObjclone.GetComponent<projectileScript>().setMultiplier(0.85f);
		}
			
	}

	protected virtual void changeToAttackSprite()
	{

	}
	/// <summary>
	/// Resets the timer and count. The first attack comes after exactly mindelay, and later ones
	/// add a random extra.
	/// </summary>
	public void changeHadokenVars(int lowrand,int highrand,float mindelay,int segmentcnt)
	{
		attacktimer=0f;
		hadoken_lowrand = lowrand;
		hadoken_higrand = highrand;
		hadoken_mindelay = mindelay;
		segmentnow=segmentcnt;
		attackrate = hadoken_mindelay;
		hadokencnt=0;
	}
	protected void basicFireBallUpdate()
	{
		if(activenow)
		{
			if(!gamecontroller.GetComponent<GameControllerScript>().isGameover())
			{
				attacktimer+=Time.deltaTime;
				
				if(attacktimer>=attackrate)
				{
					// Subtracting instead of zeroing keeps the overshoot, so frame timing does not
					// stretch the attack rhythm.
					attacktimer-=attackrate;
					attackrate = (Random.Range(hadoken_lowrand,hadoken_higrand)/5f)+hadoken_mindelay;
					hadokencnt++;
					//attack
					prepareToHadoken();
				}
			}
		}
	}
	protected void swappingUpdate()
	{
		if(swapping)
		{

			// Rotates 20 degrees per frame regardless of frame time. It bounces between x ±350
			// while rising at 400 units/s until y passes 250.
			transform.Translate(velocity*Time.deltaTime,Space.World);
			transform.Rotate(new Vector3(0,0,20));

			if(transform.position.x>350f)
			{
				velocity.x=-400f;
			}
			if(transform.position.x<-350f)
			{
				velocity.x=400;
			}
			if(transform.position.y>250f)
			{
				//dah ilang, ganti yg lain
				velocity.x=0f;
				velocity.y=0f;
				swapping=false;

				// Brings in the partner. The controller then records which fighter left,
				// swapComplete lets the player continue 0.4 s later, and this fighter is parked
				// upright at x ±240, y -52 on its own side.
				if(enemyname=="biu")
				{
					//ganti cebol
					gamecontroller.GetComponent<GameControllerScript>().enterFighter("cebol");
				}
				if(enemyname=="cebol")
				{
					//ganti biu
					gamecontroller.GetComponent<GameControllerScript>().enterFighter("biu");
				}

				
				if(enemyname=="mea")
				{
					gamecontroller.GetComponent<GameControllerScript>().enterFighter("bertha");
				}
				if(enemyname=="bertha")
				{
					gamecontroller.GetComponent<GameControllerScript>().enterFighter("mea");
				}



				gamecontroller.GetComponent<GameControllerScript>().setSwappedFighter(enemyname);
				Invoke("swapComplete",0.4f);

				if(transform.position.x>0)
				{
					transform.position = new Vector2(240,-52); 
				}else{
					transform.position = new Vector2(-240,-52); 
				}
				
				transform.rotation=Quaternion.identity;

			}

		}
	}
	void swapComplete()
	{
		GameObject tPlayer = GameObject.FindGameObjectWithTag("Player");
		tPlayer.GetComponent<playerScript>().continueAfterRevived();
	}


	// Update is called once per frame
	void Update ()
	{
	}
}
