/*
 * A projectile that flies left and, after 0.2 s, eases vertically across the line at y -52,
 * damaging a left-side enemy it touches.
 */
using UnityEngine;

public class trickShotScript : MonoBehaviour {
    Vector2 velocity;
    GameObject gamecontroller;
    float targety;
    bool changey;
	// Use this for initialization
	void Start () {
        // The same -52 threshold picks the top or bottom animation here and sets the direction of
        // the vertical move in changeYNow.
        if (transform.position.y > -52f)
            GetComponent<tk2dSpriteAnimator>().Play("par_duo1top");
        else GetComponent<tk2dSpriteAnimator>().Play("par_duo1bot");
        transform.rotation = Quaternion.Euler(new Vector3(0, 0, 90));
        gamecontroller = GameObject.FindGameObjectWithTag("GameController");
        velocity = new Vector2(-300, 0);
        Invoke("changeYNow", 0.2f);
	}

   void changeYNow()
    {
        changey = true;
        if (transform.position.y > -52f)
            targety = transform.position.y - 60f;
        else targety = transform.position.y + 60f;
    }

    void OnTriggerEnter(Collider other) {
        if (other.tag == "Enemy") {
            // Only hits left of x 0 count; the name "mea" uses enemyBScript and any other name
            // uses enemyCScript.
            if (transform.position.x < 0) {
                if (other.GetComponent<enemyBasic>().getEnemyName() == "mea") {
                    other.GetComponent<enemyBScript>().setLastHadokY(transform.position.y);
                    other.GetComponent<enemyBScript>().damaged();
                } else {
                    other.GetComponent<enemyCScript>().setLastHadokY(transform.position.y);
                    other.GetComponent<enemyCScript>().damaged();
                }
                Destroy(this.gameObject);
            }
        }
    }

	// Update is called once per frame
	void Update () {
        if (changey)
            transform.position = Vector2.Lerp(transform.position, new Vector2(transform.position.x, targety), Time.deltaTime * 5);
        if (transform.position.x < -700)
            Destroy(this.gameObject);
        transform.Translate(velocity * Time.deltaTime, Space.World);
	}
}
