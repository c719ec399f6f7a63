/*
 * Drives the player character: a tap jumps on the ground or starts a timed spin kick in the air,
 * and each frame gravity and movement go through CharacterCollision. A projectile touched during a
 * kick is deflected for a coin, and any other trigger contact is a hit. The barrier absorbs a hit;
 * otherwise the player dies and then revives with the revive powerup, pauses for the resume popup,
 * or goes to prepareGameOver. Jump, kick and deflect counters reset in mulainow.
 */
using UnityEngine;

public class playerScript : MonoBehaviour
{
	public float gravity = 900f;
	public float jumpspeed = 400f;
	public float kicktime = 0.3f;
	public Transform coin;
	public GameObject barrier;

	CharacterCollision controller;
	tk2dSpriteAnimator anim;
	GameObject gamecontroller;
	Vector3 velocity;
	Vector3 startpos;

	bool death = false;
	bool controllable = false;
	bool paused = false;
	bool barrieron = false;
	bool hitfromleft = false;
	/// <summary>
	/// Seconds left of the spin kick. While above zero, projectiles are deflected and no new kick
	/// can start.
	/// </summary>
	float kicktimer = 0f;

	int jumpcnt = 0;
	int spinkickcnt = 0;
	int deflectcnt = 0;

	void Awake()
	{
		controller = GetComponent<CharacterCollision>();
		anim = GetComponent<tk2dSpriteAnimator>();
		gamecontroller = GameObject.FindGameObjectWithTag("GameController");
		startpos = transform.position;
	}

	public void mulainow()
	{
		resetCounterAch();
		controllable = true;
	}

	public bool isDeath()
	{
		return death;
	}

	void Update()
	{
		if (paused)
		{
			return;
		}

		if (controllable && !death && !gamecontroller.GetComponent<GameControllerScript>().GameIsPaused && Input.GetMouseButtonDown(0))
		{
			if (controller.collisions.below)
			{
				//jump
				velocity.y = jumpspeed;
				jumpcnt++;
				anim.Play("player_jump");
			}
			else if (kicktimer <= 0f)
			{
				//spin kick in the air
				kicktimer = kicktime;
				spinkickcnt++;
				anim.Play("player_spinkick");
			}
		}

		if (kicktimer > 0f)
		{
			kicktimer -= Time.deltaTime;
		}

		// At 60 fps velocity.y drops by 15 a frame (900/60), so a 400 jump rises for about 0.44 s.
		velocity.y -= gravity * Time.deltaTime;
		controller.Move(velocity * Time.deltaTime);
		// Zeroing on contact keeps gravity from building up on the ground and ends upward speed at
		// a ceiling.
		if (controller.collisions.below || controller.collisions.above)
		{
			velocity.y = 0f;
		}

		// Idle resumes only after landing with the kick over. The name check avoids restarting
		// idle every frame.
		if (controller.collisions.below && !death && kicktimer <= 0f && anim.CurrentClip.name != "player_idle")
		{
			anim.Play("player_idle");
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (death)
		{
			return;
		}

		// During a kick any projectile-tagged contact returns here and is never a hit, even when
		// it has neither script.
		if (kicktimer > 0f && (other.tag == "Projectile" || other.tag == "ProjectileSoft"))
		{
			if (other.GetComponent<projectileScript>() != null)
			{
				other.GetComponent<projectileScript>().mental();
				deflected();
			}
			else if (other.GetComponent<volleyScript>() != null && !other.GetComponent<volleyScript>().isDeflected())
			{
				other.GetComponent<volleyScript>().deflect();
				deflected();
			}
			return;
		}

		getHit(other);
	}

	void deflected()
	{
		deflectcnt++;
		Instantiate(coin, transform.position, Quaternion.identity);
	}

	void getHit(Collider other)
	{
		GameControllerScript game = gamecontroller.GetComponent<GameControllerScript>();

		if (barrieron)
		{
			//special move objects go on, or the special would never end
			if (other.GetComponent<projectileScript>() != null)
			{
				Destroy(other.gameObject);
			}

			if (game.isSuperMove())
			{
				game.destroyBarrierAfterThis();
			}
			else
			{
				destroyBarrier();
				game.nullPowerup();
			}
			return;
		}

		death = true;
		kicktimer = 0f;
		// Saved so beginReviveSequence throws away the enemy on the side the hit came from.
		hitfromleft = other.transform.position.x < transform.position.x;
		anim.Play("player_death");

		if (game.getCurentPowerup() == "revive")
		{
			if (game.isSuperMove())
			{
				game.setWaitSuperRevive(true);
			}
			else
			{
				beginReviveSequence();
			}
			return;
		}

		game.resetSP();
		// Until hasShownGameOverResumePopup is set, a death pauses the game and offers the resume
		// popup; after that it goes to prepareGameOver.
		if (!game.hasShownGameOverResumePopup)
		{
			game.PauseGame();
			game.uiManager.gameOverResumePopup.Show();
		}
		else
		{
			game.prepareGameOver();
		}
	}

	public void beginReviveSequence()
	{
		GameControllerScript game = gamecontroller.GetComponent<GameControllerScript>();
		game.resetSP();
		game.setReviving();
		game.resetGame();
		// revive turns control back on, so it is switched off again below until
		// continueAfterRevived.
		revive();

		//the fighters hold their fire until the new one is in
		controllable = false;
		game.getEnemyLeft().GetComponent<enemyBasic>().stop();
		game.getEnemyRight().GetComponent<enemyBasic>().stop();
		if (hitfromleft)
		{
			game.getEnemyLeft().GetComponent<enemyBasic>().throwAway();
		}
		else
		{
			game.getEnemyRight().GetComponent<enemyBasic>().throwAway();
		}
	}

	public void continueAfterRevived()
	{
		gamecontroller.GetComponent<GameControllerScript>().unfreezeEnemies();
		controllable = true;
	}

	public void revive()
	{
		death = false;
		controllable = true;
		paused = false;
		kicktimer = 0f;
		velocity = Vector3.zero;
		transform.position = startpos;
		anim.Play("player_idle");
	}

	public void pauseAnim()
	{
		// Update returns at once while paused, so gravity, movement and the kick timer all stop.
		paused = true;
		anim.Pause();
	}

	public void resumeAnim()
	{
		paused = false;
		anim.Resume();
	}

	public void enableBarrier()
	{
		barrieron = true;
		barrier.SetActive(true);
	}

	public void destroyBarrier()
	{
		barrieron = false;
		barrier.SetActive(false);
	}

	public int getJumpCount()
	{
		return jumpcnt;
	}

	public int getSpinKickCount()
	{
		return spinkickcnt;
	}

	public int getDeflectCount()
	{
		return deflectcnt;
	}

	public void resetCounterAch()
	{
		jumpcnt = 0;
		spinkickcnt = 0;
		deflectcnt = 0;
	}
}
