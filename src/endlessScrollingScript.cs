using UnityEngine;

public class endlessScrollingScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		transform.Translate(Vector2.right * -1 * Time.deltaTime * 2);
		if(transform.position.x < -427)
		{
			transform.position = new Vector2(427,transform.position.y);
		}
	}
}
