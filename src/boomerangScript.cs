/*
 * Moves a boomerang right until it passes x = 240, where it stops and cues the right-hand enemy to
 * defend or raise a barrier, chosen by that enemy's name. After prepareComeBack's delay, comeBack
 * sends it left while easing its height. When it touches an enemy on the left half, it hands over
 * its y position and is absorbed and destroyed.
 */
using UnityEngine;

public class boomerangScript : MonoBehaviour {

	public int speed; 
	private int phase = 1;
	private Vector2 velocity;
	public float speedmultiplier;
	private bool ease_on;
	private float targety;
	
	private GameObject gamecontroller;
	private GameObject enemyright;
	
	private string enemyname;

	void Awake () {

		gamecontroller = GameObject.FindGameObjectWithTag("GameController");
		// Velocity is built once from the inspector values, so a later change to speed only
		// matters where velocity is rebuilt, as in increaseSpeed and comeBack.
		velocity = new Vector2(speed * speedmultiplier, 0);
		// The name is read once at spawn and later picks which right-side script reacts.
		enemyname = gamecontroller.GetComponent<GameControllerScript>().getEnemyRight().GetComponent<enemyBasic>().getEnemyName();
	}

	void increaseSpeed(){
		speed = 1000;
		velocity = new Vector2(speed * speedmultiplier, 0);
	}

	public void prepareComeBack(int i)
	{
		// The delay grows with the index: i = 0 waits 0.5 s and i = 2 waits 1.5 s, which staggers
		// several boomerangs.
		Invoke("comeBack",(i+1) * 0.5f);
	}

    void OnDestroy() {
    }

	void comeBack()
	{
		// The integer Range excludes its upper bound, so this gives 0 or 1 and a target 0 or 40
		// units higher.
		int randomtargetray = Random.Range(0,2);
		targety = transform.position.y + randomtargetray * 40;
		velocity = new Vector2(-speed * 1f * speedmultiplier,0);
		ease_on = true;
		GameObject enemyleft = gamecontroller.GetComponent<GameControllerScript>().getEnemyLeft();
		enemyBScript enemyleftscript;
		enemyleftscript = enemyleft.GetComponent<enemyBScript>();
		enemyleftscript.callBoomerangSFX();
		if(enemyname == "biu")
		{
			enemyright.GetComponent<enemyAScript>().doBarrierMental();
		}
	}

	void OnTriggerEnter(Collider other) {
		
		if(other.tag == "Enemy")
		{
			// Hits on the right half are ignored, so only a returning boomerang is absorbed.
			if(transform.position.x < 0)
			{
				other.GetComponent<enemyBScript>().setLastHadokY(transform.position.y);
				other.GetComponent<enemyBScript>().absorbBoomerang();
				Destroy(gameObject);
			}
		}
	}



	// Update is called once per frame
	void Update () {

		transform.Translate(velocity * Time.deltaTime );

		
		if(ease_on )
		{
			// Each frame covers a fraction Time.deltaTime*5 of the remaining gap, so the height
			// eases toward targety instead of jumping.
			transform.position = Vector2.Lerp(transform.position,new Vector2(transform.position.x,targety),Time.deltaTime*5);
		}


		//If boomerang is off screen
		if(transform.position.x > 240 && phase == 1)
		{
			velocity = new Vector2(0,0);
			// Clamping to exactly 240 keeps x from being greater than 240, so this branch runs
			// only once per outward flight.
			transform.position = new Vector2(240,transform.position.y);
			GetComponent<tk2dSprite>().scale = new Vector3(-1f,1f,1f);
			
			if(enemyname == "biu")
			{
				enemyright = gamecontroller.GetComponent<GameControllerScript>().getEnemyRight();
				enemyright.GetComponent<enemyAScript>().setLastHadokY(transform.position.y);
				enemyright.GetComponent<enemyAScript>().doBarrier();
			}
			else
			{
				enemyright = gamecontroller.GetComponent<GameControllerScript>().getEnemyRight();
				enemyright.GetComponent<enemyDScript>().setLastHadokY(transform.position.y);
				enemyright.GetComponent<enemyDScript>().doDefense();
			}
		}
	}
}
