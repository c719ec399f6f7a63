/*
 * Destroys its object about 0.6 seconds after creation by counting down frame time.
 */
using UnityEngine;

public class laserScript : MonoBehaviour {
	
	float lifetime = 0.6f;
	
	void Start () {
	
	}
	
	void Update () {
		lifetime -= Time.deltaTime;
		if(lifetime <= 0f)
		{
			Destroy(gameObject);
		}
	}
}
