/*
 * Moves a projectile sideways across the screen, using the object tagged GameController and its
 * GameControllerScript for speed scaling, scoring and enemy lookups. Awake sets the direction from
 * the spawn side: spawned left of x=0 it travels right, otherwise left. Each Update moves and
 * spins it, counts it once when it passes x=±10 in its direction of travel, and removes it beyond
 * x=±500. mental kicks it back, awarding score and coins once. OnTriggerEnter destroys an unkicked
 * projectile that touches an Enemy and calls defense or impact methods on that enemy's script.
 */
using UnityEngine;

public class projectileScript : MonoBehaviour {
    public int speed;
    Vector2 velocity;
    /// <summary>
    /// Set the first time the projectile is counted, either in checkScoring or in mental, so it
    /// adds score at most once.
    /// </summary>
    bool added_to_score = false;
    GameObject gamecontroller;
    public float speedmultiplier;
    /// <summary>
    /// Set by mental; a kicked projectile cannot be kicked again, and OnTriggerEnter ignores enemy
    /// contact once it is set.
    /// </summary>
    bool kicked = false;
    float rotatespd = 0;
    /// <summary>
    /// Stops Update from scheduling the delayed dispose more than once for a fast projectile.
    /// </summary>
    bool done=false;
	// Use this for initialization
	void Awake () {
        gamecontroller = GameObject.FindGameObjectWithTag("GameController");
        // The multiplier is read before velocity is built, so velocity already includes it: speed
        // 300 and multiplier 1.5 at x=-200 give (450, 0).
        speedmultiplier = gamecontroller.GetComponent<GameControllerScript>().getProjMultiplier();
        sprite = GetComponent<tk2dSprite>();
        if (transform.position.x < 0)
        {
            velocity = new Vector2(speed*speedmultiplier, 0);
        }
        else
        {
            velocity = new Vector2(-speed*speedmultiplier, 0);
        }
	}

    public void setRotateSpd(int spd)
    {
        rotatespd = spd;
    }

    public void setMultiplier(float multip)
    {
        speedmultiplier = multip;
        // Scales the current velocity, so it stacks on the Awake scaling: 450 with
        // setMultiplier(2) becomes 900, while the stored multiplier is simply replaced.
        velocity.x = velocity.x * speedmultiplier;
    }

    tk2dSprite sprite;

    public void setProjectileType(int code)
    {
        var anima = this.GetComponent<tk2dSpriteAnimator>();
        
        
        // Code 1 chooses the animation from the spawn side, checking the left enemy's name for
        // left-side projectiles and the right enemy's name for right-side ones.
        if (code == 1)
        {
            if (transform.position.x < 0)
            {
                if (gamecontroller.GetComponent<GameControllerScript>().getEnemyLeft().GetComponent<enemyBasic>().getEnemyName() == "mea")
                    anima.Play("hadoken_mea");
                else
                    anima.Play("hadoken_bertha");
            }
            else
            {
                if (gamecontroller.GetComponent<GameControllerScript>().getEnemyRight().GetComponent<enemyBasic>().getEnemyName() == "biu")
                    anima.Play("hadoken_biu");
                else
                    anima.Play("hadoken_duo");
            }
        }
        // Code 2 stops the animation, spins 5 degrees per frame, turns off particle emission and
        // shows the sprite id the controller returns.
        if (code == 2)
        {
            anima.Stop();
            rotatespd = 5;
            ParticleSystem a = this.GetComponent<ParticleSystem>();
            a.enableEmission = false;
            int curr = gamecontroller.GetComponent<GameControllerScript>().getRandGulali();
            sprite.spriteId = curr;
        }
        // Code 3 only stops spinning; any other code leaves the projectile unchanged.
        if (code == 3)
        {
            rotatespd = 0;
        }
    }

    public void slowmo()
    {
        // Replaces velocity with 5 units per second to the right, whatever the earlier direction,
        // and also moves it 5 units at once in local space.
        velocity = new Vector2(5,0);
        transform.Translate(velocity);
    }

    public void faster()
    {
        // Sets 700 to the right no matter which way the projectile was moving.
        velocity = new Vector2(700, 0);
    }

    public void freeze()
    {
        velocity = new Vector2(20, 0);
        transform.Translate(velocity);
        ParticleSystem a = this.GetComponent<ParticleSystem>();
        a.enableEmission = false;
    }

    public void unleashSpecialBiu2()
    {
        
        // Setting speed to 2000 places this projectile in the fast branches of mental and of the
        // off-screen removal in Update.
        speed = 2000;
        velocity = new Vector2(-2000,0);
        ParticleSystem a = this.GetComponent<ParticleSystem>();
        a.enableEmission = true;
    }

    void checkScoring()
    {
        if (!added_to_score)
        {
            // The ±10 line is only checked in the direction of travel; a projectile with zero
            // horizontal velocity is never counted here.
            if (velocity.x < 0)
            {
                if (transform.position.x < -10)
                {
                    added_to_score = true;
                    if (!gamecontroller.GetComponent<GameControllerScript>().isSuperMove())
                        gamecontroller.GetComponent<GameControllerScript>().addScore(1);
                }
            }
            else if (velocity.x > 0)
            {
                if (transform.position.x > 10)
                {
                    added_to_score = true;
                    if (!gamecontroller.GetComponent<GameControllerScript>().isSuperMove())
                        gamecontroller.GetComponent<GameControllerScript>().addScore(1);
                }
            }
        }
    }

    public void mental()
    {
        if (!kicked)
        {
            if (velocity.x < 0)
            {
                // The kick reverses direction and adds 150 upward; when |speed| is under 1000 the
                // new speed is 700, otherwise 1700. With speed 2000 moving left the result is
                // (1700, 150). Zero horizontal velocity stays unchanged but is still marked as
                // kicked.
                if (Mathf.Abs(speed) < 1000)
                {
                    velocity.x = 700;
                }
                else velocity.x = 1700;
                velocity.y = 150;
            }
            else if (velocity.x > 0)
            {
                if (Mathf.Abs(speed) < 1000)
                {
                    velocity.x = -700;
                }
                else velocity.x = -1700;
                velocity.y = 150;
            }
            if (!added_to_score)
            {
                added_to_score = true;
                // During a super move the projectile is marked as counted but earns nothing;
                // otherwise it gives 1 point plus 2 coins when the multiplier is active, or 1 coin
                // when it is not.
                if (!gamecontroller.GetComponent<GameControllerScript>().isSuperMove())
                {
                    gamecontroller.GetComponent<GameControllerScript>().addScore(1);
                    if (gamecontroller.GetComponent<GameControllerScript>().isMultiplier())
                        gamecontroller.GetComponent<GameControllerScript>().addCoin(2);
                    else
                        gamecontroller.GetComponent<GameControllerScript>().addCoin(1);
                }
            }
            kicked = true;
        }
    }

    void dispose()
    {
        // Called by name through Invoke from Update.
        Destroy(this.gameObject);
    }

    void OnTriggerEnter(Collider other)
    {
	if ((other.tag == "Enemy") && (!kicked))
        {
        // Destroy takes effect at the end of the frame, so the code below can still read this
        // projectile's position and tag.
        Destroy(this.gameObject);
		bool special_active=gamecontroller.GetComponent<GameControllerScript>().isSpecial();
		// Outside special mode, the enemy's x position picks the side, and its name picks which
		// script defends; mea and biu also play the defense sound.
		if (!special_active){
		    if (other.transform.position.x < 0)
		    {
			if (other.GetComponent<enemyBasic>().getEnemyName() == "mea")
			{
			    other.GetComponent<enemyBScript>().setLastHadokY(transform.position.y);
			    other.GetComponent<enemyBScript>().doDefense();
			    other.GetComponent<enemyBScript>().defenseSFX();
			}
			if (other.GetComponent<enemyBasic>().getEnemyName() == "bertha")
			{
			    other.GetComponent<enemyCScript>().setLastHadokY(transform.position.y);
			    other.GetComponent<enemyCScript>().doDefense();
			}

		    }
		    else {
			if (other.GetComponent<enemyBasic>().getEnemyName() == "biu")
			{
			    other.GetComponent<enemyAScript>().setLastHadokY(transform.position.y);
			    other.GetComponent<enemyAScript>().doDefense();
			    other.GetComponent<enemyAScript>().defenseSFX();
			}
			if (other.GetComponent<enemyBasic>().getEnemyName() == "cebol")
			{
			    other.GetComponent<enemyDScript>().setLastHadokY(transform.position.y);
			    other.GetComponent<enemyDScript>().doDefense();
			}
		    }
		}
		else {
		    // In special mode, ProjectileSoft-tagged projectiles call addImpactSoft and all others
		    // call addImpact; only the left-side enemies also take damaged during a super move.
		    if (other.transform.position.x < 0)
		    {
			if (other.GetComponent<enemyBasic>().getEnemyName() == "mea")
			{
			    other.GetComponent<enemyBScript>().setLastHadokY(transform.position.y);
			    if (this.tag == "ProjectileSoft")
				other.GetComponent<enemyBScript>().addImpactSoft();
			    else other.GetComponent<enemyBScript>().addImpact();
			    if (gamecontroller.GetComponent<GameControllerScript>().isSuperMove())
			    {
				other.GetComponent<enemyBScript>().damaged();
			    }
			}
			if (other.GetComponent<enemyBasic>().getEnemyName() == "bertha")
			{
			    other.GetComponent<enemyCScript>().setLastHadokY(transform.position.y);
			    if (this.tag == "ProjectileSoft")
				other.GetComponent<enemyCScript>().addImpactSoft();
			    else other.GetComponent<enemyCScript>().addImpact();
			    if (gamecontroller.GetComponent<GameControllerScript>().isSuperMove())
			    {
				other.GetComponent<enemyCScript>().damaged();
			    }
			}

		    }
		    else {
			if (other.GetComponent<enemyBasic>().getEnemyName() == "biu")
			{
			    other.GetComponent<enemyAScript>().setLastHadokY(transform.position.y);
			    if (this.tag == "ProjectileSoft")
				other.GetComponent<enemyAScript>().addImpactSoft();
			    else other.GetComponent<enemyAScript>().addImpact();
			}
			if (other.GetComponent<enemyBasic>().getEnemyName() == "cebol")
			{
			    other.GetComponent<enemyDScript>().setLastHadokY(transform.position.y);
			    if (this.tag == "ProjectileSoft")
				other.GetComponent<enemyDScript>().addImpactSoft();
			    else other.GetComponent<enemyDScript>().addImpact();
			}
		    }
		}
    }
    }

	// Update is called once per frame
	void Update () {
        // Movement is in units per second and in world space, but rotation is applied per frame
        // and does not use deltaTime.
        transform.Translate(velocity * Time.deltaTime, Space.World);
        transform.Rotate(new Vector3(0, 0, rotatespd));
        checkScoring();
        if (tag == "Trail")
        {
            // Trail-tagged projectiles stop once they pass x=400.
            if (transform.position.x > 400f)
            {
                velocity = Vector2.zero;
            }
        }
        if ((transform.position.x < -500) || (transform.position.x > 500))
        {
            // Slow projectiles are destroyed as soon as they pass ±500; projectiles with |speed|
            // of 1000 or more are disposed 5 seconds later.
            if (Mathf.Abs(speed) < 1000)
            {
                Destroy(this.gameObject);
            }
            else
            {
                
                if (!done)
                {
                    done = true;
                    Invoke("dispose", 5);
                }
            }
        }
	}
}
