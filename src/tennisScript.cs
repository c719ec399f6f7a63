/*
 * A thrown tennis ball for a special move, driven through phases. In phase 0 it rises and falls
 * under gravity until it is low enough for the left character to smash it. In phase 1 it flies
 * down-right to the floor, dents, shakes the screen and waits. In phase 2 it bounces away to the
 * right. The game controller is looked up once in Start and used for sounds, shakes, dodge counts
 * and completion; the ball ends either by hitting the right-side enemy or by passing x 700, and
 * both paths call specialMoveComplete.
 */
using UnityEngine;

public class tennisScript : MonoBehaviour {
    /// <summary>
    /// Units per second; Update multiplies it by Time.deltaTime before moving.
    /// </summary>
    Vector2 velocity;
    float gravityspd = 10, gravitylimit = 200;
    int deflectcnt;
    int phase;
    /// <summary>
    /// Seconds spent lying dented on the floor in phase 1.
    /// </summary>
    float spincnt = 0;
    tk2dSpriteAnimator anim;
    GameObject gamecontroller;
    /// <summary>
    /// Makes the floor shake and the toIdle call fire only once.
    /// </summary>
    bool shaked;
	// Use this for initialization
	void Start () {
        velocity = new Vector2(0, 350);
        anim = GetComponent<tk2dSpriteAnimator>();
        gamecontroller = GameObject.FindGameObjectWithTag("GameController");
	}

    void OnTriggerEnter(Collider other) {
        if (other.tag == "Enemy")
        {
            // Only hits on the right half count, and the component used is chosen by the name of
            // the controller's right enemy, not by the collider's own name.
            if (other.transform.position.x > 0) {
                if (gamecontroller.GetComponent<GameControllerScript>().getEnemyRight().GetComponent<enemyBasic>().getEnemyName() == "biu") {
                    other.GetComponent<enemyAScript>().setLastHadokY(transform.position.y);
                    other.GetComponent<enemyAScript>().damaged();
                    Destroy(this.gameObject);
                    gamecontroller.GetComponent<GameControllerScript>().specialMoveComplete();
                } else {
                    other.GetComponent<enemyDScript>().setLastHadokY(transform.position.y);
                    other.GetComponent<enemyDScript>().damaged();
                    Destroy(this.gameObject);
                    gamecontroller.GetComponent<GameControllerScript>().specialMoveComplete();
                }
            }
        }
    }

    void smashBall()
    {
        phase = 1;
        gamecontroller.GetComponent<GameControllerScript>().charleft.GetComponent<enemyCScript>().smackSFX();
    }

    void playSpinAnim()
    {
        anim.Play("tenis_spin");
    }

    void toIdle()
    {
        gamecontroller.GetComponent<GameControllerScript>().charleft.GetComponent<enemyCScript>().toBertha2Idle();
    }

	// Update is called once per frame
	void Update () {
        if (phase == 0)
        {
            // Gravity is taken off once per frame, not scaled by time, and the fall speed is
            // capped at -200; starting from 350 the ball peaks after 35 frames.
            velocity = new Vector2(velocity.x, Mathf.Max(velocity.y - gravityspd, -gravitylimit));
            // IsInvoking keeps the smash from being scheduled again on every frame while its 0.125
            // s delay runs.
            if ((transform.position.y < 50) && (velocity.y < 0) && !IsInvoking("smashBall"))
            {
                Invoke("smashBall", 7.5f / 60f);
                gamecontroller.GetComponent<GameControllerScript>().charleft.GetComponent<enemyCScript>().smashSpritePlay();
            }
        }
        if (phase == 1)
        {
            // Reset at the start of every phase 1 frame, so once the ball is below -70 the zeroing
            // below has to run again each frame.
            velocity = new Vector2(1910, -1000);
            if (transform.position.y < -70)
            {
                velocity.y = 0;
                velocity.x = 0;
                anim.Play("tenis_penyok");
                spincnt += Time.deltaTime;
                if (!shaked) { 
                    shaked = true;
                    gamecontroller.GetComponent<GameControllerScript>().beginShakeVertical();
                   Invoke("toIdle", 0.4f);
                }
                // After 0.53 s on the floor the switch to phase 2 happens in the same frame, so
                // the new velocity is kept; phase 2 has no branch, so this velocity then stays
                // constant.
                if (spincnt > 0.53f)
                {
                    
                    phase = 2;
                    velocity.x = 1500;
                    velocity.y = 250f;
                    Invoke("playSpinAnim", 0.1f);
                    GameObject target = GameObject.FindGameObjectWithTag("Player");
                    if (!target.GetComponent<playerScript>().isDeath())
                        gamecontroller.GetComponent<GameControllerScript>().addSPDodgeCnt("berthasp2");
                    gamecontroller.GetComponent<GameControllerScript>().charleft.GetComponent<enemyCScript>().devolveBertha();
                }
            }
        }
        // Destroy takes effect at the end of the frame, so the Translate below still runs once
        // more.
        if (transform.position.x > 700)
        {
            Destroy(this.gameObject);
            gamecontroller.GetComponent<GameControllerScript>().specialMoveComplete();
        }
        transform.Translate(velocity*Time.deltaTime, Space.World);
	}
}
