/*
 * Plays one-shot sound effects on this object's AudioSource, chosen by a string key, unless the
 * GameController reports sound effects muted. Start caches the AudioSource and the GameController
 * object, so playSound relies on Start having already run.
 */
using UnityEngine;

public class duoAudioScript : MonoBehaviour {

	public AudioClip defendSound;
	public AudioClip hadokSound;
	public AudioClip throwIjoSound;
	public AudioClip damagedSound;

    public AudioClip ngedenSound;
    public AudioClip cutinSound;
    public AudioClip eyeSound;

    public AudioClip laserSound;

    public AudioClip shootSound;

    private AudioSource source;

	public float defendVol;
	public float hadokVol;
	public float throwIjoVol;
	public float ngedenVol;
	public float cutinVol;
	public float damagedVol;
    private GameObject game;

        // Use this for initialization    
	void Start () {
        source = GetComponent<AudioSource>();
        game = GameObject.FindGameObjectWithTag("GameController");
    }

    public void playSound(string what)
    {
		// The mute flag is read again on every call, so a change applies to the next sound.
		if(!game.GetComponent<GameControllerScript> ().getMuteSFX()){
			// Keys match exactly and case-sensitively; an unrecognised key plays nothing.
			if(what == "ngeden"){
				source.PlayOneShot(ngedenSound, ngedenVol);
			}
			if(what == "cutin"){
				source.PlayOneShot(cutinSound, cutinVol);
			}
			if(what == "defend"){
				source.PlayOneShot(defendSound, defendVol);
			}
			if(what == "hadok"){
				source.PlayOneShot(hadokSound, hadokVol);
			}
			if(what == "throw"){
				source.PlayOneShot(throwIjoSound,throwIjoVol);
			}
			if(what == "damaged"){
				source.PlayOneShot(damagedSound, damagedVol);
			}
			if(what == "eye"){
				// The eye, laser and shoot sounds have no volume fields of their own and all play
				// at damagedVol.
				source.PlayOneShot(eyeSound, damagedVol);
			}

            if (what=="laser")
            {
                source.PlayOneShot(laserSound, damagedVol);
            }

            if (what == "shoot")
            {
                source.PlayOneShot(shootSound, damagedVol);
            }
        }
    }
	// Update is called once per frame	
	void Update () {
	
	}
}
