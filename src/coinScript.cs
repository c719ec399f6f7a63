/*
 * Throws a coin sideways under capped gravity and bounces it lower on each ground hit. Once it has
 * settled, it blinks and then destroys itself.
 */
using UnityEngine;

public class coinScript : MonoBehaviour {

	Vector2 velocity;

	public float gravityspd;
	public float gravitylimit;

	bool onground = false;

	int blinkinviscnt = 0;

	Rigidbody body;

	// Use this for initialization
	void Start () {

		body = GetComponent<Rigidbody>();
		velocity.x = Random.Range(-100, 100);
	}
	
	// Update is called once per frame
	void Update () {


	}

	void FixedUpdate(){
		if (!onground) {
			// Each step lowers y velocity by gravityspd*dt*55, floored at -gravitylimit.
			velocity = new Vector2(velocity.x, Mathf.Max(velocity.y - gravityspd * Time.deltaTime * 55f, -gravitylimit));
		}
		body.velocity = velocity * Time.deltaTime * 35f;
	}

	void blinking(){
		if(blinkinviscnt % 2 == 0)
		{
			GetComponent<tk2dSprite>().color = new Color(1f,1f,1f,0f);
		}
		else
		{
			GetComponent<tk2dSprite>().color = new Color(1f,1f,1f,1f);
		}
		blinkinviscnt++;
		// The first call comes 1 s after settling and then every 0.06 s, so the 11th call destroys
		// the coin about 1.6 s after it lands.
		if(blinkinviscnt >= 11)
		{
			blinkinviscnt = 0;
			CancelInvoke("blinking");
			Destroy(gameObject);
		}
	}

    void OnCollisionEnter(Collision other){
		
		if(other.collider.tag == "Ground"){

			velocity.y = -velocity.y / 1.5f;
			// Each bounce halves the limit. For example, 200 becomes 100, then 50, then 25, and
			// the coin settles on the third bounce.
			gravitylimit *= 0.5f;
			if(gravitylimit < 50){
				velocity.y = 0;
				velocity.x = 0;
				onground = true;
				InvokeRepeating("blinking",1f,0.06f);
			}
		}
	}
}
