/*
 * A returnable ball that moves right and reverses each time deflect is called, growing faster by
 * 0, 25 or 50 on each bounce. Once its bounce count passes the left character's limit, it ends the
 * special move. It also ends on reaching x 400 or on touching the "biu" or "cebol" enemy, which
 * defends. isDeflected reports whether it is heading left.
 */
using UnityEngine;

public class volleyScript : MonoBehaviour {
    Vector2 velocity;
    /// <summary>
    /// Bounces so far, compared against getBouncelimit in deflect.
    /// </summary>
    int deflectcnt;
	// Use this for initialization
	void Start () {
        velocity = new Vector2(250, 0);
	}

    void resumeanim()
    {
        GetComponent<tk2dSpriteAnimator>().Resume();
        GetComponent<tk2dSpriteAnimator>().Play("par_berthatenis");
    }

    public void deflect() {
        GameObject target = GameObject.FindGameObjectWithTag("GameController");
        // Random.Range with int bounds returns 0, 1 or 2, so the speed grows by 0, 25 or 50 and
        // its sign flips; for example, 250 with a roll of 2 becomes -300, and -300 with a roll of
        // 1 becomes 325.
        velocity = new Vector2(-1*(velocity.x+Mathf.Sign(velocity.x)*Random.Range(0,3)*25), 0);
        deflectcnt++;
        target.GetComponent<GameControllerScript>().charleft.GetComponent<enemyCScript>().deflectSFX();
        // The animator is stopped and a fixed frame is shown; resumeanim restarts the animation
        // 0.125 s later.
        GetComponent<tk2dSpriteAnimator>().Stop();
        GetComponent<tk2dSprite>().spriteId = 147;
        Invoke("resumeanim", 0.125f);
        // Mirrors the sprite horizontally so it faces the new direction.
        GetComponent<tk2dSprite>().scale = new Vector3(GetComponent<tk2dSprite>().scale.x * -1, GetComponent<tk2dSprite>().scale.y,GetComponent<tk2dSprite>().scale.z);
        GameObject thisplayer = GameObject.FindGameObjectWithTag("Player");
        // With a limit of n, the ball is destroyed on deflect number n+1.
        if (deflectcnt > target.GetComponent<GameControllerScript>().charleft.GetComponent<enemyCScript>().getBouncelimit()) {
            Destroy(this.gameObject);
            target.GetComponent<GameControllerScript>().charleft.GetComponent<enemyCScript>().devolveBertha();
            target.GetComponent<GameControllerScript>().specialMoveComplete();
            if (!thisplayer.GetComponent<playerScript>().isDeath())
                target.GetComponent<GameControllerScript>().addSPDodgeCnt("berthasp1");
        }

	}

    public bool isDeflected() {
        // It starts moving right and each deflect flips the sign, so this is true after an odd
        // number of bounces.
        if (velocity.x < 0)
            return true;
        return false;
    }

    void OnTriggerEnter(Collider other) {
        GameObject gamecontroller = GameObject.FindGameObjectWithTag("GameController");
        if (other.tag == "Enemy") {
            if (other.GetComponent<enemyBasic>().getEnemyName() == "biu") {
                other.GetComponent<enemyAScript>().setLastHadokY(transform.position.y);
                other.GetComponent<enemyAScript>().doDefense();
                other.GetComponent<enemyAScript>().defenseSFX();
                gamecontroller.GetComponent<GameControllerScript>().specialMoveComplete();
                Destroy(this.gameObject);
                gamecontroller.GetComponent<GameControllerScript>().getEnemyLeft().GetComponent<enemyCScript>().devolveBertha();
            }
            if (other.GetComponent<enemyBasic>().getEnemyName() == "cebol") {
                other.GetComponent<enemyDScript>().setLastHadokY(transform.position.y);
                other.GetComponent<enemyDScript>().doDefense();
                gamecontroller.GetComponent<GameControllerScript>().specialMoveComplete();
                Destroy(this.gameObject);
                gamecontroller.GetComponent<GameControllerScript>().getEnemyLeft().GetComponent<enemyCScript>().devolveBertha();
            }

        }
    }
        // Update is called once per frame
        void Update () {
        // Only a rightward exit is checked here.
        if (transform.position.x > 400) {
            GameObject gamecontroller = GameObject.FindGameObjectWithTag("GameController");
            gamecontroller.GetComponent<GameControllerScript>().specialMoveComplete();
            Destroy(this.gameObject);
        }
        transform.Translate(velocity * Time.deltaTime, Space.World);
	}
}
